// Stand-in for the XNA Framework 3.1: the game names this namespace but calls nothing in it; this empty type keeps the namespace.
namespace Microsoft.Xna.Framework.Media
{
    internal static class MediaNamespace
    {
    }
}
