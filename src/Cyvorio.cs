/*
 * Turns a received byte buffer into an rdmnode.ArtRDM object, builds and broadcasts a poll message
 * from a button, and supplies gamma helpers for a grid. The parser reads a 24-byte header at fixed
 * offsets, then decodes the rest as an RDM packet whose parameter data length comes from the
 * packet itself. The gamma helpers clamp a raw byte into a one-decimal string and create combo
 * cells listing GammaDisplayOptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace WindowsFormsApp1
{
    public partial class Cyvorio : Form
    {
        /// <summary>
        /// Every offset is fixed, so data needs at least 24 header bytes plus 23 packet bytes;
        /// shorter input throws from the indexing or copies outside the try block.
        /// </summary>
        private rdmnode.ArtRDM ConvertToArtRDM(byte[] data)
        {
            rdmnode.ArtRDM rdmMessage = new rdmnode.ArtRDM();
            rdmMessage.Id = new byte[8];
            Array.Copy(data, 0, rdmMessage.Id, 0, 8);
            // BitConverter follows machine byte order, so on a little-endian host bytes 0x00, 0x83
            // at offsets 8 and 9 give 0x8300.
            rdmMessage.OpCode = BitConverter.ToUInt16(data, 8);
            rdmMessage.ProtVerHi = data[10];
            rdmMessage.ProtVerLo = data[11];
            rdmMessage.RdmVer = data[12];
            rdmMessage.Filler2 = data[13];
            rdmMessage.Spare1 = data[14];
            rdmMessage.Spare2 = data[15];
            rdmMessage.Spare3 = data[16];
            rdmMessage.Spare4 = data[17];
            rdmMessage.Spare5 = data[18];
            rdmMessage.Spare6 = data[19];
            rdmMessage.Spare7 = data[20];
            rdmMessage.Net = data[21];
            rdmMessage.Command = data[22];
            rdmMessage.Address = data[23];

            // Everything after the 24-byte header becomes the packet; a 24-byte buffer yields an
            // empty array, and reading RdmPacket[0] then throws.
            rdmMessage.RdmPacket = new byte[data.Length - 24];
            Array.Copy(data, 24, rdmMessage.RdmPacket, 0, data.Length - 24);

            rdmMessage.rdm_packetVal.sub_start_code = rdmMessage.RdmPacket[0];
            rdmMessage.rdm_packetVal.message_length = rdmMessage.RdmPacket[1];
            rdmMessage.rdm_packetVal.dest_uid = new byte[6];
            rdmMessage.rdm_packetVal.src_uid = new byte[6];
            rdmMessage.rdm_packetVal.dest_uid[0] = rdmMessage.RdmPacket[2];
            rdmMessage.rdm_packetVal.dest_uid[1] = rdmMessage.RdmPacket[3];
            rdmMessage.rdm_packetVal.dest_uid[2] = rdmMessage.RdmPacket[4];
            rdmMessage.rdm_packetVal.dest_uid[3] = rdmMessage.RdmPacket[5];
            rdmMessage.rdm_packetVal.dest_uid[4] = rdmMessage.RdmPacket[6];
            rdmMessage.rdm_packetVal.dest_uid[5] = rdmMessage.RdmPacket[7];
            rdmMessage.rdm_packetVal.src_uid[0] = rdmMessage.RdmPacket[8];
            rdmMessage.rdm_packetVal.src_uid[1] = rdmMessage.RdmPacket[9];
            rdmMessage.rdm_packetVal.src_uid[2] = rdmMessage.RdmPacket[10];
            rdmMessage.rdm_packetVal.src_uid[3] = rdmMessage.RdmPacket[11];
            rdmMessage.rdm_packetVal.src_uid[4] = rdmMessage.RdmPacket[12];
            rdmMessage.rdm_packetVal.src_uid[5] = rdmMessage.RdmPacket[13];
            rdmMessage.rdm_packetVal.tn = rdmMessage.RdmPacket[14];
            rdmMessage.rdm_packetVal.port_id = rdmMessage.RdmPacket[15];
            rdmMessage.rdm_packetVal.msg_cnt = rdmMessage.RdmPacket[16];
            rdmMessage.rdm_packetVal.sub_device = new byte[2];
            rdmMessage.rdm_packetVal.sub_device[0] = rdmMessage.RdmPacket[17];
            rdmMessage.rdm_packetVal.sub_device[1] = rdmMessage.RdmPacket[18];
            rdmMessage.rdm_packetVal.command_class = rdmMessage.RdmPacket[19];
            rdmMessage.rdm_packetVal.PID_H = rdmMessage.RdmPacket[20];
            rdmMessage.rdm_packetVal.PID_L = rdmMessage.RdmPacket[21];
            rdmMessage.rdm_packetVal.param_data_len = rdmMessage.RdmPacket[22];

            // With a zero length, parameter_data is not assigned by this method.
            if (rdmMessage.rdm_packetVal.param_data_len > 0)
            {
                rdmMessage.rdm_packetVal.parameter_data = new byte[rdmMessage.rdm_packetVal.param_data_len];
                try
                {
                    // Parameter data starts after the 23 fixed packet bytes, so a full copy needs
                    // 23 + param_data_len bytes.
                    if (rdmMessage.RdmPacket != null && rdmMessage.RdmPacket.Length >= 23 + rdmMessage.rdm_packetVal.param_data_len)
                    {
                        Array.Copy(rdmMessage.RdmPacket, 23,
                            rdmMessage.rdm_packetVal.parameter_data, 0,
                            rdmMessage.rdm_packetVal.param_data_len);
                    }
                    else
                    {
                        // On a short packet only the bytes present are copied and the rest stay
                        // zero, e.g. a length of 10 with a 28-byte packet gives avail 5, so 5
                        // bytes are copied.
                        int avail = rdmMessage.RdmPacket != null
                            ? Math.Max(0, rdmMessage.RdmPacket.Length - 23) : 0;
                        if (avail > 0)
                        {
                            Array.Copy(rdmMessage.RdmPacket, 23,
                                rdmMessage.rdm_packetVal.parameter_data, 0,
                                Math.Min(avail,
                                    rdmMessage.rdm_packetVal.param_data_len));
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine("Array.Copy hatası: " + ex.Message);
                    // Any copy failure leaves an empty parameter array rather than a partly filled
                    // one.
                    rdmMessage.rdm_packetVal.parameter_data = new byte[0];
                }
            }
            return rdmMessage;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            count = 230;
            // The poll message is kept in the artpollMessage field and sent to the broadcast
            // address stored in application settings.
            artpollMessage = CreateArtpollMessage();
            SendArtNetMessage(artpollMessage, Properties.Settings.Default.BroadcastAddress);
        }

        /// <summary>
        /// Clamps the raw value to 10..28 and divides by ten, so 22 shows "2.2", 5 shows "1.0" and
        /// 40 shows "2.8"; the invariant culture keeps a dot as the separator in every locale.
        /// </summary>
        private static string FormatGammaDisplay(byte rawGamma)
        {
            int g = rawGamma;
            if (g < 10) g = 10;
            else if (g > 28) g = 28;
            return (g / 10.0).ToString("0.0",
                System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Each call returns a new cell, so grid rows do not share one cell instance;
        /// DropDownButton keeps the arrow visible even when the cell is not being edited.
        /// </summary>
        private DataGridViewComboBoxCell CreateGammaComboCell()
        {
            var cell = new DataGridViewComboBoxCell
            {
                DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton,
                FlatStyle = FlatStyle.Flat
            };
            cell.Items.AddRange(GammaDisplayOptions);
            return cell;
        }
    }
}
