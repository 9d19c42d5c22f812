/*
 * Unit tests that push hand-built byte arrays and objects through the RDM packet builder, the
 * Art-Net frame builder and parser, the snapshot service, the manufacturer lookup and two private
 * form helpers. Each test then checks the results byte by byte or field by field. The shared
 * fixture UID and node feed the builder tests. Sum works out the RDM checksum separately from the
 * builder, so the builder's checksum can be checked against it. Header and TodWithOneUid make
 * zero-filled Art-Net frames, which the parser tests then fill at fixed offsets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using Newtonsoft.Json;
using WindowsFormsApp1;
using WindowsFormsApp1.Models;
using WindowsFormsApp1.Services;
using Xunit;
using static WindowsFormsApp1.rdmnode;

namespace Cyvorio.Tests
{
    public class ProtocolTests
    {
        /// <summary>
        /// The builder tests expect this as the destination UID and 09 34 00 00 00 00 as the source
        /// UID of the same packet.
        /// </summary>
        private static readonly uid Fixture = new uid { Uid1 = 0x09, Uid2 = 0x34, Uid3 = 0, Uid4 = 0, Uid5 = 0, Uid6 = 1 };
        /// <summary>
        /// Only RdmPort is set, and the SET case expects port_id 1 to match it.
        /// </summary>
        private static readonly ArtnetReply Node = new ArtnetReply { RdmPort = 1 };

        /// <summary>
        /// Works out the RDM sum: start code 0xCC, plus sub-start code 0x01, plus every byte from
        /// message length through parameter data. A null parameter_data counts as zero, as in a GET
        /// with no data.
        /// </summary>
        private static int Sum(rdm_packet_s p) =>
            0xCC + 0x01 + p.message_length + p.dest_uid.Sum(b => b) + p.src_uid.Sum(b => b) + p.tn + p.port_id + p.msg_cnt +
            p.sub_device.Sum(b => b) + p.command_class + p.PID_H + p.PID_L + p.param_data_len + (p.parameter_data?.Sum(b => b) ?? 0);

        [Fact]
        public void RdmParameterSetsLengthAndChecksum()
        {
            // GET with no data: length 24 covers the fixed header from start code through data
            // length, and 0x20 is the command class used when none is passed.
            var get = rdm_parameter(rdm_properties.DEVICE_INFO, Node, Fixture);
            Assert.Equal(24, get.message_length);
            Assert.Equal(0, get.param_data_len);
            Assert.Equal(0x20, get.command_class);
            Assert.Equal(new byte[] { 0x00, 0x60 }, new[] { get.PID_H, get.PID_L });
            // The int sum is masked to 16 bits and compared with the two checksum bytes joined
            // high byte first.
            Assert.Equal(Sum(get) & 0xFFFF, get.checksum_H << 8 | get.checksum_L);

            // SET with two data bytes and command class 0x30: the length grows to 24 + 2 = 26, and
            // port_id comes from Node.RdmPort.
            var set = rdm_parameter(rdm_properties.PWM_FREQUENCY, Node, Fixture, new byte[] { 0x03, 0x84 }, 0x30);
            Assert.Equal(26, set.message_length);
            Assert.Equal(2, set.param_data_len);
            Assert.Equal(1, set.port_id);
            Assert.Equal(new byte[] { 0x80, 0x05 }, new[] { set.PID_H, set.PID_L });
            Assert.Equal(Sum(set) & 0xFFFF, set.checksum_H << 8 | set.checksum_L);
        }

        [Fact]
        public void BuildArtRdmLaysOutHeaderPacketAndChecksum()
        {
            // In both calls the first argument equals the length of the returned frame. It is 49
            // here because the checksum ends at index 48, and 50 for the SET frame, which has one
            // data byte.
            var get = ArtNetMessageBuilder.BuildArtRdm(49, 0, 0, 1, rdm_parameter(rdm_properties.IDENTIFY_DEVICE, Node, Fixture));
            Assert.Equal("Art-Net\0", Encoding.ASCII.GetString(get, 0, 8));
            // Opcode 0x8300 is stored low byte first, then protocol version 14 high byte first.
            Assert.Equal(new byte[] { 0x00, 0x83, 0x00, 14 }, get.Skip(8).Take(4));
            // Byte 23 holds Sub-Net in the high nibble and Universe in the low nibble, so Sub-Net
            // 0 with Universe 1 gives 1.
            Assert.Equal(1, get[23]);
            // Sub-Net 2, Universe 3: the address byte is 0x23.
            Assert.Equal(0x23, ArtNetMessageBuilder.BuildArtRdm(49, 0, 2, 3, rdm_parameter(rdm_properties.IDENTIFY_DEVICE, Node, Fixture))[23]);
            // RDM data starts at index 24 without the 0xCC start code: sub-start code, length 24,
            // destination UID, then source UID.
            Assert.Equal(new byte[] { 0x01, 24, 0x09, 0x34, 0, 0, 0, 1, 0x09, 0x34, 0, 0, 0, 0 }, get.Skip(24).Take(14));
            // Command class, PID 0x1000 high byte first and data length; bytes 38 to 42 are not
            // checked.
            Assert.Equal(new byte[] { 0x20, 0x10, 0x00, 0 }, get.Skip(43).Take(4));
            // 0xCC is added back because the checksum counts the start code even though the frame
            // leaves it out; the 23 bytes run from index 24 to the data length at 46.
            int sum = 0xCC + get.Skip(24).Take(23).Sum(b => b);
            Assert.Equal(new[] { (byte)(sum >> 8), (byte)sum }, get.Skip(47));

            var set = ArtNetMessageBuilder.BuildArtRdm(50, 0, 0, 1, rdm_parameter(rdm_properties.IDENTIFY_DEVICE, Node, Fixture, new byte[] { 1 }, 0x30));
            Assert.Equal(new byte[] { 0x30, 0x10, 0x00, 1, 1 }, set.Skip(43).Take(5));
            // The single data byte at 47 adds one byte to the sum and shifts the checksum to
            // indexes 48 and 49.
            sum = 0xCC + set.Skip(24).Take(24).Sum(b => b);
            Assert.Equal(new[] { (byte)(sum >> 8), (byte)sum }, set.Skip(48));
        }

        /// <summary>
        /// Zero-filled frame with the ASCII ID in bytes 0 to 6; byte 7 stays zero as its
        /// terminator.
        /// </summary>
        private static byte[] Header(int length, int opCode)
        {
            var p = new byte[length];
            Encoding.ASCII.GetBytes("Art-Net").CopyTo(p, 0);
            // The opcode is written low byte first, and byte 11 gets the protocol version.
            p[8] = (byte)opCode; p[9] = (byte)(opCode >> 8); p[11] = 14;
            return p;
        }

        [Fact]
        public void ParserReadsPollReplyTableOfDevicesAndRdmReply()
        {
            var parser = new ArtNetParser();
            var poll = Header(239, 0x2100);
            // This overwrites the version byte, because in ArtPollReply bytes 10 to 13 hold the IP
            // address.
            new byte[] { 10, 0, 0, 7 }.CopyTo(poll, 10);
            // Port 0x1936 (6454) low byte first, then version, Net and Sub switches, and Status1
            // at 23.
            poll[14] = 0x36; poll[15] = 0x19; poll[16] = 2; poll[17] = 5; poll[18] = 1; poll[19] = 3; poll[23] = 0x02;
            Encoding.ASCII.GetBytes("Short").CopyTo(poll, 26);
            Encoding.ASCII.GetBytes("Long name").CopyTo(poll, 44);
            // Byte 190 is the first SwOut entry.
            poll[190] = 4;
            var reply = parser.ParseArtPollReply(poll);
            Assert.Equal(new byte[] { 10, 0, 0, 7 }, reply.Ip);
            Assert.Equal(6454, reply.Port);
            Assert.Equal(new byte[] { 2, 5, 1, 3, 0x02 }, new[] { reply.VerH, reply.Ver, reply.SubH, reply.Sub, reply.Status });
            Assert.Equal("Short", Encoding.ASCII.GetString(reply.ShortName).TrimEnd('\0'));
            Assert.Equal("Long name", Encoding.ASCII.GetString(reply.LongName).TrimEnd('\0'));
            Assert.Equal(4, reply.SwOut[0]);

            var tod = Header(40, 0x8100);
            // Port at 13, Net at 21, Address at 23 and UID count 2 at 27; the two 6-byte UIDs fill
            // 28 to 39, hence 40 bytes.
            tod[13] = 1; tod[21] = 1; tod[23] = 0x34; tod[27] = 2;
            new byte[] { 0x09, 0x34, 0, 0, 0, 1, 0x7A, 0x70, 0, 0, 0, 3 }.CopyTo(tod, 28);
            var table = parser.ParseArtTodData(tod);
            Assert.Equal(new byte[] { 1, 1, 0x34 }, new[] { table.Port, table.Net, table.Address });
            Assert.Equal(new byte[] { 0x09, 0x7A }, table.ToD.Select(u => u.Uid1));
            Assert.Equal(new byte[] { 1, 3 }, table.ToD.Select(u => u.Uid6));
            // The parser gives each UID exactly one entry in its time list.
            Assert.All(table.ToD, u => Assert.Single(u.time));

            var rdm = Header(53, 0x8300);
            // Reply data without start code: sub-start code, then length 26, which is 24 header
            // bytes plus two data bytes.
            rdm[24] = 1; rdm[25] = 26;
            new byte[] { 0x09, 0x34, 0, 0, 0, 0, 0x7A, 0x70, 0, 0, 0, 3 }.CopyTo(rdm, 26);
            // Response class 0x21 for PID 0x00F0 with two data bytes, 0x012C (300).
            rdm[43] = 0x21; rdm[44] = 0x00; rdm[45] = 0xF0; rdm[46] = 2; rdm[47] = 0x01; rdm[48] = 0x2C;
            var parsed = parser.ParseArtRdm(rdm).rdm_packetVal;
            Assert.Equal(new byte[] { 0x7A, 0x70, 0, 0, 0, 3 }, parsed.src_uid);
            Assert.Equal(new byte[] { 0x21, 0x00, 0xF0, 2 }, new[] { parsed.command_class, parsed.PID_H, parsed.PID_L, parsed.param_data_len });
            Assert.Equal(new byte[] { 0x01, 0x2C }, parsed.parameter_data);
        }

        [Fact]
        public void SnapshotCreateThenRestoreKeepsNodesAndFixtures()
        {
            // The UID comes from the parser, so its lists are already created and accept the Add
            // calls below.
            var uid = new ArtNetParser().ParseArtTodData(TodWithOneUid()).ToD[0];
            uid.status.Add(false);
            uid.Device_Info.Add(new device_info { DMX512_Start_AddressL = 5, DMX512_FootprintL = 4, Sensor_CountL = 2, Software_Version_ID = new byte[] { 1, 2, 3, 4 } });
            uid.device_Labels.Add(new device_label { label = Encoding.ASCII.GetBytes("Label") });
            uid.outputthresholds.Add(new outputthreshold { port = 1, min = 5, max = 95 });
            uid.Sensor_Definitions.Add(new sensor_definition { sensor_number = 1, unit = 2, prefix = 2, range_min = new byte[] { 0, 0 } });
            uid.Sensor_Values.Add(new sensor_value { sensor_number = 1, present_value = new byte[] { 0x09, 0x60 } });
            var node = new ArtNetParser().ParseArtPollReply(Header(239, 0x2100));
            node.Ip = new byte[] { 127, 0, 0, 2 };
            node.UidList = new List<uid> { uid };

            // The snapshot goes through JSON text and back before Restore, so the test covers
            // serialization as well as the mapping.
            var json = JsonConvert.SerializeObject(new SnapshotService().Create(new[] { node }), Formatting.Indented);
            var back = new SnapshotService().Restore(JsonConvert.DeserializeObject<SnapshotData>(json));

            var r = Assert.Single(back);
            Assert.Equal(node.Ip, r.Ip);
            var u = Assert.Single(r.UidList);
            Assert.Equal(new byte[] { 0x09, 0x34, 0, 0, 0, 1 }, new[] { u.Uid1, u.Uid2, u.Uid3, u.Uid4, u.Uid5, u.Uid6 });
            Assert.Equal(new[] { false }, u.status);
            Assert.Equal(5, u.Device_Info[0].DMX512_Start_AddressL);
            Assert.Equal(2, u.Device_Info[0].Sensor_CountL);
            Assert.Equal("Label", Encoding.ASCII.GetString(u.device_Labels[0].label));
            Assert.Equal(95, u.outputthresholds[0].max);
            Assert.Equal(2, u.Sensor_Definitions[0].prefix);
            Assert.Equal(new byte[] { 0x09, 0x60 }, u.Sensor_Values[0].present_value);
        }

        /// <summary>
        /// Smallest TodData frame for one UID: count 1 at 27 and six UID bytes at 28 to 33, 34
        /// bytes in all.
        /// </summary>
        private static byte[] TodWithOneUid()
        {
            var tod = Header(34, 0x8100);
            tod[27] = 1;
            new byte[] { 0x09, 0x34, 0, 0, 0, 1 }.CopyTo(tod, 28);
            return tod;
        }

        [Fact]
        public void EstaManufacturerLookupIgnoresHexPrefixAndCase()
        {
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // One code has a lower-case 0x prefix and the other is four bare digits, so both forms
            // are tested.
            File.WriteAllText(Path.Combine(dir, "esta_manufacturers.json"),
                "{\"Manufacturers\":[{\"EstaCode\":\"0x1a2b\",\"Name\":\"Maker A\"},{\"EstaCode\":\"0934\",\"Name\":\"Maker B\"}]}");
            var service = new EstaManufacturerService();
            service.LoadFromJson(dir);
            // The lookup takes the hex digits before the colon; both upper and lower case find the
            // 0x1a2b entry.
            Assert.Equal("Maker A", service.GetManufacturerNameByUniqueId("1A2B:00000001"));
            Assert.Equal("Maker A", service.GetManufacturerNameByUniqueId("1a2b:00000001"));
            Assert.Equal("Maker B", service.GetManufacturerNameByUniqueId("0934:00000002"));
            // Codes missing from the file and a null ID both return the fixed fallback text.
            Assert.Equal("Unknown Manufacturer", service.GetManufacturerNameByUniqueId("7A70:00000003"));
            Assert.Equal("Unknown Manufacturer", service.GetManufacturerNameByUniqueId(null));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void FormMapsPidsAndScalesSensorValues()
        {
            // The form is made without running its constructor, and the private helpers are called
            // on this bare instance.
            var form = (WindowsFormsApp1.Cyvorio)FormatterServices.GetUninitializedObject(typeof(WindowsFormsApp1.Cyvorio));
            var map = typeof(WindowsFormsApp1.Cyvorio).GetMethod("TryMapPidToProperty", BindingFlags.Instance | BindingFlags.NonPublic);
            // After Invoke the second slot holds the out value, which starts as null.
            var args = new object[] { (ushort)0x8004, null };
            Assert.True((bool)map.Invoke(form, args));
            Assert.Equal(rdm_properties.GAMMA_CORRECTION, args[1]);
            args = new object[] { (ushort)0x00F0, null };
            Assert.True((bool)map.Invoke(form, args));
            Assert.Equal(rdm_properties.DMX_START_ADDRESS, args[1]);
            // 0x0201 has no mapping, so the method returns false.
            Assert.False((bool)map.Invoke(form, new object[] { (ushort)0x0201, null }));

            var format = typeof(WindowsFormsApp1.Cyvorio).GetMethod("FormatSensorValue", BindingFlags.Static | BindingFlags.NonPublic);
            // The arguments are raw value bytes, unit, prefix and sensor type, in that order.
            string Format(byte[] v, byte unit, byte prefix, byte type) => (string)format.Invoke(null, new object[] { v, unit, prefix, type });
            // 0x0960 is 2400, and prefix 0x02 scales it by one hundredth to 24 volts DC.
            Assert.Equal("24 V DC", Format(new byte[] { 0x09, 0x60 }, 0x02, 0x02, 0x01));
            Assert.Equal("2 A DC", Format(new byte[] { 0x00, 0x02 }, 0x05, 0x00, 0x02));
            // The value is read as a signed big-endian 16-bit number, so 0xFFD8 is -40.
            Assert.Equal("-40 °C", Format(new byte[] { 0xFF, 0xD8 }, 0x01, 0x00, 0x00));
            // Unit 0x00 with sensor type 0x00 still prints °C, so here the type picks the unit.
            Assert.Equal("35 °C", Format(new byte[] { 0x00, 0x23 }, 0x00, 0x00, 0x00));
            // A null value gives a dash instead of a number.
            Assert.Equal("-", Format(null, 0x01, 0x00, 0x00));
        }
    }
}
