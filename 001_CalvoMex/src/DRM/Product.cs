/*
 * Three products numbered 0 to 2; Audit is the default zero value.
 */
namespace CalvoMex.DRM
{
    public enum Product
    {
        Audit = 0x00,
        EzSlam = 0x01,
        PLS = 0x02,
    }
}
