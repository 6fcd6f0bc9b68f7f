using IO.MotionCommLib.Enum;
using IO.MotionCommLib.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace IO.MotionCommLib.Messaging
{
    public class MessageParser
    {
        /// <summary>
        /// The 2-character ASCII command codes; COMMAND_TABLE_INV below must stay the exact
        /// inverse.
        /// </summary>
        public static readonly Dictionary<string, Command> COMMAND_TABLE = new Dictionary<string, Command>
        {
            { "SI", Command.SetupInfo },
            { "SR", Command.StartRecording },
            { "RS", Command.StopRecording },
            { "EW", Command.ErrorWarning },
            { "HB", Command.Heartbeat }
        };


        public static readonly Dictionary<Command, string> COMMAND_TABLE_INV = new Dictionary<Command, string>
        {
            { Command.SetupInfo, "SI" },
            { Command.StartRecording, "SR" },
            { Command.StopRecording, "RS" },
            { Command.ErrorWarning, "EW" },
            { Command.Heartbeat, "HB" }
        };


        /// <summary>
        /// Codes that can arrive in an ErrorWarning message; 1xx, 2xx, 3xx and 4xx group them by
        /// area.
        /// </summary>
        public static readonly Dictionary<short, MessageCode> MESSAGE_CODES = new Dictionary<short, MessageCode>
        {
            { 101, new MessageCode(MessageCode.CodeType.Error, 101, "Tracker group with no trackers") },
            { 102, new MessageCode(MessageCode.CodeType.Error, 102, "No tracker groups or no channels configured in motion")},
            { 103, new MessageCode(MessageCode.CodeType.Error, 103, "Invalid location configuration")},
            { 104, new MessageCode(MessageCode.CodeType.Error, 104, "Tracker group missing reference or has not been verified")},
            { 105, new MessageCode(MessageCode.CodeType.Error, 105, "No session selected")},
            { 106, new MessageCode(MessageCode.CodeType.Warning, 106, "Motion is in slow processing mode")},

            { 201, new MessageCode(MessageCode.CodeType.Error, 201, "Invalid command code field. Command does not exist")},
            { 202, new MessageCode(MessageCode.CodeType.Error, 202, "Invalid message length field")},
            { 301, new MessageCode(MessageCode.CodeType.Error, 301, "Motion took to long to perform the request operation")},

            { 401, new MessageCode(MessageCode.CodeType.Error, 401, "Motion is already recording")},
            { 402, new MessageCode(MessageCode.CodeType.Error, 402, "Motion was not recording when told to stop recording")},

            { 403, new MessageCode(MessageCode.CodeType.Warning, 403, "Lost Tracking") },
            { 404, new MessageCode(MessageCode.CodeType.Warning, 404, "Tracking") },
        };


        public static readonly int START_CHAR_SEQ_LEN = 1;
        public static readonly int END_CHAR_SEQ_LEN = 1;
        public static readonly int MESSAGE_CMD_LEN = 2; // ASCII 2 chars so 2 bytes
        public static readonly int MESSAGE_MSG_LEN = 2; // Message length short = 2 bytes
        /// <summary>
        /// The smallest frame is 1 + 2 + 2 + 1 = 6 bytes, a header and end character with no body.
        /// </summary>
        public static readonly int MIN_MESSAGE_LENGTH = START_CHAR_SEQ_LEN + MESSAGE_CMD_LEN + MESSAGE_MSG_LEN + END_CHAR_SEQ_LEN;
        /// <summary>
        /// The body starts at offset 5, just after the start character, command and length.
        /// </summary>
        public static readonly int MESSAGE_START_LEN = START_CHAR_SEQ_LEN + MESSAGE_CMD_LEN + MESSAGE_MSG_LEN;

        public static readonly char START_CHAR = '*';
        public static readonly char END_CHAR = '~';


        public MessageParser()
        {

        }


        /// <summary>
        /// Returns null for a short frame, an unknown command, or a command with no parser here.
        /// Heartbeat has no case, so a heartbeat frame always gives null.
        /// </summary>
        public MotionMessage ParseMessage(byte[] data)
        {
            // A null data array throws here instead of returning null.
            if (data.Length < MIN_MESSAGE_LENGTH)
                return null;


            MessageHeader header = ParseMessageHeader(data);
            if (header == null)
                return null;


            MessageContent content = null;
            switch (header.Command)
            {
                case Command.SetupInfo:
                    content = ParseSetupInfoContent(data);
                    break;

                case Command.StartRecording:
                    content = new MessageContent();
                    break;

                case Command.StopRecording:
                    content = new MessageContent();
                    break;

                case Command.ErrorWarning:
                    content = ParseEwContent(data);
                    break;
            }


            if (content == null)
                return null;

            MotionMessage message = new MotionMessage { Header = header, Content = content };
            return message;
        }


        public MessageContent ParseSetupInfoContent(byte[] inputMessage)
        {
            if (inputMessage.Length < MIN_MESSAGE_LENGTH)
                return null;

            MessageContent content = new MessageContent();

            if (inputMessage.Length == MIN_MESSAGE_LENGTH)
                return content;


            // The end character is excluded, so for a 20-byte frame the body is 14 bytes.
            int bodyLength = inputMessage.Length - MIN_MESSAGE_LENGTH;

            // Message is encoded as an ascii string hence the 1 byte per character
            string message = System.Text.Encoding.ASCII.GetString(inputMessage, MESSAGE_START_LEN, bodyLength);
            // Start split with an empty array, all fields of the message are preceded by '|'
            string[] trackerGroupsAllInfo = message.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
            // RemoveEmptyEntries drops the empty field before the first '|'.
            if (trackerGroupsAllInfo.Length == 0)
                return content;

            // The last field is always taken as the angle convention and has its first and last
            // characters stripped, so "<zyx>" gives "zyx".
            string angleConvention = trackerGroupsAllInfo.Last();
            if (angleConvention.Length >= 2)
                content.AngleConvention = angleConvention.Substring(1, angleConvention.Length - 2);
            
            foreach (string tgInfo in trackerGroupsAllInfo.Take(trackerGroupsAllInfo.Length - 1)) // Go to len - 1 since we don't care about the last part of the message (angle convention)
            {
                string[] channelInfo = tgInfo.Split(new char[] { '<' }, System.StringSplitOptions.RemoveEmptyEntries);
                if (channelInfo.Length == 0)
                    continue;

                string tgName = "";
                // After splitting on '<', index 0 is the group name and each later element is one
                // channel like "x:double:mm> ".
                for (int j = 0; j < channelInfo.Length; j++)
                {
                    if (j == 0)
                    {
                        tgName = channelInfo[j].TrimEnd(new char[] { ' ', '>' });
                        // A repeated group name adds its channels to the existing list.
                        if (!content.TrackerGroupInfo.ContainsKey(tgName))
                            content.TrackerGroupInfo.Add(tgName, new List<MotionChannel>());
                        continue;
                    }

                    MotionChannel channel = ParseChannelInfo(channelInfo[j].TrimEnd(new char[] { ' ', '>' }));
                    if (channel != null)
                        content.TrackerGroupInfo[tgName].Add(channel);
                }
            }

            return content;
        }


        public MessageContent ParseEwContent(byte[] inputMessage)
        {
            if (inputMessage.Length < MIN_MESSAGE_LENGTH + 2)
                return null;

            // The error code is read little-endian from the first 2 body bytes.
            short errorCode = BitConverter.ToInt16(inputMessage, MESSAGE_START_LEN);

            MessageContent ewContent = new MessageContent { ErrorCode = errorCode };
            return ewContent;
        }


        public MessageHeader ParseMessageHeader(byte[] inputMessage)
        {
            if (inputMessage.Length < MIN_MESSAGE_LENGTH)
                return null; // return unknown command type

            string command = System.Text.Encoding.ASCII.GetString(inputMessage, START_CHAR_SEQ_LEN, MESSAGE_CMD_LEN);
            if (!COMMAND_TABLE.ContainsKey(command))
            {
                System.Console.WriteLine("Could not find " + command + " in command table");
                return null; // return unknown command type
            }

            // The length is read without checking it against data.Length; callers compare it when
            // framing.
            short messageLength = BitConverter.ToInt16(inputMessage, START_CHAR_SEQ_LEN + MESSAGE_CMD_LEN);
            MessageHeader header = new MessageHeader();
            header.Command = COMMAND_TABLE[command];
            header.MessageLength = messageLength;
            // EndCharSeq is not set when parsing, so it stays null.
            header.StartCharSeq = START_CHAR.ToString();

            return header;
        }


        public MotionChannel ParseChannelInfo(string channInfoStr)
        {
            MotionChannel motionChannel = new MotionChannel();

            string[] channelInfoArr = channInfoStr.Split(':');
            // Entries with fewer than 3 ':' fields are skipped; any fields past the third are
            // ignored.
            if (channelInfoArr.Length < 3)
                return null;

            motionChannel.Name = channelInfoArr[0];

            switch (channelInfoArr[1])
            {
                case "double":
                    motionChannel.DataType = MotionChannelDataType.Double;
                    break;

                case "int":
                    motionChannel.DataType = MotionChannelDataType.Int;
                    break;

                // "datetime" keeps the default enum value, Char.
                case "datetime":
                    break;

                case "string":
                    motionChannel.DataType = MotionChannelDataType.String;
                    break;

                // Unknown type names are treated as String.
                default:
                    motionChannel.DataType = MotionChannelDataType.String;
                    break;
            }

            motionChannel.Units = channelInfoArr[2];

            return motionChannel;
        }


        /// <summary>
        /// Gets 2 positions the location of the start char and the end char for a complete message
        /// </summary>
        /// <param name="buffer">Data buffer containing the data.</param>
        /// <returns>A tuple of size 2. The first position is the start char position the second is the end char
        /// (-1, -1) if neither is found</returns>
        public Tuple<int, int> MessageLocation(byte[] buffer)
        {
            int startChar = -1;
            int endChar = -1;

            // Returns (-1, -1) for fewer than 2 bytes; with no start character, searching for the
            // end begins at index 0.
            if (buffer.Length < 2)
                return new Tuple<int, int>(-1, -1);

            byte startCharByte = System.Convert.ToByte(START_CHAR);
            byte endCharByte = System.Convert.ToByte(END_CHAR);

            for (int j = 0; j < buffer.Length; j++)
            {
                if (buffer[j] == startCharByte)
                {
                    startChar = j;
                    break;
                }
            }

            // Unless data is corrupted, endChar should be positioned before the next startChar, so the following
            // linear search for the endChar is safe
            for (int j = startChar + 1; j < buffer.Length; j++)
            {
                if (buffer[j] == endCharByte)
                {
                    endChar = j;
                    break;
                }
            }


            return new Tuple<int, int>(startChar, endChar);
        }


        public List<double> ParseMeasurementData(byte[] message)
        {
            List<double> measurements = new List<double>();

            if (message.Length <= MIN_MESSAGE_LENGTH)
                return measurements;

            int currByteIdx = MESSAGE_START_LEN;
            int endOfDataCharIdx = message.Length - END_CHAR_SEQ_LEN;
            // The body must be a whole number of 8-byte doubles. Otherwise the last read runs into
            // the end character or past the array and throws.
            while (currByteIdx < endOfDataCharIdx)
            {
                measurements.Add(BitConverter.ToDouble(message, currByteIdx));
                currByteIdx += sizeof(double);
            }

            return measurements;
        }


        /// Input:
        ///     1. Could have a complete message(s) together with parts of a split message
        ///     2. In case where the buffer containes split message, the first n bytes belong to the last split message and thus
        ///         will be marked with overflow. Overflow = 0 if the input buffer doesn't have the only ending bytes of the split message
        ///     3. There could be left over data such as: (1) irrelevant bytes that comes before the split message (2) part of a SMALLER split 
        ///         message in case the message contains 3 split messages
        ///     4. start char seq will always be '*'
        ///     5. end char seq with always be '~'
        /// 
        /// Output:
        ///     {(-1, end), (start, end), ..., (start, -1)}
        ///        the pair (-1, end) indicates the end of a split message
        ///        the pair (start, -1) indicates the start of a (large) split message, single pair
        ///     (-1, -1) alone if the overflow length is larger than the buffer
        ///         
        /// Example complete message inside the buffer:
        ///     {<----------Buffer---------}
        ///     [...][*EW][000E][200][...][~]
        public List<Tuple<int, int>> MessageLocations(byte[] buffer, int overflowLen, out bool shouldClearPartMsg, bool searchLen = false, List<byte> partialMsgBuff = null)
        {
            List<Tuple<int, int>> msgLocations = new List<Tuple<int, int>>();
            shouldClearPartMsg = false;

            // An overflow longer than the buffer yields the single pair (-1, -1).
            if (overflowLen > buffer.Length)
            {
                if (Debugger.IsAttached)
                    Debugger.Break();
                System.Console.WriteLine("MessageLocations: overflow Length > input buffer length");
                msgLocations.Add(new Tuple<int, int>(-1, -1));
                return msgLocations;
            }

            if (buffer.Length < MIN_MESSAGE_LENGTH)
                return msgLocations;


            int startChar = -1;
            int endChar = -1;

            // When searchLen is set, overflowLen comes in as the number of bytes of the split
            // message already received. It is changed into the number of bytes still owed here,
            // using that message's length field.
            if (searchLen)
            {
                short totalLen;
                // The length field sits at offset 3 of the split message. A negative lenPos means
                // its low byte was already received and is the last byte of partialMsgBuff, while
                // its high byte is buffer[0].
                int lenPos = START_CHAR_SEQ_LEN + MESSAGE_CMD_LEN - overflowLen;
                if (lenPos < 0)
                {
                    byte tempLowByte = partialMsgBuff.Last();
                    byte tempHighByte = buffer[0];
                    totalLen = BitConverter.ToInt16(new byte[] { tempLowByte, tempHighByte }, 0);
                }
                else
                    totalLen = BitConverter.ToInt16(buffer, lenPos);
                // For example, a total length of 20 with 7 bytes received leaves 13 bytes owed at
                // the start of this buffer.
                overflowLen = totalLen - overflowLen;
                // A message that still owes more than this buffer holds takes all of it, as an
                // overflow longer than the buffer does above.
                if (overflowLen > buffer.Length)
                {
                    msgLocations.Add(new Tuple<int, int>(-1, -1));
                    return msgLocations;
                }
            }


            // There is an overflow (end of a split message)
            if (overflowLen > 0 && overflowLen <= buffer.Length)
            {
                if (buffer[overflowLen - 1] == System.Convert.ToByte(END_CHAR))
                    msgLocations.Add(new Tuple<int, int>(-1, overflowLen - 1));
                else
                {
                    if (Debugger.IsAttached)
                        Debugger.Break();
                    System.Console.WriteLine($"Assuming garbage data in beggining upt to: {overflowLen}");
                    // should discard previous part of split message
                    shouldClearPartMsg = true;
                }

                startChar = overflowLen;
            }
            else
            {
                // With no overflow the caller is told to drop any stored partial message.
                startChar = 0;
                // should also clear previous part of split message
                shouldClearPartMsg = true;
            }


            // Linear search through whole buffer, it may contain multiple messages
            for (int j = startChar; j < buffer.Length; j++)
            {
                if (buffer[j] == System.Convert.ToByte(START_CHAR))
                {
                    startChar = j;

                    // the message header is not complete in this buffer
                    if (startChar + MESSAGE_START_LEN > buffer.Length)
                    {
                        msgLocations.Add(new Tuple<int, int>(startChar, -1));
                        // assume the rest of the messges are garbage
                        return msgLocations;
                    }

                    short msgLen = BitConverter.ToInt16(buffer, startChar + START_CHAR_SEQ_LEN + MESSAGE_CMD_LEN);

                    // A length below 6 cannot be a frame, so this '*' is skipped and the scan goes
                    // on at the next byte.
                    if (msgLen < MIN_MESSAGE_LENGTH)
                    {
                        System.Console.WriteLine($"Found garbage");
                        continue;
                    }

                    // check whether the whole message is in this buffer or if it is a split message
                    if (startChar + msgLen > buffer.Length)
                    {
                        msgLocations.Add(new Tuple<int, int>(startChar, -1));
                        // this is a split message
                        break;
                    }

                    // The message is complete so the last bye should be the end of message character
                    if (buffer[startChar + msgLen - 1] == System.Convert.ToByte(END_CHAR))
                    {
                        endChar = startChar + msgLen - 1;
                        msgLocations.Add(new Tuple<int, int>(startChar, endChar));

                        // optimization: move linear search cursor to the next message
                        j += msgLen - 1;
                    }
                    else
                    {
                        if (Debugger.IsAttached)
                            Debugger.Break();
                        System.Console.WriteLine($"Found garbage");
                        // not a complete message should search next from start char
                    }
                }
            }

            return msgLocations;
        }
    }
}
