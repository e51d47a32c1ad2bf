// Stand-in for TextMeshPro (TMPro): text holders on the canvas and in the world, and the input field.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : Behaviour
    {
        public string text = "";
    }
}
