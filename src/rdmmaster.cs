/*
 * Describes an ArtRdm packet as a sequential struct of header fields followed by RDM bytes, with
 * marshaling attributes fixing Id at 8 bytes and RdmPacket at 600. rdmnode.ArtRDM repeats the same
 * fields and adds an rdm_packet_s field.
 */
using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.IO.Ports;

namespace WindowsFormsApp1
{
    public class rdmmaster
    {
        [StructLayout(LayoutKind.Sequential, Size = 23)]
        public struct ArtRDM
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] Id;

            public UInt16 OpCode;
            public byte ProtVerHi;
            public byte ProtVerLo;
            public byte RdmVer;
            public byte Filler2;
            public byte Spare1;
            public byte Spare2;
            public byte Spare3;
            public byte Spare4;
            public byte Spare5;
            public byte Spare6;
            public byte Spare7;
            public byte Net;
            public byte Command;
            public byte Address;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 600)]
            public byte[] RdmPacket;

            
        }

        
    }
}
