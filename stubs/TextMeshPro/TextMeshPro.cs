// Stand-in for TextMeshPro: the text holds its value.
namespace TMPro
{
    public class TextMeshPro : UnityEngine.Component
    {
        public string text { get; set; }
    }
}
