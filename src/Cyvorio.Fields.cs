/*
 * Sets up the main form's shared state and wraps its Art-Net traffic and grid updates in small
 * helpers. The constructor creates the parser, snapshot, grid-presenter and manufacturer services,
 * loads the manufacturer table from the startup folder, then binds one UDP socket on port 6454 and
 * starts an asynchronous receive into recv. Outgoing packets come from ArtNetMessageBuilder and
 * leave through that same socket. Grid helpers forward to GridPresenter and pass it the static
 * rdmmasterlist of discovered nodes. The two helpers that check InvokeRequired move onto the UI
 * thread first, so callers on the receive thread can use them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using static WindowsFormsApp1.rdmnode;
using System.Runtime;

using Newtonsoft.Json;
using WindowsFormsApp1.Presenters;
using WindowsFormsApp1.Models;
using WindowsFormsApp1.Services;

namespace WindowsFormsApp1
{
    public partial class Cyvorio : Form
    {

        // ESTA Manufacturer support
        private static Dictionary<string, string> estaManufacturers = new Dictionary<string, string>();
        
        
        // esta_manufacturers.json file structure
        public class EstaManufacturer
        {
            public string EstaCode { get; set; }
            public string Name { get; set; }
        }

        public class EstaManufacturers
        {
            public List<EstaManufacturer> Manufacturers { get; set; }
        }

        public static int system_sleep_time = 40;
        /// <summary>
        /// Static, so every Cyvorio instance sees the same list. ArtnetReply is a struct, so
        /// reading an entry yields a copy: to change a node, modify the copy and assign it back by
        /// index. The UidList reference inside is shared, though, so adding UIDs to a copy's list
        /// changes the stored entry too.
        /// </summary>
        public static List<ArtnetReply> rdmmasterlist = new List<ArtnetReply>();
        /// <summary>
        /// Range(10, 19) yields 10 through 28, and dividing by ten gives the 19 strings "1.0" to
        /// "2.8" in steps of 0.1. The invariant culture keeps the decimal separator a dot on any
        /// system locale.
        /// </summary>
        private static readonly string[] GammaDisplayOptions = Enumerable.Range(10, 19).Select(v => (v / 10.0).ToString("0.0", System.Globalization.CultureInfo.InvariantCulture)).ToArray();

        /// <summary>
        /// Holds the same ARGB value as GridPresenter.RedColor, which is the colour GridPresenter
        /// paints on failed UID rows and compares against.
        /// </summary>
        public static Color redColor = System.Drawing.Color.FromArgb(unchecked((int)0xFFFFCCCC));
        public static int count = 230;

        // Parametre tablosunun 3. sütununa yazılan ve orada aranan üretici PID işaretleri.
        private const string MarkerOutputThreshold = "[0x8001] Get:OutputThreshold";
        /// <summary>
        /// The bracketed hex in each marker equals the matching manufacturer-specific value in
        /// rdm_properties, for example CH5_PWM = 0x8002.
        /// </summary>
        private const string MarkerCh5Pwm = "[0x8002] Get:Ch5Pwm";
        private const string MarkerChannelCount = "[0x8003] Get:ChannelCount";
        private const string MarkerGammaCorrection = "[0x8004] Get:GammaCorrection";
        private const string MarkerPwmFrequency = "[0x8005] Get:PwmFrequency";

        private UdpClient udpClient;
        private IPEndPoint RemoteIpEndPoint;
        private byte[] received;
        private byte[] byteDizi;
        private byte[] startaddress;
        private byte[] devicelabel;
        private byte[] additionalData;
        private byte[] artpollMessage;
        private ArtnetReply artnetReply;
        private ArtnetReply currentArtnetReply;
        private ArtRDM artRDM;
        private ArtTodData artTodData;
        private rdm_packet_s rdm_Packet;
        private device_info device_info_value;
        private device_info device_Info;
        private soft_ver_label soft_Ver_Label;
        private identifystatus Identifystatus;
        private supportedparameter SupportedParameter;
        private comms_status comms_Status;
        private manufacturer_label manufacturer_Label;
        private device_label device_Label;
        private dmxstartaddress dmxstartaddress;
        private outputthreshold output_Threshold;
        private ch5_pwm ch5_Pwm;
        private channel_count channel_Count;
        private gamma_correction gamma_Correction;
        private pwm_frequency pwm_Frequency;
        private string existingUid;
        private string rdmuid;
        private string concatenatedUid;
        private string Ip;
        private string currentSelectedUid;
        private IPAddress ipAddress;
        private uint birlesikDeger;
        private int packet_len;
        private int uidproportiesID;
        private int rightClickedSensorRowIndex = -1;
        private int rightClickedParamsRowIndex = -1;
        private List<byte> byteList;
        private TimeSpan time_fark;
        private CYVORIOEXPLORER.Patch patch;
        private CYVORIOEXPLORER.About about;
        private ArtNetParser _artNetParser;
        private SnapshotService _snapshotService;
        private GridPresenter _gridPresenter;
        private EstaManufacturerService _estaManufacturerService;

        public Cyvorio()
        {
            InitializeComponent();
            _artNetParser = new ArtNetParser();
            _snapshotService = new SnapshotService();
            // Needs the three grids, so it must follow InitializeComponent, which creates the
            // designer's controls.
            _gridPresenter = new GridPresenter(dataGridView1, dataGridView2, dataGridView3);
            _estaManufacturerService = new EstaManufacturerService();
            // Runs before the socket opens, so the table is filled before receiving starts. A
            // missing file leaves every lookup answering "Unknown Manufacturer".
            _estaManufacturerService.LoadFromJson(Application.StartupPath);

            // Tek alıcı soket: adres paylaşımı Bind'dan önce açılır, böylece aynı makinedeki
            // başka bir Art-Net programı da 6454'e bağlanabilir.
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            socket.ExclusiveAddressUse = false;
            socket.Bind(new IPEndPoint(IPAddress.Any, 6454));
            // The UdpClient wraps the socket that is already bound instead of binding its own, and
            // broadcast is enabled so sends to a broadcast address are allowed.
            udpClient = new UdpClient { Client = socket, EnableBroadcast = true };
            RemoteIpEndPoint = new IPEndPoint(IPAddress.Any, 0);
            // Receiving starts before the constructor returns, so recv can run on a pool thread
            // before the form is even shown.
            udpClient.BeginReceive(recv, null);
        }

        private byte[] CreateArtpollMessage()
        {
            return ArtNetMessageBuilder.BuildArtPoll();
        }

        private byte[] CreateArtTodRequest(byte[] additionalData, byte subH)
        {
            return ArtNetMessageBuilder.BuildArtTodRequest(additionalData, subH);
        }

        private byte[] CreateArtRDM(int newSize, byte net, byte subNet, byte universe, rdm_packet_s rdmPacket)
        {
            return ArtNetMessageBuilder.BuildArtRdm(newSize, net, subNet, universe, rdmPacket);
        }

        private void SendArtNetMessage(byte[] message, string ip)
        {
            // Sends from the socket bound to 6454, so the datagram's source port is 6454.
            // IPAddress.Parse throws on a malformed address string, and nothing here catches it.
            udpClient.Send(message, message.Length, new IPEndPoint(IPAddress.Parse(ip), 6454));
        }

        private string GetEstaManufacturerName(string uidText)
        {
            return _estaManufacturerService.GetManufacturerNameByUniqueId(uidText);
        }

        private void UpdateRdmMasterGridView()
        {
            _gridPresenter.RenderRdmMasters(rdmmasterlist);
        }

        private void UpdateUidListView()
        {
            _gridPresenter.RenderUidList(rdmmasterlist, GetEstaManufacturerName);
        }

        private void UpdateUidListViewCell(string uid, int cell, string value)
        {
            _gridPresenter.UpdateUidCell(uid, cell, value);
        }

        // recv soket iş parçacığından da çağırır; tablo işi UI iş parçacığında yapılır.
        private void UpdateParameterListViewCell(string uid, string name, string value)
        {
            // Invoke blocks the calling thread until the UI thread has run the re-entrant call,
            // which then takes the direct path.
            if (dataGridView3.InvokeRequired)
            {
                dataGridView3.Invoke((MethodInvoker)delegate { UpdateParameterListViewCell(uid, name, value); });
                return;
            }
            _gridPresenter.UpdateParameterCell(uid, name, value);
        }

        private void UpdateUidListColor(uid u)
        {
            if (dataGridView2.InvokeRequired)
            {
                dataGridView2.Invoke((MethodInvoker)delegate { UpdateUidListColor(u); });
                return;
            }
            // A UID with no recorded status leaves its row colour untouched, and only the first
            // status entry counts.
            if (u.status == null || u.status.Count == 0) return;
            // Builds the same text key as GridPresenter.BuildUid: bytes 12 34 56 78 9A BC give
            // "1234:56789ABC", which is matched against column 9 of the UID grid.
            _gridPresenter.UpdateUidRowColor($"{u.Uid1:X2}{u.Uid2:X2}:{u.Uid3:X2}{u.Uid4:X2}{u.Uid5:X2}{u.Uid6:X2}", u.status[0]);
        }
    }
}
