// Stand-in for TMPro.TextMeshProUGUI (TextMesh Pro): src/ only imports the TMPro namespace and uses
// none of its types or members; this empty text component is what gives the namespace.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic { }
}
