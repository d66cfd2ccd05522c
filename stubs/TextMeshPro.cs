// Stand-in for the TextMesh Pro package (TMPro): a label that keeps its text. Nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";

        public void SetText(string text) => this.text = text;
    }
}
