/*
 * Decodes received Art-Net packets into typed objects: a table-of-devices reply, a poll reply and
 * an RDM message. Each method reads fixed byte offsets straight from the array and keeps one field
 * per byte, spares included. Two-byte opcodes and the poll-reply port are read by BitConverter in
 * the host's byte order. Callers must pass arrays at least as long as each method's fixed layout,
 * since shorter ones throw IndexOutOfRangeException or ArgumentException. Only the variable-length
 * tails, the UID list and the RDM parameter data, are clamped to what the array holds.
 */
using System;
using System.Collections.Generic;
using static WindowsFormsApp1.rdmnode;

namespace WindowsFormsApp1.Services
{
    public class ArtNetParser
    {
        /// <summary>
        /// Needs at least 28 bytes. UIDs follow from offset 28 in 6-byte groups, and each becomes a
        /// uid entry whose history lists start out empty.
        /// </summary>
        public ArtTodData ParseArtTodData(byte[] data)
        {
            ArtTodData artTodData = new ArtTodData
            {
                Id = new byte[8]
            };
            Array.Copy(data, 0, artTodData.Id, 0, 8);
            artTodData.OpCode = BitConverter.ToUInt16(data, 8);
            artTodData.ProtVerHi = data[10];
            artTodData.ProtVerLo = data[11];
            artTodData.RdmVer = data[12];
            artTodData.Port = data[13];
            artTodData.Spare1 = data[14];
            artTodData.Spare2 = data[15];
            artTodData.Spare3 = data[16];
            artTodData.Spare4 = data[17];
            artTodData.Spare5 = data[18];
            artTodData.Spare6 = data[19];
            artTodData.BindIndex = data[20];
            artTodData.Net = data[21];
            artTodData.CommandResponse = data[22];
            artTodData.Address = data[23];
            artTodData.UidTotalHi = data[24];
            artTodData.UidTotalLo = data[25];
            artTodData.BlockCount = data[26];
            artTodData.UidCount = data[27];

            // When the reported count is zero the ToD list is not assigned here at all, so callers
            // get whatever ArtTodData starts with.
            if (artTodData.UidCount != 0)
            {
                artTodData.ToD = new List<uid>();
                // Clamps the count to whole 6-byte groups that are actually present, and a partial
                // trailing group is ignored. Example: UidCount 5 with a 40-byte array gives (40 -
                // 28) / 6 = 2 UIDs.
                int uidCount = Math.Min(artTodData.UidCount, Math.Max(0, data.Length - 28) / 6);
                for (int j = 0; j < uidCount * 6; j += 6)
                {
                    uid item = new uid
                    {
                        Uid1 = data[28 + j],
                        Uid2 = data[28 + j + 1],
                        Uid3 = data[28 + j + 2],
                        Uid4 = data[28 + j + 3],
                        Uid5 = data[28 + j + 4],
                        Uid6 = data[28 + j + 5],
                        time = new List<DateTime>(),
                        status = new List<bool>(),
                        Device_Info = new List<device_info>(),
                        Soft_ver_label = new List<soft_ver_label>(),
                        Identifystatus = new List<identifystatus>(),
                        Supportedparameters = new List<supportedparameter>(),
                        Commsstatus = new List<comms_status>(),
                        manufacturer_Labels = new List<manufacturer_label>(),
                        device_Labels = new List<device_label>(),
                        dmxstartaddresses = new List<dmxstartaddress>(),
                        outputthresholds = new List<outputthreshold>(),
                        ch5_Pwms = new List<ch5_pwm>(),
                        Sensor_Definitions = new List<sensor_definition>(),
                        Sensor_Values = new List<sensor_value>()
                    };
                    item.time.Clear();
                    item.status.Clear();
                    // Each new entry starts with exactly one timestamp, the local time of parsing,
                    // while status stays empty.
                    item.time.Add(DateTime.Now);
                    artTodData.ToD.Add(item);
                }
            }

            return artTodData;
        }

