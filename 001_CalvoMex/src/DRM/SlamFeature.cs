/*
 * Three slam features with fixed codes 3, 9 and 14; no member is zero.
 */
namespace CalvoMex.DRM
{
    public enum SlamFeature
    {
        ViewMode = 0x03,
        OfflineMode = 0x09,
        FullMode = 14,
    }
}
