/*
 * A single PLS feature, Pro, which is also the default zero value.
 */
namespace CalvoMex.DRM
{
    public enum PlsFeature
    {
        Pro = 0,
    }
}
