// Part of a stand-in for an Art-Net node with RDM fixtures, used for runs and tests in place of
// real hardware. A Fixture keeps its RDM state and builds every GET answer from that state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ArtNetNode
{
    public class Sensor
    {
        public byte Number, Type, Unit, Prefix;
        public short RangeMin, RangeMax, NormalMin, NormalMax, Present, Lowest, Highest, Recorded;
        public string Description;
    }

    public class Fixture
    {
        public byte[] Uid;
        public bool InToD = true;
        public byte Identify;
        public string DeviceLabel;
        public string ManufacturerLabel = "Stand-in Maker";
        public string SoftwareVersionLabel = "1.4.0 stand-in";
        public ushort StartAddress;
        public ushort Footprint;
        public byte Personality = 1;
        public byte PersonalityCount = 1;
        public ushort ModelId = 0x0101;
        public ushort ProductCategory = 0x0509; // power / control
        public uint SoftwareVersionId = 0x01040000;
        public ushort CommsShortMessage, CommsLengthMismatch, CommsChecksumFail;
        public bool MakerPids;
        public List<byte[]> Thresholds = new List<byte[]>(); // one {min, max} pair per port
        public List<byte> Ch5Pwm = new List<byte>();         // 0-100 each
        public byte ChannelCount = 4;                        // 1-4
        public byte Gamma = 22;                              // code 10-28
        public ushort PwmFrequency = 12;                     // units of 100 Hz, 1-900
        public List<Sensor> Sensors = new List<Sensor>();

        private readonly Random rng;

        public Fixture(byte[] uid, bool makerPids, string label, ushort startAddress, ushort footprint)
        {
            Uid = uid;
            MakerPids = makerPids;
            DeviceLabel = label;
            StartAddress = startAddress;
            Footprint = footprint;
            rng = new Random(uid[5]);
            for (int i = 0; i < 4; i++)
            {
                Thresholds.Add(new byte[] { (byte)(5 * i), (byte)(100 - 5 * i) });
                Ch5Pwm.Add((byte)(25 * i));
            }
            Sensors.Add(new Sensor { Number = 0, Type = 0x00, Unit = 0x01, Prefix = 0x00, RangeMin = -40, RangeMax = 120,
                NormalMin = 0, NormalMax = 80, Present = 35, Lowest = 35, Highest = 35, Recorded = 35, Description = "Temperature" });
            Sensors.Add(new Sensor { Number = 1, Type = 0x01, Unit = 0x02, Prefix = 0x02, RangeMin = 0, RangeMax = 3000,
                NormalMin = 2200, NormalMax = 2600, Present = 2400, Lowest = 2400, Highest = 2400, Recorded = 2400, Description = "Supply voltage" });
        }

        public string UidText => UidToText(Uid);

        public static string UidToText(byte[] u) =>
            $"{u[0]:X2}{u[1]:X2}:{u[2]:X2}{u[3]:X2}{u[4]:X2}{u[5]:X2}";

        /// <summary>PIDs listed in SUPPORTED_PARAMETERS (beyond the required ones).</summary>
        public List<ushort> SupportedPids()
        {
            var pids = new List<ushort> { 0x0015, 0x0081, 0x0082, 0x00F0, 0x0200, 0x0201, 0x0202 };
            if (MakerPids) pids.AddRange(new ushort[] { 0x8001, 0x8002, 0x8003, 0x8004, 0x8005 });
            return pids;
        }

        /// <summary>Parameter data for a GET, or null when the PID (or its argument) is not supported.</summary>
        public byte[] Get(ushort pid, byte[] data)
        {
            if (pid >= 0x8001 && pid <= 0x8005 && !MakerPids) return null;
            switch (pid)
            {
                case 0x0060: // DEVICE_INFO
                    var d = new List<byte> { 0x01, 0x00 };
                    d.AddRange(Be(ModelId)); d.AddRange(Be(ProductCategory));
                    d.Add((byte)(SoftwareVersionId >> 24)); d.Add((byte)(SoftwareVersionId >> 16));
                    d.Add((byte)(SoftwareVersionId >> 8)); d.Add((byte)SoftwareVersionId);
                    d.AddRange(Be(Footprint)); d.Add(Personality); d.Add(PersonalityCount);
                    d.AddRange(Be(StartAddress)); d.AddRange(Be(0)); d.Add((byte)Sensors.Count);
                    return d.ToArray();
                case 0x00C0: return Encoding.ASCII.GetBytes(SoftwareVersionLabel);
                case 0x0081: return Encoding.ASCII.GetBytes(ManufacturerLabel);
                case 0x0082: return Encoding.ASCII.GetBytes(DeviceLabel);
                case 0x1000: return new[] { Identify };
                case 0x0050: return SupportedPids().SelectMany(p => Be(p)).ToArray();
                case 0x0015: return Be(CommsShortMessage).Concat(Be(CommsLengthMismatch)).Concat(Be(CommsChecksumFail)).ToArray();
                case 0x00F0: return Be(StartAddress);
                case 0x0200: // SENSOR_DEFINITION
                {
                    var s = FindSensor(data);
                    if (s == null) return null;
                    var r = new List<byte> { s.Number, s.Type, s.Unit, s.Prefix };
                    r.AddRange(Be(s.RangeMin)); r.AddRange(Be(s.RangeMax)); r.AddRange(Be(s.NormalMin)); r.AddRange(Be(s.NormalMax));
                    r.Add(0x03); // recorded value and lowest/highest supported
                    r.AddRange(Encoding.ASCII.GetBytes(s.Description ?? ""));
                    return r.ToArray();
                }
                case 0x0201: // SENSOR_VALUE
                {
                    var s = FindSensor(data);
                    if (s == null) return null;
                    Drift(s);
                    var r = new List<byte> { s.Number };
                    r.AddRange(Be(s.Present)); r.AddRange(Be(s.Lowest)); r.AddRange(Be(s.Highest)); r.AddRange(Be(s.Recorded));
                    return r.ToArray();
                }
                case 0x8001: return Thresholds.SelectMany(t => new[] { t[0], t[1] }).ToArray();
                case 0x8002: return Ch5Pwm.ToArray();
                case 0x8003: return new[] { ChannelCount };
                case 0x8004: return new[] { Gamma };
                case 0x8005: return Be(PwmFrequency);
                default: return null;
            }
        }

        /// <summary>Applies a SET. Returns false when the PID is not supported or the data does not fit.</summary>
        public bool Set(ushort pid, byte[] data)
        {
            data = data ?? new byte[0];
            if (pid >= 0x8001 && pid <= 0x8005 && !MakerPids) return false;
            switch (pid)
            {
                case 0x1000:
                    if (data.Length != 1) return false;
                    // In this stub any byte is stored. In RDM, IDENTIFY_DEVICE takes only 0 (off)
                    // or 1 (on), and a responder answers other values with a NACK.
                    Identify = data[0]; return true;
                case 0x0082:
                    DeviceLabel = Encoding.ASCII.GetString(data, 0, Math.Min(32, data.Length)); return true;
                case 0x00F0:
                    if (data.Length != 2) return false;
                    // In this stub any 16-bit value is stored, including 0 and values above 512.
                    // In RDM, DMX_START_ADDRESS allows only 1 to 512, and a responder answers
                    // values outside that range with a NACK.
                    StartAddress = (ushort)((data[0] << 8) | data[1]); return true;
                case 0x0201: // SENSOR_VALUE: resets lowest, highest and recorded to the present value
                    if (data.Length != 1) return false;
                    var reset = data[0] == 0xFF ? Sensors : Sensors.Where(s => s.Number == data[0]).ToList();
                    if (reset.Count == 0) return false;
                    foreach (var s in reset) s.Lowest = s.Highest = s.Recorded = s.Present;
                    return true;
                case 0x0202: // RECORD_SENSORS
                    if (data.Length != 1) return false;
                    var targets = data[0] == 0xFF ? Sensors : Sensors.Where(s => s.Number == data[0]).ToList();
                    if (targets.Count == 0) return false;
                    foreach (var s in targets) s.Recorded = s.Present;
                    return true;
                case 0x8001:
                    if (data.Length == 0 || data.Length % 2 != 0) return false;
                    Thresholds = Enumerable.Range(0, data.Length / 2).Select(i => new[] { data[2 * i], data[2 * i + 1] }).ToList();
                    return true;
                case 0x8002:
                    if (data.Length == 0) return false;
                    Ch5Pwm = data.ToList(); return true;
                case 0x8003:
                    if (data.Length != 1) return false;
                    ChannelCount = data[0]; return true;
                case 0x8004:
                    if (data.Length != 1) return false;
                    Gamma = data[0]; return true;
                case 0x8005:
                    if (data.Length != 2) return false;
                    PwmFrequency = (ushort)((data[0] << 8) | data[1]); return true;
                default:
                    // Here a refused SET only gives false. An RDM responder would reply with a
                    // NACK that carries a reason code, such as an unknown PID.
                    return false;
            }
        }

        private Sensor FindSensor(byte[] data) =>
            data != null && data.Length >= 1 ? Sensors.FirstOrDefault(s => s.Number == data[0]) : null;

        // Moves the present value by a small non-zero step inside the range; lowest/highest follow it.
        private void Drift(Sensor s)
        {
            // Readings in this stub come from a pseudo-random walk seeded from the last UID byte,
            // not from a measurement. Each SENSOR_VALUE GET therefore changes Present, and with it
            // possibly Lowest or Highest.
            int step = Math.Max(1, (s.RangeMax - s.RangeMin) / 50);
            int delta = rng.Next(1, step + 1) * (rng.Next(2) == 0 ? -1 : 1);
            if (s.Present + delta < s.RangeMin || s.Present + delta > s.RangeMax) delta = -delta;
            s.Present = (short)Math.Max(s.RangeMin, Math.Min(s.RangeMax, s.Present + delta));
            if (s.Present < s.Lowest) s.Lowest = s.Present;
            if (s.Present > s.Highest) s.Highest = s.Present;
        }

        private static byte[] Be(ushort v) => new[] { (byte)(v >> 8), (byte)v };
        private static byte[] Be(short v) => Be((ushort)v);
        private static byte[] Be(int v) => Be((ushort)v);
    }
}
