/*
 * Identifies which app runs; numbering starts at 1, so 0 names no app.
 */
namespace Jalvoria.Core.Helpers
{
    public enum AppIdentifiers
    {
        JalvoriaPartnerApp = 1,
        TORMETOPartnerApp = 2,
        StudyApp = 3
    }
}
