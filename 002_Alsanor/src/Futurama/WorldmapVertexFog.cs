using UnityEngine;

namespace Alsanor.Futurama
{
	[ExecuteInEditMode]
	public class WorldmapVertexFog : MonoBehaviour
	{
		/// <summary>
		/// Sent as the global _FogEnabled value, so 0 disables fog.
		/// </summary>
		[Range (0, 1)]public float _Strength;
		public int _FogStart;
		public int _FogEnd;
		public Color _FogColor;

		void Awake()
		{
			// Pushed once on Awake; later inspector changes do not reach the shaders.
			UpdateShaderValues();
		}
		// Update is called once per frame
		void Update () {
		
		}

		void UpdateShaderValues()
		{
			//"0" = off, "1" = on;
			Shader.SetGlobalFloat("_FogEnabled", _Strength);
			Shader.SetGlobalInt("_FogStart", _FogStart);
			Shader.SetGlobalInt("_FogEnd", _FogEnd);
			Shader.SetGlobalVector("_FogColor", _FogColor);
		}

		private void OnDestroy()
		{
			// Not resetting but forcing it to off
			Shader.SetGlobalFloat("_FogEnabled", 0);
		}
	}
}
