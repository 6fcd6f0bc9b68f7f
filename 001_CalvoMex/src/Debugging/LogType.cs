/*
 * Log levels numbered from Debug at 0 up to Fatal at 4.
 */
namespace CalvoMex.Debugging
{
    public enum LogType
    {
        Debug = 0x00,
        Info,
        Warning,
        Error,
        Fatal
    }
}
