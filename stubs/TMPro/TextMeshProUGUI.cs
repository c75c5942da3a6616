// Stand-in for TMPro.TextMeshProUGUI (TextMesh Pro): src/ only imports the TMPro namespace and uses
// none of its types, so this one text component (its string, colour from Graphic) is all it holds.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        private string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }
}
