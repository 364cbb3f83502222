/*
 * Every frame, paints all of this object's mesh vertices one color whose red, green and blue waves
 * cycle at different rates, phase-shifted by distance from the world origin.
 */
using UnityEngine;

public class ColorChanger : MonoBehaviour
{
    Mesh mesh;
    Color[] meshColors;

    // Use this for initialization
    void Start()
    {
        mesh = GetComponent<MeshFilter>().mesh;

        meshColors = new Color[mesh.vertices.Length];
    }
    void Update()
    {
        // An object 3 units from the origin shifts each wave by 1 radian.
        float position = transform.position.magnitude / 3;

        float red = Mathf.Abs(Mathf.Sin(Time.timeSinceLevelLoad + position));
        float grn = Mathf.Abs(Mathf.Sin((Time.timeSinceLevelLoad * 0.45f) + position));
        float blu = Mathf.Abs(Mathf.Sin((Time.timeSinceLevelLoad * 1.2f) + position));
        Color currentColor = new Color(red, grn, blu);
        for (int i = 0; i < meshColors.Length; i++)
        {
            meshColors[i] = currentColor;
        }
        mesh.colors = meshColors;
    }
}
