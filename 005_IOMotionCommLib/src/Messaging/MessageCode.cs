/*
 * Describes one error or warning code, with its severity, number and text, as stored in the
 * parser's code table.
 */
namespace IO.MotionCommLib.Messaging
{
    public class MessageCode
    {
        public enum CodeType
        {
            Error,
            Warning
        }


        public CodeType Type { get; set; }
        /// <summary>
        /// Equals the key this entry has in that table.
        /// </summary>
        public short Code { get; set; }
        public string Description { get; set; }

        public MessageCode(CodeType codeType, short code, string description)
        {
            Type = codeType;
            Code = code;
            Description = description;
        }
    }
}
