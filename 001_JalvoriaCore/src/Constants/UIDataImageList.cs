namespace Jalvoria.Core.Constants
{
    /// <summary>
    /// Indexes into UIData.DashboardImagesList. Generic is the plain picture of category tiles,
    /// the list's first entry.
    /// </summary>
    public enum UIDataImageList
    {
        Generic = 0
    }
}
