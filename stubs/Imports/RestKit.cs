// Stands in for the RestKit namespace, which the game only imports (`using RestKit;`) and takes no type from.
namespace RestKit
{
    internal static class ImportedNamespace { }
}
