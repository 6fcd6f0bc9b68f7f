using IO.MotionCommLib.Model;
using System.Collections.Generic;

namespace IO.MotionCommLib.Messaging
{
    /// <summary>
    /// Body fields of a message; which ones are used depends on the header command.
    /// </summary>
    public class MessageContent
    {
        /// <summary>
        /// Key is the tracker group name and the value is its channels in the order written or
        /// read. Writing a setup message walks the dictionary in enumeration order.
        /// </summary>
        public Dictionary<string /* source name */, List<MotionChannel>> TrackerGroupInfo { get; set; } = new Dictionary<string, List<MotionChannel>>();
        public string AngleConvention { get; set; }
        /// <summary>
        /// Written as a 2-byte little-endian short only for ErrorWarning messages.
        /// </summary>
        public short ErrorCode { get; set; }
    }


    /// <summary>
    /// Framing fields shared by every message. MessageLength counts the whole frame, start and end
    /// characters included.
    /// </summary>
    public class MessageHeader
    {
        public string StartCharSeq { get; set; } // start of message character
        public Command Command { get; set; } // command sent in message
        public short MessageLength { get; set; } // a complete message will always have this field denoting the length of the whole message
        public string EndCharSeq { get; set; } // end of message character
    }


    // Used to send or receive message from Motion
    public class MotionMessage
    {
        public MessageHeader Header { get; set; }
        public MessageContent Content { get; set; }


        // Creates message content to send to Motion
        // The send message will always follow this format: SOH, MessageCode, MessageLength, MessageContent, EOT
        // MessageCode is 2 bytes
        // MessageLength is 2 bytes (16 bits). The length can be 32,767 bytes at most
        // SOH is "*"
        // EOT is "~"
        public byte[] ToBytes()
        {
            if (Header == null || Header.MessageLength == 0)
                return new byte[0];

            // The buffer is sized from the header, not from the content, so the caller must set
            // MessageLength to the exact framed size. A larger value leaves trailing zero bytes
            // and a smaller one makes the content copy below throw.
            byte[] outputMessage = new byte[Header.MessageLength];

            // Convert ASCII string into array of bytes
            byte[] startCharSeq = System.Text.Encoding.ASCII.GetBytes(Header.StartCharSeq + MessageParser.COMMAND_TABLE_INV[Header.Command]);
            // Convert short into array of bytes             
            byte[] messageLength = System.BitConverter.GetBytes(Header.MessageLength);

            System.Buffer.BlockCopy(startCharSeq, 0, outputMessage, 0, startCharSeq.Length);
            System.Buffer.BlockCopy(messageLength, 0, outputMessage, startCharSeq.Length, messageLength.Length);

            byte[] messageContent = new byte[0];

            switch (Header.Command)
            {
                case Command.SetupInfo:
                    // Setup text is written as |<group> <name:type:units>... with an optional
                    // |<angle> and then the end sequence. The reader treats the last '|' field as
                    // the angle convention, so leaving it out makes the reader take the last group
                    // for the angle.
                    System.Text.StringBuilder settingsBuilder = new System.Text.StringBuilder();
                    if (Content != null)
                    {
                        foreach (var kvp in Content.TrackerGroupInfo)
                        {
                            settingsBuilder.Append("|<").Append(kvp.Key).Append(">");
                            // The data type is written in lower case so ParseChannelInfo can match
                            // "double", "int" and "string".
                            foreach (var mc in kvp.Value)
                                settingsBuilder.Append(" <").Append(mc.Name).Append(':').Append(mc.DataType.ToString().ToLower()).Append(':').Append(mc.Units).Append('>');
                        }

                        if (!string.IsNullOrWhiteSpace(Content.AngleConvention))
                        {
                            settingsBuilder.Append('|');
                            settingsBuilder.Append('<').Append(Content.AngleConvention).Append('>');
                        }
                    }

                    settingsBuilder.Append(Header.EndCharSeq);

                    messageContent = System.Text.Encoding.ASCII.GetBytes(settingsBuilder.ToString());
                    break;

                case Command.StartRecording:
                    messageContent = System.Text.Encoding.ASCII.GetBytes(Header.EndCharSeq);
                    break;

                case Command.StopRecording:
                    messageContent = System.Text.Encoding.ASCII.GetBytes(Header.EndCharSeq);
                    break;

                case Command.ErrorWarning:
                    // This reads Content without a null check, unlike SetupInfo, so an
                    // ErrorWarning message must carry Content.
                    byte[] errCode = System.BitConverter.GetBytes(Content.ErrorCode);
                    byte[] endOfMsg = System.Text.Encoding.ASCII.GetBytes(Header.EndCharSeq);

                    // The body is 2 code bytes plus the end sequence, so with a 1-character end
                    // sequence the whole frame is 8 bytes.
                    messageContent = new byte[errCode.Length + endOfMsg.Length];

                    System.Buffer.BlockCopy(errCode, 0, messageContent, 0, errCode.Length);
                    System.Buffer.BlockCopy(endOfMsg, 0, messageContent, errCode.Length, endOfMsg.Length);
                    break;

                case Command.Heartbeat:
                    messageContent = System.Text.Encoding.ASCII.GetBytes(Header.EndCharSeq);
                    break;
            }


            // An unrecognized command leaves the body empty, and the whole message is then dropped
            // instead of sending only a header.
            if (messageContent.Length == 0)
                return new byte[0];

            System.Buffer.BlockCopy(messageContent, 0, outputMessage, startCharSeq.Length + messageLength.Length, messageContent.Length);

            return outputMessage;
        }
    }
}
