// Stand-in for TextMeshPro (TMPro): a text component holding its string and colour. Nothing is drawn.
namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }
}
