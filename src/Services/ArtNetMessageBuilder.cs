/*
 * Builds outgoing Art-Net packets as byte arrays: a poll, a table-of-devices request and an RDM
 * message wrapper. Each builder writes the same 12-byte header: the "Art-Net" identifier plus a
 * zero byte, a two-byte opcode stored low byte first, then protocol version 14 as high and low
 * bytes. Each then fills the rest at fixed offsets. The RDM builder copies fields from an
 * rdm_packet_s after calling its HesaplaVeKaydet method.
 */
using static WindowsFormsApp1.rdmnode;
using System;

namespace WindowsFormsApp1.Services
{
    public static class ArtNetMessageBuilder
    {
        /// <summary>
        /// Returns a 14-byte poll. The opcode bytes 0x00, 0x20 read low byte first give 0x2000, and
        /// bytes 12 and 13 stay zero from the array allocation.
        /// </summary>
        public static byte[] BuildArtPoll()
        {
            byte[] data = new byte[14];
            data[0] = Convert.ToByte('A');
            data[1] = Convert.ToByte('r');
            data[2] = Convert.ToByte('t');
            data[3] = Convert.ToByte('-');
            data[4] = Convert.ToByte('N');
            data[5] = Convert.ToByte('e');
            data[6] = Convert.ToByte('t');
            data[7] = 0x00;
            data[8] = 0x00;
            data[9] = 0x20; // OpPoll (0x2000)
            data[10] = 0x00;
            data[11] = 14;
            return data;
        }

        /// <summary>
        /// additionalData is placed from offset 24 and must be at most 32 bytes, because the array
        /// is fixed at 56 bytes and Array.Copy throws on overflow. Any tail bytes it does not cover
        /// stay zero.
        /// </summary>
        public static byte[] BuildArtTodRequest(byte[] additionalData, byte subH)
        {
            byte[] data = new byte[24 + 32]; // Base + additional
            data[0] = Convert.ToByte('A');
            data[1] = Convert.ToByte('r');
            data[2] = Convert.ToByte('t');
            data[3] = Convert.ToByte('-');
            data[4] = Convert.ToByte('N');
            data[5] = Convert.ToByte('e');
            data[6] = Convert.ToByte('t');
            data[7] = 0x00;
            data[8] = 0x00;
            data[9] = 0x80; // OpTodRequest (0x8000)
            data[10] = 0x00;
            data[11] = 14;
            data[12] = 0x00; // Filler1
            data[13] = 0x00; // Filler2
            data[14] = 0x00; // Spare1
            data[15] = 0x00; // Spare2
            data[16] = 0x00; // Spare3
            data[17] = 0x00; // Spare4
            data[18] = 0x00; // Spare5
            data[19] = 0x00; // Spare6
            data[20] = 0x00; // Spare7
            data[21] = subH;
            data[22] = 0x00;
            data[23] = 0x01;

            if (additionalData != null && additionalData.Length > 0)
            {
                Array.Copy(additionalData, 0, data, 24, additionalData.Length);
            }

            return data;
        }

        /// <summary>
        /// newSize must leave room for the 24-byte header, the 23 RDM header bytes at offsets 24 to
        /// 46, and the checksum. With 4 bytes of parameter_data the checksum lands at 51 and 52, so
        /// newSize has to be at least 53 or the write throws.
        /// </summary>
        public static byte[] BuildArtRdm(int newSize, byte net, byte subNet, byte universe, rdm_packet_s rdmPacket)
        {
            byte[] data = new byte[newSize];
            data[0] = Convert.ToByte('A');
            data[1] = Convert.ToByte('r');
            data[2] = Convert.ToByte('t');
            data[3] = Convert.ToByte('-');
            data[4] = Convert.ToByte('N');
            data[5] = Convert.ToByte('e');
            data[6] = Convert.ToByte('t');
            data[7] = 0x00;
            data[8] = 0x00;
            data[9] = 0x83; // Opcode byte 1
            data[10] = 0x00;
            data[11] = 14;
            data[12] = 1;  // ver H
            data[13] = 0;  // Filler2
            data[14] = 0;  // Spare1-7
            data[15] = 0;
            data[16] = 0;
            data[17] = 0;
            data[18] = 0;
            data[19] = 0;
            data[20] = 0;
            data[21] = net;
            data[22] = 0;  // Command
            // Example: subNet 2 and universe 5 give 0x25. Bits above the low nibble of either
            // value are masked off, so universe 17 is stored as 1.
            data[23] = (byte)((universe & 0x0F) | ((subNet << 4) & 0xF0)); // Address: Sub-Net üst, Universe alt dörtlü

            // RDM package
            data[24] = rdmPacket.sub_start_code;
            // Called after sub_start_code is copied and before message_length and the checksum
            // bytes are read, so those later reads see whatever this call sets on rdmPacket.
            rdmPacket.HesaplaVeKaydet();

            data[25] = rdmPacket.message_length;
            data[26] = rdmPacket.dest_uid[0];
            data[27] = rdmPacket.dest_uid[1];
            data[28] = rdmPacket.dest_uid[2];
            data[29] = rdmPacket.dest_uid[3];
            data[30] = rdmPacket.dest_uid[4];
            data[31] = rdmPacket.dest_uid[5];
            data[32] = rdmPacket.src_uid[0];
            data[33] = rdmPacket.src_uid[1];
            data[34] = rdmPacket.src_uid[2];
            data[35] = rdmPacket.src_uid[3];
            data[36] = rdmPacket.src_uid[4];
            data[37] = rdmPacket.src_uid[5];
            data[38] = rdmPacket.tn;
            data[39] = rdmPacket.port_id;
            data[40] = rdmPacket.msg_cnt;
            data[41] = rdmPacket.sub_device[0];
            data[42] = rdmPacket.sub_device[1];
            data[43] = rdmPacket.command_class;
            data[44] = rdmPacket.PID_H;
            data[45] = rdmPacket.PID_L;
            data[46] = rdmPacket.param_data_len;

            if (rdmPacket.parameter_data != null)
            {
                Array.Copy(rdmPacket.parameter_data, 0, data, 47, rdmPacket.parameter_data.Length);
                // Checksum Byte'larını ekle
                data[47 + rdmPacket.parameter_data.Length] = rdmPacket.checksum_H;
                data[48 + rdmPacket.parameter_data.Length] = rdmPacket.checksum_L;
            }
            else
            {
                // With no parameter data the checksum goes in the final two bytes of the array
                // whatever newSize is, so a newSize of 49 puts it directly after param_data_len.
                data[data.Length - 2] = rdmPacket.checksum_H;
                data[data.Length - 1] = rdmPacket.checksum_L;
            }

            return data;
        }
    }
}
