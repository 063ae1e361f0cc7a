// Plain stand-in for the TextMesh Pro package (TMPro): a text that keeps its string and colour.
namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}
