// Stand-in for the TMPro namespace (TextMesh Pro): imported by a game file, no type of it is used.
namespace TMPro
{
    internal static class Placeholder { }
}
