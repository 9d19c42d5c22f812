/*
 * Defines the data model for Art-Net nodes and the RDM devices behind them, and builds outgoing
 * RDM request packets. rdm_parameter fills an rdm_packet_s for one target UID and PID, then
 * computes the message length and the 16-bit additive checksum in place. The packet's arrays must
 * be allocated before either calculation runs. ArtnetReply records a polled node and carries a
 * List of uid values, and each uid carries lists of the replies received for it, which
 * GridPresenter reads. These structs hold List and array references, so copying one copies only
 * the references, and the copies share those collections.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Runtime.InteropServices;
using System.IO.Ports;

namespace WindowsFormsApp1
{
    public class rdmnode
    {
        /// <summary>
        /// Compares only the six address bytes; the response lists inside the two values play no
        /// part.
        /// </summary>
        public static bool UidEquals(uid uid1, uid uid2)
        {
            return uid1.Uid1 == uid2.Uid1 &&
                   uid1.Uid2 == uid2.Uid2 &&
                   uid1.Uid3 == uid2.Uid3 &&
                   uid1.Uid4 == uid2.Uid4 &&
                   uid1.Uid5 == uid2.Uid5 &&
                   uid1.Uid6 == uid2.Uid6;
        }

        /// <summary>
        /// srcUid must have at least six bytes, or indexing throws IndexOutOfRangeException; any
        /// later bytes are ignored.
        /// </summary>
        public static bool UidMatchesSrcUid(uid uid, byte[] srcUid)
        {
            return uid.Uid1 == srcUid[0] && uid.Uid2 == srcUid[1] && uid.Uid3 == srcUid[2] &&
                   uid.Uid4 == srcUid[3] && uid.Uid5 == srcUid[4] && uid.Uid6 == srcUid[5];
        }

        /// <summary>
        /// Fields are in RDM wire order. dest_uid, src_uid and sub_device must be non-null before
        /// HesaplaVeKaydet or HesaplaVeKaydetChecksum runs, while parameter_data may be null.
        /// </summary>
        public struct rdm_packet_s
        {
            public byte start_code;
            /* Start code, 0xCC for a RDM packet */
            public byte sub_start_code; /* Sub 	Code */
            public byte message_length;
            /* Total Packet length minus 2 for the packet checksum */
            public byte[] dest_uid; /* Destination UID */
            public byte[] src_uid; /* Source UID */
            public byte tn;
            public byte port_id;   
            public byte msg_cnt;
            public byte[] sub_device; /* Root is 0 */
            public byte command_class;
            public byte PID_H;
            public byte PID_L; /* PID for the command class of the packet */
            public byte param_data_len;
            public byte[] parameter_data;
            public byte checksum_L;
            public byte checksum_H;
            public void HesaplaVeKaydet()
            {
                
                // Stores the length of everything up to the checksum. The (byte) cast keeps only
                // the low eight bits, so 24 + 232 bytes of parameter data = 256 would wrap to 0.
                message_length = (byte)ToplamUzunluk();
                
            }

            private int ToplamUzunluk()
            {
                // The fixed part is 24 bytes for six-byte UIDs: start code, sub-start code and
                // length (3), two UIDs (12), transaction number, port, message count, command
                // class and the two PID bytes (6), the 2-byte sub-device, and the data-length byte
                // (1).
                int toplamByte = 1 + 1 + 1    
                               + dest_uid.Length 
                               + src_uid.Length 
                               + 1 + 1 + 1 + 1 + 1 + 1
                               + sub_device.Length 
                               + 1;     
                // Counts parameter_data itself, not param_data_len, so the length is right even
                // though rdm_parameter sets param_data_len afterwards.
                if (parameter_data != null)
                {
                    toplamByte += parameter_data.Length;
                }
                return toplamByte;
            }

            public void HesaplaVeKaydetChecksum()
            {
                
                // message_length and param_data_len are part of the sum, so both must be set
                // before this runs.
                uint checksumDegeri = HesaplaChecksum();

                // Example: a sum of 0x0A3F gives checksum_L 0x3F and checksum_H 0x0A.
                checksum_L = (byte)(checksumDegeri & 0xFF);       
                checksum_H = (byte)((checksumDegeri >> 8) & 0xFF); 
            }

            private uint HesaplaChecksum()
            {
                uint checksum = 0;

                checksum += start_code;
                checksum += sub_start_code;
                checksum += message_length;

                for (int i = 0; i < dest_uid.Length; i++)
                {
                    checksum += dest_uid[i];
                }
                for (int i = 0; i < src_uid.Length; i++)
                {
                    checksum += src_uid[i];
                }
                checksum += tn;
                checksum += port_id;
                checksum += msg_cnt;

                for (int i = 0; i < sub_device.Length; i++)
                {
                    checksum += sub_device[i];
                }
                checksum += command_class;
                checksum += PID_H;
                checksum += PID_L;
                checksum += param_data_len;

                if (parameter_data != null)
                {
                    for (int i = 0; i < parameter_data.Length; i++)
                    {
                        checksum += parameter_data[i];
                    }
                }
                // Keeps the low 16 bits of the sum, the range the two checksum bytes can hold.
                checksum = checksum % 65536;
                return checksum;
            }
        }

        /// <summary>
        /// Builds a request to uidItem through the RDM port of node item. commandclass defaults to
        /// 0x20, the RDM GET command class. parameters is stored by reference, not copied, so
        /// changing the caller's array afterwards changes the packet's data but not its stored
        /// length or checksum.
        /// </summary>
        public static rdm_packet_s rdm_parameter(rdm_properties pid, ArtnetReply item, uid uidItem, byte[] parameters = null,byte commandclass = 0x20)
        {
            rdm_packet_s rdmPacket = new rdm_packet_s();
            rdmPacket.start_code = 0xCC;
            rdmPacket.sub_start_code = 0x01;

            rdmPacket.dest_uid = new byte[6];
            rdmPacket.src_uid = new byte[6];

            rdmPacket.dest_uid[0] = uidItem.Uid1;
            rdmPacket.dest_uid[1] = uidItem.Uid2;
            rdmPacket.dest_uid[2] = uidItem.Uid3;
            rdmPacket.dest_uid[3] = uidItem.Uid4;
            rdmPacket.dest_uid[4] = uidItem.Uid5;
            rdmPacket.dest_uid[5] = uidItem.Uid6;

            // The fixed controller UID used as the source of every request built here.
            rdmPacket.src_uid[0] = 0x09;
            rdmPacket.src_uid[1] = 0x34;
            rdmPacket.src_uid[2] = 0x00;
            rdmPacket.src_uid[3] = 0x00;
            rdmPacket.src_uid[4] = 0x00;
            rdmPacket.src_uid[5] = 0x00;

            rdmPacket.tn = 0x00;
            rdmPacket.port_id = item.RdmPort;
            rdmPacket.msg_cnt = 0x00;

            rdmPacket.sub_device = new byte[2];
            rdmPacket.sub_device[0] = 0x00;
            rdmPacket.sub_device[1] = 0x00;

            rdmPacket.command_class = commandclass;

            // Splits the 16-bit PID big-endian: CHANNEL_COUNT 0x8003 gives PID_H 0x80 and PID_L
            // 0x03.
            UInt16 pid16 = (ushort)pid;
            rdmPacket.PID_H = (byte)((pid16 & 0xFF00) >> 8);
            rdmPacket.PID_L = (byte)(pid16 & 0xFF);


            rdmPacket.parameter_data = parameters;


            // Zeroed here, then overwritten by HesaplaVeKaydet from the actual array lengths; with
            // no parameters the result is 24.
            rdmPacket.message_length = 0x00;

            rdmPacket.HesaplaVeKaydet();




            if (rdmPacket.parameter_data != null)
            {
                rdmPacket.param_data_len = (byte)rdmPacket.parameter_data.Length;
            }
            else 
            {
                // parameter data yoksa length = 0
                rdmPacket.param_data_len = 0;
            }

            // Must come last, because the checksum covers message_length and param_data_len, both
            // set above.
            rdmPacket.HesaplaVeKaydetChecksum();


            return rdmPacket;
        }

        /// <summary>
        /// PID values; rdm_parameter casts each one to ushort and sends it as the two PID bytes.
        /// </summary>
        public enum rdm_properties
        {
            //Section 7 = PIDs – Network Management
            DISC_UNIQUE_BRANCH = 0x0001,
            DISC_MUTE = 0x0002,
            DISC_UN_MUTE = 0x0003,
            //Section 8 = PIDs – Proxy
            PROXIED_DEVICES = 0x0010,
            PROXIED_DEVICE_COUNT = 0x0011,
            //Section 9= PIDs	– Network Human User Interface Settings 
            COMMS_STATUS = 0x0015,
            //Section 10 =PIDs – Status Collection 
            QUEUED_MESSAGE = 0x0020,
            STATUS_MESSAGES = 0x0030,
            STATUS_ID_DESCRIPTION = 0x0031,
            CLEAR_STATUS_ID = 0x0032,
            SUB_DEVICE_STATUS_REPORT_THRESHOLD = 0x0033,
            //Section 11 =PIDs – Parameter Discovery 
            SUPPORTED_PARAMETERS = 0x0050,
            PARAMETER_DESCRIPTION = 0x0051,
            //Section 12 =PIDs – RDM Information 
            DEVICE_INFO = 0x0060,
            PRODUCT_DETAIL_ID_LIST = 0x0070,
            DEVICE_MODEL_DESCRIPTION = 0x0080,
            MANUFACTURER_LABEL = 0x0081,
            DEVICE_LABEL = 0x0082,
            FACTORY_DEFAULTS = 0x0090,
            //Section 13 =PIDs – Device Configuration 
            LANGUAGE_CAPABILITIES = 0x00A0,
            LANGUAGE = 0x00B0,
            SOFTWARE_VERSION_LABEL = 0x00C0,
            BOOT_SOFTWARE_VERSION_ID = 0x00C1,
            BOOT_SOFTWARE_VERSION_LABEL = 0x00C2,
            DMX_PERSONALITY = 0x00E0,
            DMX_PERSONALITY_DESCRIPTION = 0x00E1,
            DMX_START_ADDRESS = 0x00F0,
            //Section 14 =PIDs – Dimmer Settings 
            SLOT_INFO = 0x0120,
            SLOT_DESCRIPTION = 0x0121,
            DEFAULT_SLOT_VALUE = 0x0122,
            //Section 15 =PIDs – Sensors Configuration 
            SENSOR_DEFINITION = 0x0200,
            SENSOR_VALUE = 0x0201,
            RECORD_SENSORS = 0x0202,
            //Section 16  =PIDs – Power  / Lamp Settings 
            DEVICE_HOURS = 0x0400,
            LAMP_HOURS = 0x0401,
            LAMP_STRIKES = 0x0402,
            LAMP_STATE = 0x0403,
            LAMP_ON_MODE = 0x0404,
            DEVICE_POWER_CYCLES = 0x0405,
            //Section 17 =PIDs – Display Settings 
            DISPLAY_INVERT = 0x0500,
            DISPLAY_LEVEL = 0x0501,
            //Section 18 =PIDs – Configuration 
            PAN_INVERT = 0x0600,
            TILT_INVERT = 0x0601,
            PAN_TILT_SWAP = 0x0602,
            REAL_TIME_CLOCK = 0x0603,
            //Section 19 =PIDs – Control 
            IDENTIFY_DEVICE = 0x1000,
            RESET_DEVICE = 0x1001,
            //Section 20 =PIDs – Presets 
            POWER_STATE = 0x1010,
            PERFORM_SELFTEST = 0x1020,
            SELF_TEST_DESCRIPTION = 0x1021,
            CAPTURE_PRESET = 0x1030,
            PRESET_PLAYBACK = 0x1031,
            //Section 21  =PIDs – Manufacturer Specific 
            OUTPUT_THRESHOLD = 0x8001,
            CH5_PWM = 0x8002,
            CHANNEL_COUNT = 0x8003,
            GAMMA_CORRECTION = 0x8004,
            PWM_FREQUENCY = 0x8005
        };
        public struct comms_status
        {
            public byte[] Short_Message; //-comms_status_Short_Message;
            public byte[] Length_Mismatch; //-comms_status_Length_Mismatch;
            public byte[] Checksum_Fail; //-comms_status_Checksum_Fail;
        }

        public struct queued_message
        {
            public byte[] status_type_requested; //-queued_message_status_type_requested;	/* Maps to rdmnet_message_status_type */
            public byte[] status_error; //-queued_message_status_error;
            public byte[] dmx_start_address; //-queued_message_dmx_start_address;
            public byte[] device_hours; //-queued_message_device_hours;
        }
        public struct gamma_correction
        {
            public byte gamma;
        }
        public struct pwm_frequency
        {
            public ushort raw;
        }
        public struct proxied_devices
        {
            public byte[] Packed_field_UID; //-response_process_rdm_proxied_devices_Packed_field_UID
        }
        public struct proxied_devices_count
        {
            public byte[] device_count; //-proxied_devices_count_device_count;   /* linear - 2 bytes */
            public byte[] list_change; //-proxied_devices_count_list_change;   /* Anything but 0 = change */

        }
        public struct ch5_pwm
        {
            public byte pwm;
        }
        public struct channel_count
        {
            public byte count;
        }
        public struct identifystatus
        {
            public byte identify;
        }
        public struct manufacturer_label
        {
            public byte[] label;

        }
        public struct device_label
        {
            public byte[] label;
        }

        public struct dmxstartaddress
        {
            public byte[] address;
        }

        public struct supportedparameter
        {
            public byte[] parametersname; //-manufacturer_parameters_name
            public byte[] parameters;    //-manufacturer_parameters
        }
        public struct soft_ver_label
        {
            public byte[] textbyte; //-soft_ver_label[40]
        }
        public struct outputthreshold
        {
            public byte port;
            public byte min;
            public byte max;
        }
        public struct sensor_definition
        {
            public byte sensor_number;			  /* various sensors for PSU, temp, age, humidity ... */
            public byte sensor_type; 			  /* manufacturer or standard type for PSU, temp, age, humidity ... */
            public byte unit; 					  /* watts, C, percent ... */
            public byte prefix; 				  /* deci, centi, unit, kilo, mega ...*/
            public byte[] range_min; //-sensor_definition_range_min[4];
            public byte[] range_max; //-sensor_definition_range_max[4];
            public byte[] normal_min; //-sensor_definition_normal_min[4];
            public byte[] normal_max; //-sensor_definition_normal_max[4];
            public byte recorded; 				  /* is recording sensor data supported */
            public byte[] description; //-sensor_definition_description[32];
            public byte[] raw; //-sensor_definition_description[52];

        }
		
        public struct sensor_value
        {
            public byte sensor_number; 			/* Sensor number */
            public byte[] present_value; //-sensor_values_present_value[2];		/* Last value reading */
            public byte[] lowest_value; //-sensor_values_lowest_value[2];		/* Lowest value reading since power on or sensor reset*/
            public byte[] highest_value; //-sensor_values_highest_value[2];	/* Highest value reading since power on or sensor reset */
            public byte[] recorded_value; //-sensor_values_recorded_value[2];	/* Recorded sensor reading, may be all zeros if not supported */
            
            public byte[] raw; //-sensor_values_present_value[9];		
        }

        
        /// <summary>
        /// Most fields mirror ArtPollReply, and UidList and RdmPort are what rdm_parameter and
        /// RenderUidList use to address and list devices. The byte arrays must be allocated at the
        /// lengths RenderUidList indexes: Ip needs four entries and SwOut at least one.
        /// </summary>
        public struct ArtnetReply
        {
            
            public byte[] Id; //-ArtPollReply__Id
            public UInt16 OpCode;//-ArtPollReply__OpCode
            public byte[] Ip; //-ArtPollReply__IpAddress
            public UInt16 Port; //-ArtPollReply__Port
            public byte VerH; //-ArtPollReply__VersInfoH
            public byte Ver; //-ArtPollReply__VersInfo
            public byte SubH; //-ArtPollReply__SubSwitchH	0-255
            public byte Sub; //-ArtPollReply__SubSwitch	0-255
            public byte OemH; //-ArtPollReply__OemH
            public byte Oem; //-ArtPollReply__Oem
            public byte Ubea; //-ArtPollReply__Ubea
            public byte Status; //-ArtPollReply__Status
            public byte[] EstaMan; //-ArtPollReply__EstaMan[2]
            public byte[] ShortName; //-ArtPollReply__ShortName[18]
            public byte[] LongName; //-ArtPollReply__LongName[64]
            public byte[] NodeReport; //-ArtPollReply__NodeReport[64]
            public byte NumbportsH; //-ArtPollReply__NumbportsH
            public byte Numbports; //-ArtPollReply__Numbports1=0x04
            public byte[] PortTypes; //-ArtPollReply__PortTypes[4]
            public byte[] GoodInput; //-ArtPollReply__GoodInput[4]
            public byte[] GoodOutput; //-ArtPollReply__GoodOutput[4]
            public byte[] SwIn;	//-ArtPollReply__SwIn[4]
            public byte[] SwOut; //-ArtPollReply__SwOut[4]
            public byte SwVideo; //-ArtPollReply__SwVideo
            public byte SwMacro; //-ArtPollReply__SwMacro
            public byte SwRemote; //-ArtPollReply__SwRemote
            public byte Sp1; //-ArtPollReply__Spare1
            public byte Sp2; //-ArtPollReply__Spare2
            public byte Sp3; //-ArtPollReply__Spare3
            public byte Style; //-ArtPollReply__Style
            public byte[] Mac; //-ArtPollReply__Mac[6]
            public byte[] BindIp; //-ArtPollReply__BindIp[4]
            public byte BindIndex; //-ArtPollReply__BindIndex
            public byte Status2; //-ArtPollReply__Status2
            public byte GoodOutputB; //-ArtPollReply__GoodOutputB
            public byte Status3; //-ArtPollReply__Status3
            
            
            public byte[] Filler; //-ArtPollReply__Filler[26]
            
            /// <summary>
            /// Holds uid structs by value. Changing a uid's byte fields means replacing the list
            /// element, while appending to its lists affects the stored element because the list
            /// references are shared.
            /// </summary>
            public List<uid> UidList; //-ArtPollReply__UidList[1704]
            public byte RdmPort;
            
        }
		
        /// <summary>
        /// Same fields as rdmmaster.ArtRDM, plus an rdm_packet_s field, rdm_packetVal, beside the
        /// raw RdmPacket bytes.
        /// </summary>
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
            public rdm_packet_s rdm_packetVal;
                                  
        }

        /// <summary>
        /// ToD holds the UID entries of this packet as uid values.
        /// </summary>
        public struct ArtTodData
        {

            public byte[] Id;
            public UInt16 OpCode;
            public byte ProtVerHi;
            public byte ProtVerLo;
            public byte RdmVer;
            public byte Port;
            public byte Spare1;
            public byte Spare2;
            public byte Spare3;
            public byte Spare4;
            public byte Spare5;
            public byte Spare6;
            public byte BindIndex;
            public byte Net;
            public byte CommandResponse;
            public byte Address;
            public byte UidTotalHi;
            public byte UidTotalLo;
            public byte BlockCount;
            public byte UidCount;
            public List<uid> ToD; //-tod_data_uid_list[ArtTodData__UidCount][6]
        }

        /// <summary>
        /// Six address bytes followed by one list per kind of RDM response. Any list may be null,
        /// so readers such as RenderUidList check for null and emptiness, then use element 0.
        /// </summary>
        public struct uid
        {
           
            public byte Uid1;
            public byte Uid2;
            public byte Uid3;
            public byte Uid4;
            public byte Uid5;
            public byte Uid6;
            /// <summary>
            /// status[0] decides the row state in the UID grid: false paints the row red and marks
            /// it "!".
            /// </summary>
            public List<DateTime> time;
            public List<bool> status;
            public List<device_info> Device_Info;
            public List<soft_ver_label> Soft_ver_label;
            public List<identifystatus> Identifystatus;
            public List<supportedparameter> Supportedparameters;
            public List<comms_status> Commsstatus;
            public List<manufacturer_label> manufacturer_Labels;
            public List<device_label> device_Labels;
            public List<dmxstartaddress> dmxstartaddresses;
            public List<outputthreshold> outputthresholds;
            public List<sensor_definition> Sensor_Definitions;
            public List<sensor_value> Sensor_Values;
            public List<ch5_pwm> ch5_Pwms;
            public List<channel_count> channelCounts;
            public List<gamma_correction> gammaCorrections;
            public List<pwm_frequency> pwmFrequencies;
        }
        /// <summary>
        /// DEVICE_INFO fields kept as separate high and low bytes; GridPresenter reads only the
        /// start address and footprint pairs.
        /// </summary>
        public struct device_info
        {
            public byte RDM_Protocol_VersionH;//-device_info_RDM_Protocol_VersionH
            public byte RDM_Protocol_VersionL;//-device_info_RDM_Protocol_VersionL
            public byte Device_Model_IDH;//-device_info_Device_Model_IDH
            public byte Device_Model_IDL;//-device_info_Device_Model_IDL
            public byte Product_CategoryH;//-device_info_Product_CategoryH
            public byte Product_CategoryL;//-device_info_Product_CategoryL
            public byte[] Software_Version_ID;//-device_info_Software_Version_ID*[4]
            public byte DMX512_FootprintH;//-device_info_DMX512_FootprintH
            public byte DMX512_FootprintL;//-device_info_DMX512_FootprintL
            public byte DMX512_PersonalityH;//-device_info_DMX512_PersonalityH
            public byte DMX512_PersonalityL;//-device_info_DMX512_PersonalityL
            /// <summary>
            /// The start address is split across two bytes, and RenderUidList combines H &lt;&lt; 8
            /// with L, so 0x01 and 0xFF give 511.
            /// </summary>
            public byte DMX512_Start_AddressH;//-device_info_DMX512_Start_Address
            public byte DMX512_Start_AddressL;//-device_info_DMX512_Start_Address
            public byte Sub_Device_CountH;//-device_info_Sub_Device_Count
            public byte Sub_Device_CountL;//-device_info_Sub_Device_Count
            public byte Sensor_CountH;//-device_info_Sensor_Count
            public byte Sensor_CountL;//-device_info_Sensor_Count
            public byte Sensor_Count;//-device_info_Sensor_Count
        }
    }
}
