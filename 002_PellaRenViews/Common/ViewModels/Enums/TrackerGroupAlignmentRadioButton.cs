namespace PellaRen.Common.ViewModels.Enums
{
    /// <summary>How tracker group definitions are given: as coordinates, or computed from offsets.</summary>
    public enum TrackerGroupAlignmentRadioButton
    {
        Coordinates,
        Offsets
    }
}