        /// <summary>
        /// Reads fields at fixed offsets up to byte 214, so the array must hold at least 215 bytes.
        /// Ip, the names, the port arrays, Mac and BindIp are copied into newly allocated arrays,
        /// not shared with data.
        /// </summary>
        public ArtnetReply ParseArtPollReply(byte[] data)
        {
            ArtnetReply result = new ArtnetReply
            {
                Id = new byte[8]
            };
            Array.Copy(data, 0, result.Id, 0, 8);
            result.OpCode = BitConverter.ToUInt16(data, 8);
            result.Ip = new byte[4];
            Array.Copy(data, 10, result.Ip, 0, 4);
            // BitConverter uses host byte order, so on a little-endian machine the byte at offset
            // 14 is taken as the low byte.
            result.Port = BitConverter.ToUInt16(data, 14);
            result.VerH = data[16];
            result.Ver = data[17];
            result.SubH = data[18];
            result.Sub = data[19];
            result.OemH = data[20];
            result.Oem = data[21];
            result.Ubea = data[22];
            result.Status = data[23];
            result.EstaMan = new byte[2];
            Array.Copy(data, 24, result.EstaMan, 0, 2);
            result.ShortName = new byte[18];
            Array.Copy(data, 26, result.ShortName, 0, 18);
            result.LongName = new byte[64];
            Array.Copy(data, 44, result.LongName, 0, 64);
            result.NodeReport = new byte[64];
            Array.Copy(data, 108, result.NodeReport, 0, 64);
            result.NumbportsH = data[172];
            result.Numbports = data[173];
            result.PortTypes = new byte[4];
            Array.Copy(data, 174, result.PortTypes, 0, 4);
            result.GoodInput = new byte[4];
            Array.Copy(data, 178, result.GoodInput, 0, 4);
            result.GoodOutput = new byte[4];
            Array.Copy(data, 182, result.GoodOutput, 0, 4);
            result.SwIn = new byte[4];
            Array.Copy(data, 186, result.SwIn, 0, 4);
            result.SwOut = new byte[4];
            Array.Copy(data, 190, result.SwOut, 0, 4);
            result.SwVideo = data[194];
            result.SwMacro = data[195];
            result.SwRemote = data[196];
            result.Sp1 = data[197];
            result.Sp2 = data[198];
            result.Sp3 = data[199];
            result.Style = data[200];
            result.Mac = new byte[6];
            Array.Copy(data, 201, result.Mac, 0, 6);
            result.BindIp = new byte[4];
            Array.Copy(data, 207, result.BindIp, 0, 4);
            result.BindIndex = data[211];
            result.Status2 = data[212];
            result.GoodOutputB = data[213];
            result.Status3 = data[214];
            result.Filler = new byte[24];
            // Filler is taken from the last 24 bytes of the array rather than from a fixed offset.
            // A 239-byte reply yields bytes 215 to 238, and a longer reply yields its tail.
            Array.Copy(data, data.Length - 24, result.Filler, 0, 24);
            return result;
        }

