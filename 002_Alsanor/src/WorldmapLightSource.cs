/*
 * Publishes a sky or sun light's direction and color as global shader values at start and on each
 * editor gizmo draw.
 */
using UnityEngine;

public class WorldmapLightSource : MonoBehaviour {
	
	public enum LightType{Sky,Sun};
	public Color lightColor;
	public LightType type;
	private Vector3 dir = new Vector3(0,300,0);
	
	void Start()
    {
        SetShaderProperties();
    }

    private void SetShaderProperties()
    {
        Vector3 _LightDir;
        // Points from the local offset back to this object; unrotated and unscaled, it is
        // (0,-300,0).
        _LightDir = transform.position - transform.TransformPoint(dir);

        // A Sun type sets _LightSun and _LightColorSun.
        Shader.SetGlobalVector("_Light" + type.ToString(), new Vector4(_LightDir.x, _LightDir.y, _LightDir.z));
        Shader.SetGlobalColor("_LightColor" + type.ToString(), lightColor);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = lightColor;
        Gizmos.DrawSphere(transform.position, 1);
        Gizmos.DrawLine(transform.position, transform.TransformPoint(dir));
        SetShaderProperties();
    }
}
