// Stands in for the Ez namespace, which the game only imports (`using Ez;`) and takes no type from.
namespace Ez
{
    internal static class ImportedNamespace { }
}
