/*
 * Describes one channel from a setup message: its name, value type and units, parsed from
 * name:type:units text.
 */
using IO.MotionCommLib.Enum;
using System;

namespace IO.MotionCommLib.Model
{
    public class MotionChannel
    {
        public Guid ChannelID { get; set; }
        public string Name { get; set; }
        public string Units { get; set; }
        public MotionChannelDataType DataType { get; set; }
    }
}
