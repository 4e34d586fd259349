// A plain stand-in for TextMeshPro and the Unity UI base it derives from, not their code.
namespace UnityEngine.UI
{
    public class Graphic : Component { }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text { get; set; } = "";

        public void SetText(string sourceText, bool syncTextInputBox) => text = sourceText;
    }

    public class TextMeshPro : TMP_Text { }

    public class TextMeshProUGUI : TMP_Text { }
}
