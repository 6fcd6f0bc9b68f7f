/*
 * Audit feature tiers numbered 0 to 3, with ViewMode as the default value.
 */
namespace CalvoMex.DRM
{
    public enum AuditFeature
    {
        ViewMode = 0,
        Lite = 1,
        Audit = 2,
        Pro = 3,
    }
}
