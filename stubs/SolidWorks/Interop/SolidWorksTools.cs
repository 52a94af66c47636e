// Stand-in for the SOLIDWORKS tools library: the project only imports its namespace, which needs one type to exist
// in an assembly.
namespace SolidWorksTools
{
    internal static class NamespaceMarker
    {
    }
}
