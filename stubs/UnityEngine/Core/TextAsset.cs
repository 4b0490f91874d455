// Stand-in for UnityEngine.TextAsset (Unity engine): a text file asset; the host creates it from a file's text.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }
}
