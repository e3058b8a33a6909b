// Stand-in for Unity: what would be drawn — renderers, materials, shaders, sprites, textures, meshes, cameras, particles — held as set; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] _materials = { new Material() };

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";

		public Material material => _materials[0];
		public Material sharedMaterial => _materials[0];
		public Material[] materials => _materials;
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public bool updateWhenOffscreen { get; set; }
	}

	public class Material : Object
	{
		Dictionary<string, object> properties = new Dictionary<string, object>();

		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;

		public void SetColor(string name, Color value) => properties[name] = value;

		public void SetTextureOffset(string name, Vector2 value) => properties[name + "_ST"] = value;
	}

	/// <summary>There are no shaders here: Find finds nothing and says so. The global values are held.</summary>
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, object> globals = new Dictionary<string, object>();

		public static int globalMaximumLOD { get; set; } = int.MaxValue;

		public static Shader Find(string name)
		{
			Debug.LogWarning("Shader.Find: no shader '" + name + "' (no assets here).");
			return null;
		}

		public static void SetGlobalInt(string name, int value) => globals[name] = value;
		public static void SetGlobalFloat(string name, float value) => globals[name] = value;
		public static void SetGlobalVector(string name, Vector4 value) => globals[name] = value;
		public static void SetGlobalColor(string name, Color value) => globals[name] = value;
	}

	/// <summary>A part of a texture; bounds is its size in world units at 100 pixels a unit, around its pivot.</summary>
	public sealed class Sprite : Object
	{
		public Rect rect { get; private set; }
		Texture2D texture;
		Vector2 pivot;

		public Bounds bounds =>
			new Bounds(new Vector3((0.5f - pivot.x) * rect.width / 100f, (0.5f - pivot.y) * rect.height / 100f, 0f), new Vector3(rect.width / 100f, rect.height / 100f, 0.2f));

		/// <summary>pivot is relative to rect: (0.5, 0.5) is its centre.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = pivot };
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	/// <summary>Pixels held in memory. Decoding and encoding image files is not available here; the screen holds no picture.</summary>
	public sealed class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public Color[] GetPixels() => (Color[])pixels.Clone();

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					pixels[(y + j) * width + x + i] = colors[j * blockWidth + i];
		}

		/// <summary>Nothing to upload: there is no graphics card here.</summary>
		public void Apply() { }

		/// <summary>Nothing is drawn, so the screen's pixels are all clear.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int j = 0; j < (int)source.height && destY + j < height; j++)
				for (int i = 0; i < (int)source.width && destX + i < width; i++)
					pixels[(destY + j) * width + destX + i] = new Color(0f, 0f, 0f, 0f);
		}

		public bool LoadImage(byte[] data)
		{
			Debug.LogWarning("Texture2D.LoadImage: decoding images is not available here.");
			return false;
		}

		public byte[] EncodeToJPG()
		{
			Debug.LogWarning("Texture2D.EncodeToJPG: encoding images is not available here.");
			return new byte[0];
		}
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];

		/// <summary>Nothing to upload: there is no graphics card here.</summary>
		public void UploadMeshData(bool markNoLongerReadable) { }
	}

	/// <summary>
	/// Maps world points to the screen and back: looking along its z axis, orthographic (orthographicSize is half the
	/// view's height) or perspective (fieldOfView is the vertical angle), over the whole Screen. Draws nothing.
	/// Camera.main is the first enabled camera on an active object tagged "MainCamera".
	/// </summary>
	public sealed class Camera : Behaviour
	{
		public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");

		public bool orthographic { get; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; } = 0.3f;
		public float farClipPlane { get; } = 1000f;
		Shader replacementShader;
		string replacementTag;

		float aspect => (float)Screen.width / Screen.height;

		/// <summary>Half the view's height at depth z.</summary>
		float HalfHeight(float z) => orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var c = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(c.z);
			return h == 0f ? new Vector3(0.5f, 0.5f, c.z) : new Vector3(c.x / (2f * h * aspect) + 0.5f, c.y / (2f * h) + 0.5f, c.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		/// <summary>position.z is the distance from the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			var c = new Vector3((position.x / Screen.width - 0.5f) * 2f * h * aspect, (position.y / Screen.height - 0.5f) * 2f * h, position.z);
			return transform.position + transform.rotation * c;
		}

		/// <summary>World to camera space, which looks down its -z axis.</summary>
		public Matrix4x4 worldToCameraMatrix =>
			Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;

		public Matrix4x4 projectionMatrix
		{
			get
			{
				float n = nearClipPlane, f = farClipPlane;
				var m = new Matrix4x4();
				if (orthographic)
				{
					m.m00 = 1f / (orthographicSize * aspect);
					m.m11 = 1f / orthographicSize;
					m.m22 = -2f / (f - n);
					m.m23 = -(f + n) / (f - n);
					m.m33 = 1f;
					return m;
				}
				float cot = 1f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
				m.m00 = cot / aspect;
				m.m11 = cot;
				m.m22 = -(f + n) / (f - n);
				m.m23 = -2f * f * n / (f - n);
				m.m32 = -1f;
				return m;
			}
		}

		public void SetReplacementShader(Shader shader, string replacementTag)
		{
			replacementShader = shader;
			this.replacementTag = replacementTag;
		}
	}

	public sealed class Skybox : Behaviour
	{
		public Material material { get; set; }
	}

	public sealed class Canvas : Behaviour
	{
		/// <summary>Nothing is laid out or drawn here, so there is nothing to bring up to date.</summary>
		public static void ForceUpdateCanvases() { }
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
	}

	/// <summary>Editor drawing aids; there is no editor view here, so nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to) { }

		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	/// <summary>Holds whether it plays and its settings; no particles are made.</summary>
	public sealed class ParticleSystem : Component
	{
		bool emissionEnabled = true;

		public bool isPlaying { get; private set; }
		public float playbackSpeed { get; set; } = 1f;
		public float startRotation { get; set; }

		public EmissionModule emission => new EmissionModule(this);

		public void Play() => isPlaying = true;

		public void Stop() => isPlaying = false;

		/// <summary>There are no particles to remove.</summary>
		public void Clear() { }

		/// <summary>A view of the system's emission settings, as in the engine.</summary>
		public struct EmissionModule
		{
			readonly ParticleSystem system;

			internal EmissionModule(ParticleSystem system) { this.system = system; }

			public bool enabled { set { system.emissionEnabled = value; } }
		}
	}

	public class TextAsset : Object
	{
		public string text { get; } = string.Empty;
	}

	/// <summary>No bundles are loaded here; Unload lets go of the objects it would have loaded.</summary>
	public class AssetBundle : Object
	{
		public void Unload(bool unloadAllLoadedObjects) => destroyed = true;
	}

	public class ScriptableObject : Object { }
}
