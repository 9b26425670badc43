// Stand-in for the PathologicalGames plug-in: the scripts name its namespace in a using only, and a
// namespace is seen from another assembly only through a type in it.
namespace PathologicalGames
{
    internal static class NamespaceMarker
    {
    }
}
