/*
 * Colours the mesh of one laser leg. Each call builds a new material from the source, so
 * recolouring a segment never changes the laser's own material, and segmentColor records the
 * colour applied.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace Scrpts.UI
{
    public class LaserSegment : MonoBehaviour
    {
        public Color segmentColor;

        public void ApplyColor(Color color, Material source)
        {
            MeshRenderer renderer = GetComponent<MeshRenderer>();
            Material material = new Material(source);

            segmentColor = color;

            material.color = segmentColor;
            material.EnableKeyword("_EMISSION");
            material.SetColor("_EmissionColor", segmentColor);
            renderer.material = material;
        }
    }
}
