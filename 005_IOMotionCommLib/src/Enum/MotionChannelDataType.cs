/*
 * Channel value types; lowercased member names become setup-message type text.
 */
namespace IO.MotionCommLib.Enum 
{
    public enum MotionChannelDataType  
    {
        Char,
        Int,
        Double,
        String,
        Float
    }
}
