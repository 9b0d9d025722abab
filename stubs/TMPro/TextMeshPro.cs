// Stand-in for TextMeshPro's world-space text component (TMPro.TextMeshPro): text, size and colour only.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Behaviour
    {
        /// <summary>
        /// Setting text here draws nothing, unlike TextMeshPro, which rebuilds its mesh.
        /// </summary>
        public string text = "";
        public float fontSize = 36;
        public Color color = Color.white;
    }
}
