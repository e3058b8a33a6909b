/*
 * Bends a TextMeshPro label once when it starts by rotating each visible character's quad about
 * the mesh origin. The angle for each character comes from the direction between its top-centre
 * point and a spot bendFactor units above the object. Awake caches the component; Start forces
 * mesh generation so textInfo and vertices exist, edits the vertex array, then writes it back and
 * uploads it.
 */
using UnityEngine;
using TMPro;

public class BendText : MonoBehaviour
{
    public float bendFactor;
    
    TextMeshPro _text;

    void Awake() 
    {
        _text = GetComponent<TextMeshPro>();
    }

    void Start()
    {
        _text.ForceMeshUpdate();
        var mesh = _text.mesh;
        var vertices = mesh.vertices;
        var count = _text.textInfo.characterCount;

        var matrix = new Matrix4x4();
        for (int i = 0; i < count; i++)
        {
            var charInfo = _text.textInfo.characterInfo[i];
            if (!charInfo.isVisible)
                continue;

            var index = charInfo.vertexIndex;
            // Reference point: x is halfway between vertex 0 and vertex 2, y is the character's
            // top edge.
            var mid = new Vector2((vertices[index].x + vertices[index + 2].x) / 2, charInfo.topRight.y);
            var midBaseline = mid;
            
            // Acos of the dot with -right yields 0–180 degrees. A character directly below the
            // raised point gets 90, so -90 + angle leaves it upright; characters on either side
            // tilt in opposite directions.
            float angle = Mathf.Acos(Vector3.Dot((transform.position + Vector3.up * bendFactor - transform.TransformPoint(midBaseline)).normalized, -transform.right)) * Mathf.Rad2Deg;

            matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, 0, -90 + angle), Vector3.one);

			vertices[index] = matrix.MultiplyPoint3x4(vertices[index]);

            vertices[index + 1] = matrix.MultiplyPoint3x4(vertices[index + 1]);

            vertices[index + 2] = matrix.MultiplyPoint3x4(vertices[index + 2]);

            vertices[index + 3] = matrix.MultiplyPoint3x4(vertices[index + 3]);
        }

        mesh.vertices = vertices;
        mesh.UploadMeshData(false);
    }
}
