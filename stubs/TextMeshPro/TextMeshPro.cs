// Stand-in for TextMesh Pro's world-space text component (holds the text; no rendering).
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Behaviour
    {
        public string text;
    }
}
