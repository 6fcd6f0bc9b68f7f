namespace IO.MotionCommLib
{
    /// <summary>
    /// The enum order is not used on the wire; the 2-letter codes in the parser tables are what is
    /// sent.
    /// </summary>
    public enum Command
    {
        SetupInfo, // SI
        StartRecording, // SR
        StopRecording, // RS
        ErrorWarning, // EW
        Heartbeat // HB
    }
}
