// Stands in for the P31UP namespace, which the game only imports (`using P31UP;`) and takes no type from.
namespace P31UP
{
    internal static class ImportedNamespace { }
}
