// Stand-in for TextMesh Pro, which no registry serves: the text component that src/ writes to.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text { get; set; }
    }
}
