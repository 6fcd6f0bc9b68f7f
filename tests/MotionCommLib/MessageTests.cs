/*
 * Tests MotionMessage.ToBytes and MessageParser, which turn motion messages into byte frames and
 * back. A frame is "*", a two-letter command code, a 16-bit length with its low byte first, the
 * body, and "~"; the length counts those six framing bytes too. The MessageLocations tests feed
 * buffers with whole frames, frames cut at the buffer end, the rest of a frame begun in an earlier
 * buffer, and garbage. They check the start and end index pairs the parser reports for each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using IO.MotionCommLib;
using IO.MotionCommLib.Enum;
using IO.MotionCommLib.Messaging;
using IO.MotionCommLib.Model;
using Xunit;

namespace Tests.MotionCommLib
{
    public class MessageTests
    {
        /// <summary>
        /// The caller supplies the length, and the start and end marks are "*" and "~".
        /// </summary>
        static MotionMessage Message(Command command, short length, MessageContent content = null) =>
            new MotionMessage
            {
                Header = new MessageHeader { StartCharSeq = "*", EndCharSeq = "~", Command = command, MessageLength = length },
                Content = content
            };

        static MessageContent Setup() => new MessageContent
        {
            TrackerGroupInfo = new Dictionary<string, List<MotionChannel>>
            {
                { "Left", new List<MotionChannel> { new MotionChannel { Name = "x", DataType = MotionChannelDataType.Double, Units = "mm" },
                                                    new MotionChannel { Name = "n", DataType = MotionChannelDataType.Int, Units = "cnt" } } },
                { "Right", new List<MotionChannel> { new MotionChannel { Name = "id", DataType = MotionChannelDataType.String, Units = "txt" } } }
            },
            AngleConvention = "zyx"
        };

        /// <summary>
        /// The body ToBytes writes for Setup(): each tracker group follows a "|" as a &lt;name&gt;
        /// tag and one &lt;name:type:units&gt; per channel, and the angle convention comes last.
        /// </summary>
        const string SetupBody = "|<Left> <x:double:mm> <n:int:cnt>|<Right> <id:string:txt>|<zyx>";

        /// <summary>
        /// The length is the body plus the six framing bytes.
        /// </summary>
        static byte[] SetupFrame() => Message(Command.SetupInfo, (short)(6 + SetupBody.Length), Setup()).ToBytes();

        static byte[] Frame(string code, byte[] body)
        {
            var bytes = new List<byte>(Encoding.ASCII.GetBytes("*" + code));
            bytes.AddRange(BitConverter.GetBytes((short)(6 + body.Length)));
            bytes.AddRange(body);
            bytes.Add((byte)'~');
            return bytes.ToArray();
        }

        [Fact]
        public void ToBytes_BuildsTheFrameOfEachCommand()
        {
            // The body is under 256 bytes, so the length's low byte is the frame length and its
            // high byte is zero.
            Assert.Equal("*SI" + (char)SetupFrame().Length + "\0" + SetupBody + "~", Encoding.ASCII.GetString(SetupFrame()));
            // Commands without content give six-byte frames with the length 6, 0.
            Assert.Equal(new byte[] { 0x2A, 0x53, 0x52, 6, 0, 0x7E }, Message(Command.StartRecording, 6).ToBytes());
            Assert.Equal(new byte[] { 0x2A, 0x52, 0x53, 6, 0, 0x7E }, Message(Command.StopRecording, 6).ToBytes());
            Assert.Equal(new byte[] { 0x2A, 0x48, 0x42, 6, 0, 0x7E }, Message(Command.Heartbeat, 6).ToBytes());
            // The error code 101 is written as two bytes, 0x65 then 0, between the length and "~",
            // which makes an 8-byte frame.
            Assert.Equal(new byte[] { 0x2A, 0x45, 0x57, 8, 0, 0x65, 0, 0x7E },
                Message(Command.ErrorWarning, 8, new MessageContent { ErrorCode = 101 }).ToBytes());
            // A length of 0 gives no bytes at all.
            Assert.Empty(Message(Command.StartRecording, 0).ToBytes());
        }

        [Fact]
        public void ParseMessage_ReadsBackASetupFrame()
        {
            MotionMessage parsed = new MessageParser().ParseMessage(SetupFrame());

            Assert.Equal(Command.SetupInfo, parsed.Header.Command);
            // The parsed length is the whole frame length, framing included.
            Assert.Equal(SetupFrame().Length, parsed.Header.MessageLength);
            Assert.Equal("zyx", parsed.Content.AngleConvention);
            Assert.Equal(new[] { "Left", "Right" }, parsed.Content.TrackerGroupInfo.Keys);
            // Lower-case type names in the frame are read back as enum values.
            Assert.Equal(new[] { "x:Double:mm", "n:Int:cnt" }, parsed.Content.TrackerGroupInfo["Left"].Select(c => $"{c.Name}:{c.DataType}:{c.Units}"));
            Assert.Equal(new[] { "id:String:txt" }, parsed.Content.TrackerGroupInfo["Right"].Select(c => $"{c.Name}:{c.DataType}:{c.Units}"));
        }

        [Fact]
        public void ParseMessage_ReadsErrorCodesAndRejectsWhatItCannotParse()
        {
            var parser = new MessageParser();
            byte[] ew = Message(Command.ErrorWarning, 8, new MessageContent { ErrorCode = 403 }).ToBytes();

            // Reads 403 back from the frame, and MESSAGE_CODES is keyed by that code.
            short code = parser.ParseMessage(ew).Content.ErrorCode;
            Assert.Equal(403, code);
            Assert.Equal("Lost Tracking", MessageParser.MESSAGE_CODES[code].Description);
            // A frame with only one length byte, a frame with an unknown code, and a heartbeat all
            // parse to null.
            Assert.Null(parser.ParseMessage(Encoding.ASCII.GetBytes("*SR\u0005~")));
            Assert.Null(parser.ParseMessage(Frame("XX", new byte[0])));
            Assert.Null(parser.ParseMessage(Message(Command.Heartbeat, 6).ToBytes()));
        }

        [Fact]
        public void ParseChannelInfo_MapsTypeNamesAndSkipsShortEntries()
        {
            var parser = new MessageParser();
            // "datetime" maps to Char and "bool" to String, while an entry with fewer than three
            // parts gives null.
            Assert.Equal(MotionChannelDataType.Char, parser.ParseChannelInfo("t:datetime:s").DataType);
            Assert.Equal(MotionChannelDataType.String, parser.ParseChannelInfo("t:bool:s").DataType);
            Assert.Null(parser.ParseChannelInfo("t:double"));
        }

        [Fact]
        public void MessageLocations_FindsWholeFramesInABuffer()
        {
            byte[] a = Message(Command.StartRecording, 6).ToBytes(), b = SetupFrame();

            // With an offset of 0, nothing is owed from an earlier buffer.
            var found = new MessageParser().MessageLocations(a.Concat(b).ToArray(), 0, out bool clear);

            Assert.True(clear);
            // Each pair holds inclusive start and end indexes: a covers 0 to 5, and b runs from 6
            // to 5 plus its length. MessageLocation returns only the first pair.
            Assert.Equal(new[] { Tuple.Create(0, 5), Tuple.Create(6, 5 + b.Length) }, found);
            Assert.Equal(Tuple.Create(0, 5), new MessageParser().MessageLocation(a.Concat(b).ToArray()));
        }

        [Fact]
        public void MessageLocations_MarksTheEndsOfSplitFrames()
        {
            var parser = new MessageParser();
            byte[] a = Message(Command.StartRecording, 6).ToBytes(), b = SetupFrame();

            // A frame cut after its header, and one cut inside its header.
            Assert.Equal(new[] { Tuple.Create(0, 5), Tuple.Create(6, -1) }, parser.MessageLocations(a.Concat(b.Take(10)).ToArray(), 0, out _));
            // An end of -1 marks a frame that runs past the end of the buffer.
            Assert.Equal(new[] { Tuple.Create(0, 5), Tuple.Create(6, -1) }, parser.MessageLocations(a.Concat(b.Take(3)).ToArray(), 0, out _));

            // The tail of a frame whose first 10 bytes came in the last buffer.
            byte[] tail = b.Skip(10).Concat(a).ToArray();
            // The offset b.Length - 10 is the count of b's bytes still to come. The pair (-1,
            // b.Length - 11) marks them as the tail of a frame begun earlier, and a follows right
            // after.
            Assert.Equal(new[] { Tuple.Create(-1, b.Length - 11), Tuple.Create(b.Length - 10, b.Length - 5) },
                parser.MessageLocations(tail, b.Length - 10, out bool clear));
            // In these tests clear is false exactly where a (-1, …) pair is reported.
            Assert.False(clear);

            // Only the low byte of the length came in: the owed count is found from both buffers.
            byte[] rest = b.Skip(4).Concat(a).ToArray();
            // With the flag set and b's first four bytes passed in, the parser reads the full
            // length. The frame ends at b.Length - 5, the last of b's bytes in this buffer.
            Assert.Equal(Tuple.Create(-1, b.Length - 5),
                parser.MessageLocations(rest, 4, out _, true, b.Take(4).ToList())[0]);

            // A frame that owes more than this buffer holds takes all of it, and is kept.
            Assert.Equal(new[] { Tuple.Create(-1, -1) },
                parser.MessageLocations(b.Skip(4).Take(10).ToArray(), 4, out bool clearLong, true, b.Take(4).ToList()));
            // Only ten of b's remaining bytes are here, so the frame claims the whole buffer as
            // (-1, -1) and clear is false.
            Assert.False(clearLong);
        }

        [Fact]
        public void MessageLocations_SkipsGarbage()
        {
            var parser = new MessageParser();
            byte[] a = Message(Command.StartRecording, 6).ToBytes();
            // A stray byte, then "*", two letters that are no command, and a zero length.
            byte[] garbage = { 1, (byte)'*', (byte)'a', (byte)'b', 0, 0 };

            // The garbage is skipped, and the frame after it is found at 6 to 11.
            Assert.Equal(new[] { Tuple.Create(6, 11) }, parser.MessageLocations(garbage.Concat(a).ToArray(), 0, out _));

            // With three bytes owed, the garbage still gives no (-1, …) pair, and only the whole
            // frame is reported.
            Assert.Equal(new[] { Tuple.Create(6, 11) }, parser.MessageLocations(garbage.Concat(a).ToArray(), 3, out bool clear));
            Assert.True(clear);

            // Seven bytes are owed but the buffer holds six, so the whole buffer is taken as a
            // tail even though it is a complete frame.
            Assert.Equal(new[] { Tuple.Create(-1, -1) }, parser.MessageLocations(a, 7, out _));
        }

        [Fact]
        public void ParseMeasurementData_ReadsTheDoublesOfTheBody()
        {
            var parser = new MessageParser();
            // The body is raw doubles, eight bytes each.
            byte[] body = BitConverter.GetBytes(1.5).Concat(BitConverter.GetBytes(-2.25)).ToArray();

            Assert.Equal(new[] { 1.5, -2.25 }, parser.ParseMeasurementData(Frame("MD", body)));
            // An empty body gives an empty array.
            Assert.Empty(parser.ParseMeasurementData(Frame("MD", new byte[0])));
        }
    }
}