        /// <summary>
        /// Needs at least 47 bytes: the 24-byte Art-Net header plus the 23 RDM header bytes.
        /// Everything from offset 24 on, checksum included, is kept raw in RdmPacket and also
        /// decoded into rdm_packetVal.
        /// </summary>
        public ArtRDM ParseArtRdm(byte[] data)
        {
            ArtRDM artRdm = new ArtRDM
            {
                Id = new byte[8]
            };
            Array.Copy(data, 0, artRdm.Id, 0, 8);
            artRdm.OpCode = BitConverter.ToUInt16(data, 8);
            artRdm.ProtVerHi = data[10];
            artRdm.ProtVerLo = data[11];
            artRdm.RdmVer = data[12];
            artRdm.Filler2 = data[13];
            artRdm.Spare1 = data[14];
            artRdm.Spare2 = data[15];
            artRdm.Spare3 = data[16];
            artRdm.Spare4 = data[17];
            artRdm.Spare5 = data[18];
            artRdm.Spare6 = data[19];
            artRdm.Spare7 = data[20];
            artRdm.Net = data[21];
            artRdm.Command = data[22];
            artRdm.Address = data[23];
            // RdmPacket offsets are the wire offsets minus 24, so RdmPacket[0] is byte 24 of data.
            artRdm.RdmPacket = new byte[data.Length - 24];
            Array.Copy(data, 24, artRdm.RdmPacket, 0, data.Length - 24);
            artRdm.rdm_packetVal.sub_start_code = artRdm.RdmPacket[0];
            artRdm.rdm_packetVal.message_length = artRdm.RdmPacket[1];
            artRdm.rdm_packetVal.dest_uid = new byte[6];
            artRdm.rdm_packetVal.src_uid = new byte[6];
            artRdm.rdm_packetVal.dest_uid[0] = artRdm.RdmPacket[2];
            artRdm.rdm_packetVal.dest_uid[1] = artRdm.RdmPacket[3];
            artRdm.rdm_packetVal.dest_uid[2] = artRdm.RdmPacket[4];
            artRdm.rdm_packetVal.dest_uid[3] = artRdm.RdmPacket[5];
            artRdm.rdm_packetVal.dest_uid[4] = artRdm.RdmPacket[6];
            artRdm.rdm_packetVal.dest_uid[5] = artRdm.RdmPacket[7];
            artRdm.rdm_packetVal.src_uid[0] = artRdm.RdmPacket[8];
            artRdm.rdm_packetVal.src_uid[1] = artRdm.RdmPacket[9];
            artRdm.rdm_packetVal.src_uid[2] = artRdm.RdmPacket[10];
            artRdm.rdm_packetVal.src_uid[3] = artRdm.RdmPacket[11];
            artRdm.rdm_packetVal.src_uid[4] = artRdm.RdmPacket[12];
            artRdm.rdm_packetVal.src_uid[5] = artRdm.RdmPacket[13];
            artRdm.rdm_packetVal.tn = artRdm.RdmPacket[14];
            artRdm.rdm_packetVal.port_id = artRdm.RdmPacket[15];
            artRdm.rdm_packetVal.msg_cnt = artRdm.RdmPacket[16];
            artRdm.rdm_packetVal.sub_device = new byte[2];
            artRdm.rdm_packetVal.sub_device[0] = artRdm.RdmPacket[17];
            artRdm.rdm_packetVal.sub_device[1] = artRdm.RdmPacket[18];
            artRdm.rdm_packetVal.command_class = artRdm.RdmPacket[19];
            artRdm.rdm_packetVal.PID_H = artRdm.RdmPacket[20];
            artRdm.rdm_packetVal.PID_L = artRdm.RdmPacket[21];
            artRdm.rdm_packetVal.param_data_len = artRdm.RdmPacket[22];
            // parameter_data is only allocated when the length byte is non-zero. Otherwise
            // rdm_packetVal keeps whatever parameter_data it already had.
            if (artRdm.rdm_packetVal.param_data_len > 0)
            {
                artRdm.rdm_packetVal.parameter_data = new byte[artRdm.rdm_packetVal.param_data_len];
                // The copy is capped by the bytes present after the RDM header. Example:
                // param_data_len 10 with a 27-byte RdmPacket gives num 4, so 4 bytes are copied
                // and the other 6 stay zero.
                int num = Math.Max(0, artRdm.RdmPacket.Length - 23);
                if (num > 0)
                {
                    Array.Copy(artRdm.RdmPacket, 23, artRdm.rdm_packetVal.parameter_data, 0, Math.Min(num, artRdm.rdm_packetVal.param_data_len));
                }
            }

            return artRdm;
        }
    }
}
