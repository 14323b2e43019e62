// Stand-in for TextMeshPro (TMPro namespace, Unity package): TMP_Text, TextMeshProUGUI, TMP_InputField,
// TMP_Dropdown, TextAlignmentOptions. Not TextMeshPro's code: a plain C# stand-in. Nothing is drawn:
// the text, colour and alignment set are kept.
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        Left,
        Right
    }

    public class TMP_Text : Graphic
    {
        public virtual string text { get; set; } = "";
        public TextAlignmentOptions alignment { get; set; }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_InputField : Selectable
    {
        public string text { get; set; } = "";

        public void SetTextWithoutNotify(string input)
        {
            text = input;
        }
    }

    public class TMP_Dropdown : Selectable
    {
        public int value { get; set; }

        public void SetValueWithoutNotify(int input)
        {
            value = input;
        }
    }
}
