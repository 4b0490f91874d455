// Stand-in for UnityEngine.Rect (Unity engine): the rectangle given to IMGUI labels, which draw nothing here.
namespace UnityEngine
{
    public struct Rect
    {
        public Rect(float x, float y, float width, float height) { }
    }
}
