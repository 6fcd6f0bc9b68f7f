namespace VALMEVIO.CV
{
    /// <summary>The order of the rotations of a cone's Euler angles.</summary>
    public enum AngleConvention
    {
        XYZ,
        XZY,
        YXZ,
        YZX,
        ZXY,
        ZYX,
        XYX,
        XZX,
        YXY,
        YZY,
        ZXZ,
        ZYZ
    }

    public enum SphereApproxMethod
    {
    }

    public enum BitDepth
    {
    }

    public enum ContourApproximation
    {
    }

    public enum ContourHierarchy
    {
    }

    public enum ThresholdMode
    {
    }
}
