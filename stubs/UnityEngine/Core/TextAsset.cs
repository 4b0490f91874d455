// Stand-in for UnityEngine.TextAsset (Unity engine): a text file asset; the host creates it from a file's text.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string content;

        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text; }

        public string text => content;
        public override string ToString() => content;
    }
}
