// Stands in for UXDivers Artina Shared (comes with the Grial UI kit): one empty type, so that the
// namespace UXDivers.Artina.Shared exists for the `using` lines that name it.
namespace UXDivers.Artina.Shared
{
    internal static class AssemblyMarker
    {
    }
}
