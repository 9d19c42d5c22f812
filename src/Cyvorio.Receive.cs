/*
 * Handles each UDP datagram that arrives on the form's Art-Net socket, folds it into the shared
 * rdmmasterlist, and then starts the next asynchronous receive. Packets are told apart by the two
 * opcode bytes at offsets 8 and 9. ArtPollReply adds a node entry. ArtTodData adds or refreshes
 * the RDM UIDs under a matching node and ages out silent ones. ArtRdm responses are routed by
 * their PID_L/PID_H bytes into per-UID lists. Parsing is done by _artNetParser, UID matching by
 * UidMatchesSrcUid and UidEquals, and the results are pushed to dataGridView2,
 * dataGridViewSensors, the parameter list view and the optional patch window.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Runtime;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Diagnostics;
using Newtonsoft.Json;
using File = System.IO.File;
using Reflection = System.Reflection;
using static WindowsFormsApp1.rdmnode;


namespace WindowsFormsApp1
{
    public partial class Cyvorio : Form
    {
        /// <summary>
        /// Completion callback for udpClient.BeginReceive, handling one datagram per call. On the
        /// normal path it ends by starting the next receive, which keeps the listening chain alive.
        /// The fields it writes (received, artnetReply, artRDM, artTodData and the per-branch
        /// scratch objects) are shared instance state. They hold data from the latest packet only
        /// until the next callback overwrites them.
        /// </summary>
        public void recv(IAsyncResult res)
        {
            // Only EndReceive is guarded here. The two catch blocks separate a socket that has
            // been torn down from a single failed receive on a socket that is still open.
            try
            {
                // EndReceive completes the pending receive and returns the datagram bytes. It also
                // fills RemoteIpEndPoint with the sender, and the ToD branch later compares that
                // address against a node's stored IP.
                received = udpClient.EndReceive(res, ref RemoteIpEndPoint);
            }
            catch (ObjectDisposedException)
            {
                // Soket kapatıldı; dinleme burada biter.
                return;
            }
            catch (SocketException)
            {
                // Bağlantı sıfırlama (ICMP) gibi bir alma hatası yalnız bu datagramı atlar.
                udpClient.BeginReceive(recv, null);
                // Returning right after re-arming stops the handler from parsing received. That
                // buffer still holds the previous datagram because the failed EndReceive never
                // assigned it.
                return;
            }

            // The opcode is stored low byte first, so byte 8 = 0x00 and byte 9 = 0x21 select
            // ArtPollReply. The length check comes first so the two index reads stay inside short
            // datagrams.
            if (received.Length >= 10 && received[8] == 0x00 && received[9] == 0x21) // (ArtNet Packet type = ARTNET_POLLREPLY)
            {
                // Paketi ayrıştırıyoruz.
                artnetReply = _artNetParser.ParseArtPollReply(received);

                // listede aynı IP'ye sahip bir ArtnetReply var mı?
                if (!rdmmasterlist.Any(item =>
                    item.Ip.SequenceEqual(artnetReply.Ip) && item.BindIndex == artnetReply.BindIndex))
                {
                    
                    // Nodes are keyed by IP plus BindIndex. A device that reports several bind
                    // indexes therefore becomes several entries, and a repeated reply from a known
                    // pair adds nothing. A new entry starts with an empty UidList and RdmPort 0,
                    // and both are filled in later by ArtTodData from the same sender.
                    artnetReply.UidList = new List<uid>();
                    artnetReply.RdmPort = 0;
                    rdmmasterlist.Add(artnetReply);
                    // The master grid is rebuilt on the UI thread through Invoke. Invoke blocks
                    // this callback until UpdateRdmMasterGridView has finished, so the new entry
                    // is already in rdmmasterlist when the grid reads it.
                    if (dataGridView1.InvokeRequired)
                    {
                        // Ana iş parçacığında çalıştır
                        dataGridView1.Invoke((MethodInvoker)delegate {
                            UpdateRdmMasterGridView();
                        });
                    }
                }
            }

            // Paket en az 20 byte uzunluğunda ve ArtRdm paketi mi kontrol edin.
            else if (received.Length >= 20 && received[8] == 0x00 && received[9] == 0x83) // (ArtNet Packet type = ARTNET_RDM)
            {
                // Paketi ayrıştırıyoruz.

                artRDM = _artNetParser.ParseArtRdm(received);
                // param_data_len is signed, so this guard drops responses whose parsed length is
                // negative. The branches below size arrays directly from that length (new
                // byte[param_data_len]), which would throw for a negative value.
                if (artRDM.rdm_packetVal.param_data_len >= 0) // Parametre uzunluğunun negatif olmadığı
                {
                    // The device-info block is decoded only when at least 19 parameter bytes are
                    // present, because byte 18 is the highest index read below. Shorter responses
                    // with this PID match no other branch and are ignored.
                    if (artRDM.rdm_packetVal.PID_L == 0x60 && artRDM.rdm_packetVal.PID_H == 0x00 &&
                        artRDM.rdm_packetVal.parameter_data != null &&
                        artRDM.rdm_packetVal.parameter_data.Length >= 19) // Device Info
                    {
                        // Every node and every UID under it is scanned without breaking on a
                        // match. A UID listed under more than one node therefore gets the same
                        // update in each entry, and the other PID branches below walk the list the
                        // same way.
                        for (int i = 0; i < rdmmasterlist.Count; i++)
                        {
                            for (int j = 0; j < rdmmasterlist[i].UidList.Count; j++)
                            {
                                // UidMatchesSrcUid decides whether a stored UID is the responder's
                                // source UID. Only matching entries are written, so a response
                                // from an unknown UID changes nothing.
                                if (UidMatchesSrcUid(rdmmasterlist[i].UidList[j], 
                                    artRDM.rdm_packetVal.src_uid))
                                {
                                    // A new device_info is built for each matching UID. Its fields
                                    // are copied from fixed offsets of the parameter data, so the
                                    // layout must line up exactly with the indexes used here.
                                    device_info_value = new device_info();
                                    // Each 16-bit field is kept as separate high and low bytes
                                    // with the high byte first in the data. For example, bytes 0
                                    // and 1 become the protocol version high and low.
                                    device_info_value.RDM_Protocol_VersionH = artRDM.rdm_packetVal.parameter_data[0];
                                    device_info_value.RDM_Protocol_VersionL = artRDM.rdm_packetVal.parameter_data[1];
                                    device_info_value.Device_Model_IDH = artRDM.rdm_packetVal.parameter_data[2];
                                    device_info_value.Device_Model_IDL = artRDM.rdm_packetVal.parameter_data[3];
                                    device_info_value.Product_CategoryH = artRDM.rdm_packetVal.parameter_data[4];
                                    device_info_value.Product_CategoryL = artRDM.rdm_packetVal.parameter_data[5];

                                    // Bytes 6 to 9 are copied into a four-byte array as they
                                    // arrive and are never combined into a single number.
                                    device_info_value.Software_Version_ID = new byte[4];
                                    device_info_value.Software_Version_ID[0] = artRDM.rdm_packetVal.parameter_data[6];
                                    device_info_value.Software_Version_ID[1] = artRDM.rdm_packetVal.parameter_data[7];
                                    device_info_value.Software_Version_ID[2] = artRDM.rdm_packetVal.parameter_data[8];
                                    device_info_value.Software_Version_ID[3] = artRDM.rdm_packetVal.parameter_data[9];

                                    // Bytes 10 and 11 hold the footprint that column 14 later
                                    // shows as high*256+low.
                                    device_info_value.DMX512_FootprintH = artRDM.rdm_packetVal.parameter_data[10];
                                    device_info_value.DMX512_FootprintL = artRDM.rdm_packetVal.parameter_data[11];

                                    device_info_value.DMX512_PersonalityH = artRDM.rdm_packetVal.parameter_data[12];
                                    device_info_value.DMX512_PersonalityL = artRDM.rdm_packetVal.parameter_data[13];

                                    // Bytes 14 and 15 hold the start address that column 13 shows
                                    // after combining. Bytes 16 and 17, the sub-device count, are
                                    // not read into the new value.
                                    device_info_value.DMX512_Start_AddressH = artRDM.rdm_packetVal.parameter_data[14];
                                    device_info_value.DMX512_Start_AddressL = artRDM.rdm_packetVal.parameter_data[15];
                                    //sub_device
                                    device_info_value.Sensor_CountH = 0x00;
                                    // Only byte 18 feeds the sensor count. The high byte is forced
                                    // to zero and Sensor_Count copies the low byte, so the stored
                                    // count ranges from 0 to 255.
                                    device_info_value.Sensor_CountL = artRDM.rdm_packetVal.parameter_data[18];
                                    device_info_value.Sensor_Count = device_info_value.Sensor_CountL;

                                    // The first device info for a UID is stored and shown right
                                    // away. Later responses take the branch below, which touches
                                    // the list and the grid only when at least one compared field
                                    // differs from the stored Device_Info[0].
                                    if (rdmmasterlist[i].UidList[j].Device_Info.Count == 0)
                                    {

                                        // Yeni device_info değerini listeye ata
                                        rdmmasterlist[i].UidList[j].Device_Info.Add(device_info_value);

                                        // Invoke runs the delegate on the UI thread and waits for
                                        // it to finish. The captured loop variables i and j
                                        // therefore still point at the UID being processed while
                                        // the rows are scanned.
                                        dataGridView2.Invoke((MethodInvoker)delegate
                                        {
                                            // Every row is compared with no break, so duplicate
                                            // rows for the same UID are all updated.
                                            foreach (DataGridViewRow row in dataGridView2.Rows)
                                            {
                                                // Column 9 holds the UID text. Interpolating a null
                                                // cell value gives an empty string, which can never
                                                // equal the built UID.
                                                existingUid = $"{row.Cells[9].Value}"; // Mevcut UID'i al
                                                // The UID is rendered as two hex bytes, a colon,
                                                // then four hex bytes. For example, bytes 12 34 00
                                                // 00 00 01 give "1234:00000001". This exact format
                                                // must match the text stored in column 9, or no row
                                                // is found.
                                                rdmuid = $"{rdmmasterlist[i].UidList[j].Uid1.ToString("X2")}" +
                                                         $"{rdmmasterlist[i].UidList[j].Uid2.ToString("X2")}" +
                                                         $":{rdmmasterlist[i].UidList[j].Uid3.ToString("X2")}" +
                                                         $"{rdmmasterlist[i].UidList[j].Uid4.ToString("X2")}" +
                                                         $"{rdmmasterlist[i].UidList[j].Uid5.ToString("X2")}" +
                                                         $"{rdmmasterlist[i].UidList[j].Uid6.ToString("X2")}";// Yeni UID'i al
                                                if (existingUid == rdmuid)
                                                {
                                                    // Column 12 gets a combined 12-bit value. The low
                                                    // nibble of SwOut[0] goes into bits 0-3, the low
                                                    // nibble of Sub into bits 4-7 and the low nibble of
                                                    // SubH into bits 8-11. For SwOut[0]=0x03, Sub=0x02,
                                                    // SubH=0x01 the result is 0x123, shown as 291.
                                                    dataGridView2.Rows[row.Index].Cells[12].Value =
                                                        rdmmasterlist[i].SwOut[0] & 0x0Fu |
                                                        (uint)rdmmasterlist[i].Sub << 4 & 0x00F0 |
                                                        (uint)rdmmasterlist[i].SubH << 8 & 0x0F00; // Birleştirilmiş değer;
                                                    // Column 13 is the start address read back from the
                                                    // stored Device_Info[0] as high*256+low. For
                                                    // example, H=0x01 and L=0x02 give 258.
                                                    dataGridView2.Rows[row.Index].Cells[13].Value =
                                                        (rdmmasterlist[i].UidList[j].Device_Info[0].DMX512_Start_AddressL & 0xFFu) |
                                                        ((uint)rdmmasterlist[i].UidList[j].Device_Info[0].DMX512_Start_AddressH << 8 & 0xFF00);
                                                    // Column 14 is the footprint combined the same way.
                                                    // For example, H=0x00 and L=0x10 give 16.
                                                    dataGridView2.Rows[row.Index].Cells[14].Value =
                                                        (rdmmasterlist[i].UidList[j].Device_Info[0].DMX512_FootprintL & 0xFFu) |
                                                        ((uint)rdmmasterlist[i].UidList[j].Device_Info[0].DMX512_FootprintH << 8 & 0xFF00);
                                                }
                                            }
                                        });
                                    }
                                    else if (rdmmasterlist[i].UidList[j].Device_Info.Count > 0 &&
                                        // ArtnetReply'daki Device_Info ile yeni okunan device_info_value karşılaştırılıyor
                                        (rdmmasterlist[i].UidList[j].Device_Info[0].RDM_Protocol_VersionH != device_info_value.RDM_Protocol_VersionH ||
                                        rdmmasterlist[i].UidList[j].Device_Info[0].RDM_Protocol_VersionL != device_info_value.RDM_Protocol_VersionL ||
                                        rdmmasterlist[i].UidList[j].Device_Info[0].Device_Model_IDH != device_info_value.Device_Model_IDH ||
                                        rdmmasterlist[i].UidList[j].Device_Info[0].Device_Model_IDL != device_info_value.Device_Model_IDL ||
                                        rdmmasterlist[i].UidList[j].Device_Info[0].Product_CategoryH != device_info_value.Product_CategoryH ||
                                        rdmmasterlist[i].UidList[j].Device_Info[0].Product_CategoryL != device_info_value.Product_CategoryL ||
                                        rdmmasterlist[i].UidList[j].Device_Info[0].Software_Version_ID[0] != device_info_value.Software_Version_ID[0] ||
                                        rdmmasterlist[i].UidList[j].Device_Info[0].Software_Version_ID[1] != device_info_value.Software_Version_ID[1] ||
                                        rdmmasterlist[i].UidList[j].Device_Info[0].Software_Version_ID[2] != device_info_value.Software_Version_ID[2] ||
                                        rdmmasterlist[i].UidList[j].Device_Info[0].Software_Version_ID[3] != device_info_value.Software_Version_ID[3] ||
                                        rdmmasterlist[i].UidList[j].Device_Info[0].DMX512_FootprintH != device_info_value.DMX512_FootprintH ||
                                        rdmmasterlist[i].UidList[j].Device_Info[0].DMX512_FootprintL != device_info_value.DMX512_FootprintL ||
                                        rdmmasterlist[i].UidList[j].Device_Info[0].DMX512_PersonalityH != device_info_value.DMX512_PersonalityH ||
                                        rdmmasterlist[i].UidList[j].Device_Info[0].DMX512_PersonalityL != device_info_value.DMX512_PersonalityL ||
                                        rdmmasterlist[i].UidList[j].Device_Info[0].DMX512_Start_AddressH != device_info_value.DMX512_Start_AddressH ||
                                        rdmmasterlist[i].UidList[j].Device_Info[0].DMX512_Start_AddressL != device_info_value.DMX512_Start_AddressL ||
                                        rdmmasterlist[i].UidList[j].Device_Info[0].Sub_Device_CountH != device_info_value.Sub_Device_CountH ||
                                        rdmmasterlist[i].UidList[j].Device_Info[0].Sub_Device_CountL != device_info_value.Sub_Device_CountL ||
                                        rdmmasterlist[i].UidList[j].Device_Info[0].Sensor_CountH != device_info_value.Sensor_CountH ||
                                        rdmmasterlist[i].UidList[j].Device_Info[0].Sensor_CountL != device_info_value.Sensor_CountL))
                                    {
                                        // On any difference the stored entry is replaced, not
                                        // edited, so Device_Info keeps a single element holding
                                        // the latest response.
                                        rdmmasterlist[i].UidList[j].Device_Info.Clear();
                                        rdmmasterlist[i].UidList[j].Device_Info.Add(device_info_value);

                                        // This is the same refresh of columns 12-14 as on first
                                        // arrival, now reading the replacement just stored in
                                        // Device_Info[0].
                                        dataGridView2.Invoke((MethodInvoker)delegate
                                        {
                                            foreach (DataGridViewRow row in dataGridView2.Rows)
                                            {
                                                existingUid = $"{row.Cells[9].Value}"; // Mevcut UID'i al
                                                rdmuid = $"{rdmmasterlist[i].UidList[j].Uid1.ToString("X2")}" +
                                                         $"{rdmmasterlist[i].UidList[j].Uid2.ToString("X2")}" +
                                                         $":{rdmmasterlist[i].UidList[j].Uid3.ToString("X2")}" +
                                                         $"{rdmmasterlist[i].UidList[j].Uid4.ToString("X2")}" +
                                                         $"{rdmmasterlist[i].UidList[j].Uid5.ToString("X2")}" +
                                                         $"{rdmmasterlist[i].UidList[j].Uid6.ToString("X2")}";// Yeni UID'i al
                                                if (existingUid == rdmuid)
                                                {
                                                    dataGridView2.Rows[row.Index].Cells[12].Value =
                                                        rdmmasterlist[i].SwOut[0] & 0x0Fu |
                                                        (uint)rdmmasterlist[i].Sub << 4 & 0x00F0 |
                                                        (uint)rdmmasterlist[i].SubH << 8 & 0x0F00; // Birleştirilmiş değer;
                                                    dataGridView2.Rows[row.Index].Cells[13].Value =
                                                        (rdmmasterlist[i].UidList[j].Device_Info[0].DMX512_Start_AddressL & 0xFFu) |
                                                        ((uint)rdmmasterlist[i].UidList[j].Device_Info[0].DMX512_Start_AddressH << 8 & 0xFF00);
                                                    dataGridView2.Rows[row.Index].Cells[14].Value =
                                                        (rdmmasterlist[i].UidList[j].Device_Info[0].DMX512_FootprintL & 0xFFu) |
                                                        ((uint)rdmmasterlist[i].UidList[j].Device_Info[0].DMX512_FootprintH << 8 & 0xFF00);
                                                }
                                            }
                                        });
                                    }
                                }
                            }
                        }
                    }
                    else if (artRDM.rdm_packetVal.PID_L == 0xC0 && artRDM.rdm_packetVal.PID_H == 0x00) // Software Version Label
                    {
                        // Each matching UID receives a fresh software version label that replaces
                        // any earlier one.
                        for (int i = 0; i < rdmmasterlist.Count; i++)
                        {
                            for (int j = 0; j < rdmmasterlist[i].UidList.Count; j++)
                            {
                                if (UidMatchesSrcUid(rdmmasterlist[i].UidList[j],
                                    artRDM.rdm_packetVal.src_uid))
                                {
                                    soft_Ver_Label = new soft_ver_label();
                                    // textbyte is sized from param_data_len, so a zero length
                                    // stores an empty array. If parameter_data is shorter than the
                                    // declared length, the copy is skipped and the array stays
                                    // zero-filled at the declared size.
                                    soft_Ver_Label.textbyte = new byte[artRDM.rdm_packetVal.param_data_len];

                                    // Güvenli Array.Copy işlemleri
                                    if (artRDM.rdm_packetVal.param_data_len > 0)
                                    {
                                        try
                                        {
                                            if (artRDM.rdm_packetVal.parameter_data != null &&
                                                artRDM.rdm_packetVal.parameter_data.Length >= artRDM.rdm_packetVal.param_data_len)
                                            {
                                                // The null and length checks keep Array.Copy inside
                                                // parameter_data. The catch only writes to the debug
                                                // output, and the label is stored either way.
                                                Array.Copy(artRDM.rdm_packetVal.parameter_data, 0, soft_Ver_Label.textbyte, 0, artRDM.rdm_packetVal.param_data_len);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Debug.WriteLine($"Soft version label Array.Copy hatası: {ex.Message}");
                                            // Hata durumunda boş array bırak
                                        }
                                    }

                                    // Clear followed by Add leaves exactly one label per UID, the
                                    // most recent one.
                                    rdmmasterlist[i].UidList[j].Soft_ver_label.Clear();
                                    rdmmasterlist[i].UidList[j].Soft_ver_label.Add(soft_Ver_Label);
                                }
                            }
                        }
                    }
                    else if (artRDM.rdm_packetVal.PID_L == 0x00 && artRDM.rdm_packetVal.PID_H == 0x10) // Identify Device
                    {
                        for (int i = 0; i < rdmmasterlist.Count; i++)
                        {
                            for (int j = 0; j < rdmmasterlist[i].UidList.Count; j++)
                            {
                                if (UidMatchesSrcUid(rdmmasterlist[i].UidList[j],
                                    artRDM.rdm_packetVal.src_uid))
                                {
                                    // The identify state comes from byte 0 only. With no data, the
                                    // new object's identify field stays as constructed.
                                    Identifystatus = new identifystatus();
                                    if (artRDM.rdm_packetVal.parameter_data != null && artRDM.rdm_packetVal.parameter_data.Length > 0) Identifystatus.identify = artRDM.rdm_packetVal.parameter_data[0];
                                    // Only the latest identify state is kept for each UID.
                                    rdmmasterlist[i].UidList[j].Identifystatus.Clear();
                                    rdmmasterlist[i].UidList[j].Identifystatus.Add(Identifystatus);

                                    // Invoke waits for the UI thread, so the delegate sees the i,
                                    // j and Identifystatus values of this match.
                                    dataGridView2.Invoke((MethodInvoker)delegate
                                    {
                                        foreach (DataGridViewRow row in dataGridView2.Rows)
                                        {
                                            existingUid = $"{row.Cells[9].Value}"; // Mevcut UID'i al
                                            rdmuid = $"{rdmmasterlist[i].UidList[j].Uid1.ToString("X2")}" +
                                                     $"{rdmmasterlist[i].UidList[j].Uid2.ToString("X2")}" +
                                                     $":{rdmmasterlist[i].UidList[j].Uid3.ToString("X2")}" +
                                                     $"{rdmmasterlist[i].UidList[j].Uid4.ToString("X2")}" +
                                                     $"{rdmmasterlist[i].UidList[j].Uid5.ToString("X2")}" +
                                                     $"{rdmmasterlist[i].UidList[j].Uid6.ToString("X2")}";// Yeni UID'i al
                                            // A row is found by comparing its column-9 text
                                            // against the UID string built on the line above.
                                            if (existingUid == rdmuid) // UID'leri karşılaştırarak doğru satırı bulma
                                            {
                                                // Only 0x00 and 0x01 are displayed. Any other
                                                // identify value leaves column 11, the parameter
                                                // list and the patch grid unchanged.
                                                if (Identifystatus.identify == 0x00)
                                                {
                                                    dataGridView2.Rows[row.Index].Cells[11].Value = "[0x00] No";
                                                    //parameterlistview guncelle
                                                    UpdateParameterListViewCell(rdmuid, "Identify", "[0x00] No");
                                                }
                                                else if (Identifystatus.identify == 0x01)
                                                {
                                                    dataGridView2.Rows[row.Index].Cells[11].Value = "[0x01] Yes";
                                                    //parameterlistview guncelle
                                                    UpdateParameterListViewCell(rdmuid, "Identify", "[0x01] Yes");
                                                }
                                            }
                                        }
                                        // patch ekranını güncelle
                                        if (patch != null)
                                        {
                                            // When the patch window exists, its grid keeps the UID
                                            // in column 4 and the identify text in column 6, so
                                            // the same lookup runs against it.
                                            foreach (DataGridViewRow row in patch.dataGridView1.Rows)
                                            {
                                                existingUid = $"{row.Cells[4].Value}"; // Mevcut UID'i al
                                                rdmuid = $"{rdmmasterlist[i].UidList[j].Uid1.ToString("X2")}" +
                                                         $"{rdmmasterlist[i].UidList[j].Uid2.ToString("X2")}" +
                                                         $":{rdmmasterlist[i].UidList[j].Uid3.ToString("X2")}" +
                                                         $"{rdmmasterlist[i].UidList[j].Uid4.ToString("X2")}" +
                                                         $"{rdmmasterlist[i].UidList[j].Uid5.ToString("X2")}" +
                                                         $"{rdmmasterlist[i].UidList[j].Uid6.ToString("X2")}";// Yeni UID'i al
                                                if (existingUid == rdmuid)
                                                {
                                                    if (Identifystatus.identify == 0x00)
                                                    {
                                                        patch.dataGridView1.Rows[row.Index].Cells[6].Value = "[0x00] No";
                                                    }
                                                    else if (Identifystatus.identify == 0x01)
                                                    {
                                                        patch.dataGridView1.Rows[row.Index].Cells[6].Value = "[0x01] Yes";
                                                    }
                                                }
                                            }
                                        }
                                    });
                                }
                            }
                        }
                    }
                    else if (artRDM.rdm_packetVal.PID_L == 0x50 && artRDM.rdm_packetVal.PID_H == 0x00) 
                    {
                        for (int i = 0; i < rdmmasterlist.Count; i++)
                        {
                            for (int j = 0; j < rdmmasterlist[i].UidList.Count; j++)
                            {
                                if (UidMatchesSrcUid(rdmmasterlist[i].UidList[j],
                                    artRDM.rdm_packetVal.src_uid))
                                {
                                    // The stored list is cleared before the response's entries are
                                    // appended, so it reflects only the latest response.
                                    SupportedParameter = new supportedparameter();

                                    // Eski supported parameters listesini temizle
                                    rdmmasterlist[i].UidList[j].Supportedparameters.Clear();

                                    // Gelen supported parameters listesi
                                    for (int k = 0; artRDM.rdm_packetVal.parameter_data != null &&
                                        k + 1 < artRDM.rdm_packetVal.param_data_len &&
                                        k + 1 < artRDM.rdm_packetVal.parameter_data.Length; k += 2)
                                    {
                                        // Entries arrive as byte pairs. The first byte of each
                                        // pair goes to parameters[1] and the second to
                                        // parameters[0], so data 0x00 0x60 is stored as {0x60,
                                        // 0x00}. The loop stops at the smaller of param_data_len
                                        // and the array length, and a trailing odd byte is never
                                        // read.
                                        SupportedParameter.parameters = new byte[2];
                                        SupportedParameter.parameters[1] = artRDM.rdm_packetVal.parameter_data[k];
                                        SupportedParameter.parameters[0] = artRDM.rdm_packetVal.parameter_data[k+1];
                                        rdmmasterlist[i].UidList[j].Supportedparameters.Add(SupportedParameter);

                                    }
                                }
                            }
                        }


                    }
                    else if (artRDM.rdm_packetVal.PID_L == 0x00 && artRDM.rdm_packetVal.PID_H == 0x02) 
                    {
                        for (int i = 0; i < rdmmasterlist.Count; i++)
                        {
                            for (int j = 0; j < rdmmasterlist[i].UidList.Count; j++)
                            {
                                // This branch fills Sensor_Definitions, which the sensor-value
                                // branch later needs in order to format readings.
                                if (UidMatchesSrcUid(rdmmasterlist[i].UidList[j], artRDM.rdm_packetVal.src_uid))
                                {
                                    // parameter_data'nın null olmamasını ve en az min. uzunluğu taşıdığını kontrol et
                                    if (artRDM.rdm_packetVal.parameter_data != null &&
                                        artRDM.rdm_packetVal.parameter_data.Length >= 10) // min. 10 byte (0x00,0x02 hariç)
                                    {
                                        // A definition needs at least 10 bytes so that indexes 0
                                        // to 9 can be read unconditionally. normal_max and the
                                        // description are optional tails that are checked
                                        // separately.
                                        var def = new sensor_definition();
                                        // raw parametre verisinin güvenli şekilde kopyalanması
                                        def.raw = new byte[artRDM.rdm_packetVal.parameter_data.Length];
                                        // raw keeps the whole parameter block as received,
                                        // alongside the decoded fields.
                                        try { Array.Copy(artRDM.rdm_packetVal.parameter_data, def.raw, def.raw.Length); }
                                        catch (Exception ex) { Debug.WriteLine($"Sensor definition raw Array.Copy hatası: {ex.Message}"); }
                                        // Sabit alanlar
                                        def.sensor_number = artRDM.rdm_packetVal.parameter_data[0];
                                        // Bytes 1 to 3 hold the type, unit and prefix that
                                        // FormatSensorValue later receives.
                                        def.sensor_type = artRDM.rdm_packetVal.parameter_data[1];
                                        def.unit = artRDM.rdm_packetVal.parameter_data[2];
                                        def.prefix = artRDM.rdm_packetVal.parameter_data[3];
                                        // The range and normal values are kept as two-byte arrays
                                        // in data order and are not combined into numbers here.
                                        def.range_min = new byte[] { artRDM.rdm_packetVal.parameter_data[4], artRDM.rdm_packetVal.parameter_data[5] };
                                        def.range_max = new byte[] { artRDM.rdm_packetVal.parameter_data[6], artRDM.rdm_packetVal.parameter_data[7] };
                                        def.normal_min = new byte[] { artRDM.rdm_packetVal.parameter_data[8], artRDM.rdm_packetVal.parameter_data[9] };
                                        // With fewer than 12 bytes, normal_max becomes two zero
                                        // bytes rather than null.
                                        if (artRDM.rdm_packetVal.parameter_data.Length >= 12)
                                        {
                                            def.normal_max = new byte[] { artRDM.rdm_packetVal.parameter_data[10], artRDM.rdm_packetVal.parameter_data[11] };
                                        }
                                        else
                                        {
                                            def.normal_max = new byte[2]; // eksikse boş ata
                                        }

                                        // Description
                                        // Byte 12 is the recorded-value support flag, so the
                                        // description starts at byte 13.
                                        int descStartIndex = 13;
                                        // When the data ends at or before byte 13 (13 bytes or
                                        // fewer), the description is an empty array rather than
                                        // null.
                                        if (artRDM.rdm_packetVal.parameter_data.Length > descStartIndex)
                                        {
                                            // The description is whatever follows byte 13. For
                                            // example, 21 bytes of data give an 8-byte
                                            // description.
                                            int descLength = artRDM.rdm_packetVal.parameter_data.Length - descStartIndex;
                                            def.description = new byte[descLength];
                                            try { Array.Copy(artRDM.rdm_packetVal.parameter_data, descStartIndex, def.description, 0, descLength); }
                                            catch (Exception ex) { Debug.WriteLine($"Sensor description Array.Copy hatası: {ex.Message}"); }
                                        }
                                        else
                                        {
                                            def.description = new byte[0];
                                        }

                                        // Listeye ekle veya güncelle
                                        var list = rdmmasterlist[i].UidList[j].Sensor_Definitions;
                                        // Definitions are upserted by sensor_number. A repeat
                                        // response for a sensor replaces its entry and a new
                                        // number is appended, so repeated responses do not grow
                                        // the list.
                                        int index = list.FindIndex(s => s.sensor_number == def.sensor_number);
                                        if (index >= 0) list[index] = def;
                                        else list.Add(def);
                                    }
                                }
                            }
                        }
                    }
                    else if (artRDM.rdm_packetVal.PID_L == 0x01 && artRDM.rdm_packetVal.PID_H == 0x02)
                    {
                        for (int i = 0; i < rdmmasterlist.Count; i++)
                        {
                            for (int j = 0; j < rdmmasterlist[i].UidList.Count; j++)
                            {
                                if (UidMatchesSrcUid(rdmmasterlist[i].UidList[j], artRDM.rdm_packetVal.src_uid))
                                {
                                    // parameter_data null olmasın ve yeterli uzunlukta olsun
                                    if (artRDM.rdm_packetVal.parameter_data != null &&
                                        artRDM.rdm_packetVal.parameter_data.Length >= 3) // min. sensor_number + present_value
                                    {
                                        // Fields are filled according to how far the data reaches.
                                        // Three bytes give the present value, seven add lowest and
                                        // highest, and nine add recorded. With seven or eight
                                        // bytes, recorded_value is left as constructed.
                                        var val = new sensor_value();

                                        // raw parametreyi güvenli kopyala
                                        val.raw = new byte[artRDM.rdm_packetVal.parameter_data.Length];
                                        try { Array.Copy(artRDM.rdm_packetVal.parameter_data, val.raw, val.raw.Length); }
                                        catch (Exception ex) { Debug.WriteLine($"Sensor value raw Array.Copy hatası: {ex.Message}"); }

                                        // Sabit alanlar
                                        val.sensor_number = artRDM.rdm_packetVal.parameter_data[0];
                                        // present değeri veri boyutu kadar ata
                                        if (artRDM.rdm_packetVal.parameter_data.Length >= 3)
                                        {
                                            // The present value is kept as its two raw bytes in
                                            // data order.
                                            val.present_value = new byte[] {
                artRDM.rdm_packetVal.parameter_data[1],
                artRDM.rdm_packetVal.parameter_data[2]
            };
                                        }
                                        // low, high ve recorded alanları varsa ata
                                        if (artRDM.rdm_packetVal.parameter_data.Length >= 7)
                                        {
                                            val.lowest_value = new byte[] { artRDM.rdm_packetVal.parameter_data[3], artRDM.rdm_packetVal.parameter_data[4] };
                                            val.highest_value = new byte[] { artRDM.rdm_packetVal.parameter_data[5], artRDM.rdm_packetVal.parameter_data[6] };
                                        }
                                        if (artRDM.rdm_packetVal.parameter_data.Length >= 9)
                                        {
                                            val.recorded_value = new byte[] { artRDM.rdm_packetVal.parameter_data[7], artRDM.rdm_packetVal.parameter_data[8] };
                                        }

                                        // Listeye ekle veya güncelle
                                        var list = rdmmasterlist[i].UidList[j].Sensor_Values;
                                        // Values are upserted by sensor_number like definitions,
                                        // so the latest reading replaces the earlier one for the
                                        // same sensor.
                                        int index = list.FindIndex(s => s.sensor_number == val.sensor_number);
                                        if (index >= 0) list[index] = val;
                                        else list.Add(val);

                                        // UI güncellemesi, UI iş parçacığında
                                        try
                                        {
                                            // Invoke marshals to the UI thread and rethrows any
                                            // exception from the delegate on this thread. That is
                                            // why the surrounding catch also covers failures
                                            // inside the grid update.
                                            dataGridViewSensors.Invoke((MethodInvoker)delegate
                                            {
                                                if (dataGridViewSensors != null && dataGridViewSensors.Rows.Count > 0)
                                                {
                                                    // The row is updated only when a definition for the
                                                    // same sensor number exists, because the unit,
                                                    // prefix and type come from it. A value that arrives
                                                    // before its definition is stored but not shown.
                                                    var defIndex = rdmmasterlist[i].UidList[j].Sensor_Definitions.FindIndex(d => d.sensor_number == val.sensor_number);
                                                    if (defIndex >= 0)
                                                    {
                                                        var definition = rdmmasterlist[i].UidList[j].Sensor_Definitions[defIndex];
                                                        foreach (DataGridViewRow row in dataGridViewSensors.Rows)
                                                        {
                                                            // Rows with no value in column 0 are skipped.
                                                            // Convert.ToByte throws on non-numeric text or
                                                            // numbers outside 0-255, and that exception ends the
                                                            // scan and is logged by the outer catch.
                                                            if (row.Cells[0]?.Value == null) continue;
                                                            var cellSensor = Convert.ToByte(row.Cells[0].Value);
                                                            if (cellSensor == val.sensor_number)
                                                            {
                                                                // Columns 6, 7, 8 and 11 receive the lowest,
                                                                // present, highest and recorded values. Each is
                                                                // formatted with the definition's unit, prefix and
                                                                // type.
                                                                row.Cells[6].Value = FormatSensorValue(val.lowest_value, definition.unit, definition.prefix, definition.sensor_type);
                                                                row.Cells[7].Value = FormatSensorValue(val.present_value, definition.unit, definition.prefix, definition.sensor_type);
                                                                row.Cells[8].Value = FormatSensorValue(val.highest_value, definition.unit, definition.prefix, definition.sensor_type);
                                                                row.Cells[11].Value = FormatSensorValue(val.recorded_value, definition.unit, definition.prefix, definition.sensor_type);
                                                                // ApplySensorRowColor restyles the row after its
                                                                // values change, and the loop then stops at the
                                                                // first row with this sensor number.
                                                                ApplySensorRowColor(row);
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                            });
                                        }
                                        catch (Exception ex) { Debug.WriteLine($"Sensor tablosu güncelleme hatası: {ex.Message}"); }
                                    }
                                }
                            }
                        }
                    }
                    else if (artRDM.rdm_packetVal.PID_L == 0x15 && artRDM.rdm_packetVal.PID_H == 0x00 &&
                        artRDM.rdm_packetVal.parameter_data != null &&
                        artRDM.rdm_packetVal.parameter_data.Length >= 6)
                    {
                        for (int i = 0; i < rdmmasterlist.Count; i++)
                        {
                            for (int j = 0; j < rdmmasterlist[i].UidList.Count; j++)
                            {
                                if (UidMatchesSrcUid(rdmmasterlist[i].UidList[j],
                                    artRDM.rdm_packetVal.src_uid))
                                {
                                    // The three counters are kept as raw two-byte pairs from bytes
                                    // 0-1, 2-3 and 4-5. The branch condition already guarantees
                                    // that 6 bytes exist.
                                    comms_Status = new comms_status();
                                    comms_Status.Short_Message = new byte[2];
                                    comms_Status.Length_Mismatch = new byte[2];
                                    comms_Status.Checksum_Fail = new byte[2];
                                    comms_Status.Short_Message[0] = artRDM.rdm_packetVal.parameter_data[0];
                                    comms_Status.Short_Message[1] = artRDM.rdm_packetVal.parameter_data[1];
                                    comms_Status.Length_Mismatch[0] = artRDM.rdm_packetVal.parameter_data[2];
                                    comms_Status.Length_Mismatch[1] = artRDM.rdm_packetVal.parameter_data[3];
                                    comms_Status.Checksum_Fail[0] = artRDM.rdm_packetVal.parameter_data[4];
                                    comms_Status.Checksum_Fail[1] = artRDM.rdm_packetVal.parameter_data[5];

                                    // Only the latest status is kept for each UID.
                                    rdmmasterlist[i].UidList[j].Commsstatus.Clear();
                                    rdmmasterlist[i].UidList[j].Commsstatus.Add(comms_Status);
                                }
                            }
                        }
                    }
                    else if (artRDM.rdm_packetVal.PID_L == 0x81 && artRDM.rdm_packetVal.PID_H == 0x00) // Manufacturer Label
                    {
                        for (int i = 0; i < rdmmasterlist.Count; i++)
                        {
                            for (int j = 0; j < rdmmasterlist[i].UidList.Count; j++)
                            {
                                if (UidMatchesSrcUid(rdmmasterlist[i].UidList[j],
                                    artRDM.rdm_packetVal.src_uid))
                                {
                                    manufacturer_Label = new manufacturer_label();
                                    // The manufacturer label follows the same rules as the
                                    // software label. It is sized from param_data_len, empty for
                                    // zero, and zero-filled if the data is shorter than the
                                    // declared length.
                                    manufacturer_Label.label = new byte[artRDM.rdm_packetVal.param_data_len];

                                    // Güvenli Array.Copy işlemleri
                                    if (artRDM.rdm_packetVal.param_data_len > 0)
                                    {
                                        try
                                        {
                                            if (artRDM.rdm_packetVal.parameter_data != null &&
                                                artRDM.rdm_packetVal.parameter_data.Length >= artRDM.rdm_packetVal.param_data_len)
                                            {
                                                Array.Copy(artRDM.rdm_packetVal.parameter_data, 0, manufacturer_Label.label, 0, artRDM.rdm_packetVal.param_data_len);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Debug.WriteLine($"Manufacturer label Array.Copy hatası: {ex.Message}");
                                            // Hata durumunda manufacturer_Label.label zaten boş array
                                        }
                                    }

                                    // Clear then Add keeps a single manufacturer label per UID.
                                    rdmmasterlist[i].UidList[j].manufacturer_Labels.Clear();
                                    rdmmasterlist[i].UidList[j].manufacturer_Labels.Add(manufacturer_Label);
                                }
                            }
                        }
                    }
                    else if (artRDM.rdm_packetVal.PID_L == 0x82 && artRDM.rdm_packetVal.PID_H == 0x00) // Device Label
                    {
                        for (int i = 0; i < rdmmasterlist.Count; i++)
                        {
                            for (int j = 0; j < rdmmasterlist[i].UidList.Count; j++)
                            {
                                if (UidMatchesSrcUid(rdmmasterlist[i].UidList[j],
                                    artRDM.rdm_packetVal.src_uid))
                                {
                                    device_Label = new device_label();
                                    // The device label is sized and copied by the same rules as
                                    // the other labels.
                                    device_Label.label = new byte[artRDM.rdm_packetVal.param_data_len];

                                    // Güvenli Array.Copy işlemleri
                                    if (artRDM.rdm_packetVal.param_data_len > 0)
                                    {
                                        try
                                        {
                                            if (artRDM.rdm_packetVal.parameter_data != null &&
                                                artRDM.rdm_packetVal.parameter_data.Length >= artRDM.rdm_packetVal.param_data_len)
                                            {
                                                Array.Copy(artRDM.rdm_packetVal.parameter_data, 0, device_Label.label, 0, artRDM.rdm_packetVal.param_data_len);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Debug.WriteLine($"Device label Array.Copy hatası: {ex.Message}");
                                            // Hata durumunda device_Label.label zaten boş array
                                        }
                                    }

                                    // Only the latest device label is kept for each UID.
                                    rdmmasterlist[i].UidList[j].device_Labels.Clear();
                                    rdmmasterlist[i].UidList[j].device_Labels.Add(device_Label);

                                    // This UID string uses the same "XXXX:XXXXXXXX" form as the
                                    // grid rows, and it is the key passed to each view update
                                    // below.
                                    concatenatedUid = $"{rdmmasterlist[i].UidList[j].Uid1.ToString("X2")}" +
                                        $"{rdmmasterlist[i].UidList[j].Uid2.ToString("X2")}" +
                                        $":{rdmmasterlist[i].UidList[j].Uid3.ToString("X2")}" +
                                        $"{rdmmasterlist[i].UidList[j].Uid4.ToString("X2")}" +
                                        $"{rdmmasterlist[i].UidList[j].Uid5.ToString("X2")}" +
                                        $"{rdmmasterlist[i].UidList[j].Uid6.ToString("X2")}";

                                    // Ana iş parçacığında çalıştır
                                    if (dataGridView2.InvokeRequired)
                                    {
                                        dataGridView2.Invoke(new MethodInvoker(delegate {
                                            // Column 8 of the UID list shows the label bytes
                                            // decoded as UTF-8, with no trimming.
                                            UpdateUidListViewCell(concatenatedUid, 8, Encoding.UTF8.GetString(device_Label.label));
                                        }));
                                    }
                                    // The same decoded text goes to the "Device Label" row of the
                                    // parameter list.
                                    UpdateParameterListViewCell(concatenatedUid, "Device Label", Encoding.UTF8.GetString(device_Label.label));
                                    // patch ekranını güncelle
                                    if (patch != null)
                                    {
                                        // When the patch window exists, the label also goes to
                                        // column 7 of its grid for the row with this UID.
                                        patch.updatedatagridcell(concatenatedUid, 7, Encoding.UTF8.GetString(device_Label.label));
                                    }
                                }
                            }
                        }
                    }
                    else if (artRDM.rdm_packetVal.PID_L == 0xF0 && artRDM.rdm_packetVal.PID_H == 0x00) // DMX Start Address
                    {
                        for (int i = 0; i < rdmmasterlist.Count; i++)
                        {
                            for (int j = 0; j < rdmmasterlist[i].UidList.Count; j++)
                            {
                                if (UidMatchesSrcUid(rdmmasterlist[i].UidList[j],
                                    artRDM.rdm_packetVal.src_uid))
                                {
                                    // Güvenli dmxstartaddress işlemi
                                    dmxstartaddress = new dmxstartaddress();
                                    // The address bytes are sized from param_data_len and copied
                                    // under the same checks as the labels.
                                    dmxstartaddress.address = new byte[artRDM.rdm_packetVal.param_data_len];

                                    if (artRDM.rdm_packetVal.param_data_len > 0)
                                    {
                                        try
                                        {
                                            if (artRDM.rdm_packetVal.parameter_data != null &&
                                                artRDM.rdm_packetVal.parameter_data.Length >= artRDM.rdm_packetVal.param_data_len)
                                            {
                                                Array.Copy(artRDM.rdm_packetVal.parameter_data, 0, dmxstartaddress.address, 0, artRDM.rdm_packetVal.param_data_len);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Debug.WriteLine($"DMX start address Array.Copy hatası: {ex.Message}");
                                            // Hata durumunda dmxstartaddress.address zaten boş array
                                        }
                                        // The address is stored only when the response carries
                                        // data, so an empty response leaves the previous entry in
                                        // place.
                                        rdmmasterlist[i].UidList[j].dmxstartaddresses.Clear();
                                        rdmmasterlist[i].UidList[j].dmxstartaddresses.Add(dmxstartaddress);
                                        // Device_Info[0] is rewritten only when device info
                                        // already exists and at least two address bytes arrived.
                                        // Byte 0 is taken as the high byte and byte 1 as the low
                                        // byte.
                                        if (rdmmasterlist[i].UidList[j].Device_Info.Count > 0 && dmxstartaddress.address.Length >= 2)
                                        {
                                            // The entry is copied out, changed, and put back
                                            // through Clear and Add. This stores the change
                                            // whether device_info is a value type or a reference
                                            // type.
                                            device_Info = rdmmasterlist[i].UidList[j].Device_Info[0];
                                            device_Info.DMX512_Start_AddressH = dmxstartaddress.address[0];
                                            device_Info.DMX512_Start_AddressL = dmxstartaddress.address[1];
                                            rdmmasterlist[i].UidList[j].Device_Info.Clear();
                                            rdmmasterlist[i].UidList[j].Device_Info.Add(device_Info);

                                            // The address is high*256+low. For example, bytes 0x00
                                            // 0x2A give 42 and bytes 0x01 0x00 give 256.
                                            uint birlesikDeger = (uint)((device_Info.DMX512_Start_AddressL & 0xFF) |
                                                                       ((uint)device_Info.DMX512_Start_AddressH << 8 & 0xFF00));
                                            concatenatedUid = $"{rdmmasterlist[i].UidList[j].Uid1.ToString("X2")}" +
                                            $"{rdmmasterlist[i].UidList[j].Uid2.ToString("X2")}" +
                                            $":{rdmmasterlist[i].UidList[j].Uid3.ToString("X2")}" +
                                            $"{rdmmasterlist[i].UidList[j].Uid4.ToString("X2")}" +
                                            $"{rdmmasterlist[i].UidList[j].Uid5.ToString("X2")}" + 
                                            $"{rdmmasterlist[i].UidList[j].Uid6.ToString("X2")}" ;

                                            // Ana iş parçacığında çalıştır
                                            if (dataGridView2.InvokeRequired)
                                            {
                                                dataGridView2.Invoke(new MethodInvoker(delegate {
                                                    // Column 13 of the UID list gets the combined
                                                    // address as decimal text.
                                                    UpdateUidListViewCell(concatenatedUid, 13, birlesikDeger.ToString());
                                                }));
                                            }
                                            // The same number goes to the "DMX Start Address" row
                                            // of the parameter list.
                                            UpdateParameterListViewCell(concatenatedUid, "DMX Start Address", birlesikDeger.ToString());
                                            // patch ekranını güncelle
                                            if (patch != null)
                                            {
                                                // When the patch window exists, the address also
                                                // goes to column 10 of its grid.
                                                patch.updatedatagridcell(concatenatedUid, 10, birlesikDeger.ToString());
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (artRDM.rdm_packetVal.PID_L == 0x01 && artRDM.rdm_packetVal.PID_H == 0x80) // Ch1 100-0 % Threshold
                    {
                        for (int i = 0; i < rdmmasterlist.Count; i++)
                        {
                            for (int j = 0; j < rdmmasterlist[i].UidList.Count; j++)
                            {
                                if (UidMatchesSrcUid(rdmmasterlist[i].UidList[j],
                                    artRDM.rdm_packetVal.src_uid))
                                {
                                    output_Threshold = new outputthreshold();

                                    // The threshold list is emptied first, so it mirrors only the
                                    // latest response.
                                    rdmmasterlist[i].UidList[j].outputthresholds.Clear();

                                    for (int k = 0; artRDM.rdm_packetVal.parameter_data != null &&
                                        k + 1 < artRDM.rdm_packetVal.param_data_len &&
                                        k + 1 < artRDM.rdm_packetVal.parameter_data.Length; k += 2)
                                    {
                                        if(k >= 0 && k <= 255) 
                                        {
                                            // Each byte pair is one threshold, and its port counts
                                            // pairs from 1, so k=0 is port 1 and k=4 is port 3.
                                            // The k<=255 check keeps the byte cast in range: ports
                                            // are assigned up to k=254, which is port 128.
                                            output_Threshold.port = (byte)(k / 2 + 1);
                                        }

                                        // Within a pair, the first byte is stored as min and the
                                        // second as max.
                                        output_Threshold.min = artRDM.rdm_packetVal.parameter_data[k];
                                        output_Threshold.max = artRDM.rdm_packetVal.parameter_data[k + 1];

                                        rdmmasterlist[i].UidList[j].outputthresholds.Add(output_Threshold);
                                    }

                                }
                            }
                        }
                    }
                    else if (artRDM.rdm_packetVal.PID_L == 0x02 && artRDM.rdm_packetVal.PID_H == 0x80) // Ch5 PWM
                    {
                        for (int i = 0; i < rdmmasterlist.Count; i++)
                        {
                            for (int j = 0; j < rdmmasterlist[i].UidList.Count; j++)
                            {
                                if (UidMatchesSrcUid(rdmmasterlist[i].UidList[j],
                                    artRDM.rdm_packetVal.src_uid))
                                {
                                    ch5_Pwm = new ch5_pwm();
                                    // The UID entry is copied out, its list is created if missing
                                    // or cleared otherwise, and the copy is written back. This
                                    // guarantees a list exists before the loop appends to it,
                                    // whether the entry is a value or a reference type.
                                    var rdmUid = rdmmasterlist[i].UidList[j];
                                    if (rdmUid.ch5_Pwms == null) 
                                        rdmUid.ch5_Pwms = new List<ch5_pwm>(); 
                                    else 
                                        rdmUid.ch5_Pwms.Clear();
                                    rdmmasterlist[i].UidList[j] = rdmUid;

                                    for (int k = 0; artRDM.rdm_packetVal.parameter_data != null &&
                                        k < artRDM.rdm_packetVal.param_data_len &&
                                        k < artRDM.rdm_packetVal.parameter_data.Length; k++)
                                    {
                                        // Each parameter byte becomes one pwm entry. The loop is
                                        // bounded by both param_data_len and the array length.
                                        ch5_Pwm.pwm = artRDM.rdm_packetVal.parameter_data[k];

                                        // Each append uses the same copy-and-write-back pattern so
                                        // the change lands in the stored entry.
                                        var rdmUid2 = rdmmasterlist[i].UidList[j];
                                        rdmUid2.ch5_Pwms.Add(ch5_Pwm);
                                        rdmmasterlist[i].UidList[j] = rdmUid2;
                                    }

                                }
                            }
                        }
                    }
                    else if (artRDM.rdm_packetVal.PID_L == 0x03 && artRDM.rdm_packetVal.PID_H == 0x80) // Channel Count
                    {
                        for (int i = 0; i < rdmmasterlist.Count; i++)
                        {
                            for (int j = 0; j < rdmmasterlist[i].UidList.Count; j++)
                            {
                                if (UidMatchesSrcUid(rdmmasterlist[i].UidList[j],
                                    artRDM.rdm_packetVal.src_uid))
                                {
                                    // The stored channel count list is created or emptied, so it
                                    // always ends with a single entry.
                                    var rdmUid = rdmmasterlist[i].UidList[j];
                                    if (rdmUid.channelCounts == null)
                                        rdmUid.channelCounts = new List<channel_count>();
                                    else
                                        rdmUid.channelCounts.Clear();

                                    channel_Count = new channel_count();
                                    if (artRDM.rdm_packetVal.param_data_len > 0 && artRDM.rdm_packetVal.parameter_data != null &&
                                        artRDM.rdm_packetVal.parameter_data.Length > 0)
                                    {
                                        // Only byte 0 is read, and it is clamped to 1-4: 0 becomes
                                        // 1 and 7 becomes 4. With no data, channel_count is added
                                        // as constructed.
                                        byte cc = artRDM.rdm_packetVal.parameter_data[0];
                                        if (cc < 1) cc = 1; else if (cc > 4) cc = 4; // clamp 1-4
                                        channel_Count.count = cc;
                                    }
                                    rdmUid.channelCounts.Add(channel_Count);
                                    // Writing the copy back keeps the new list in the stored
                                    // entry.
                                    rdmmasterlist[i].UidList[j] = rdmUid;

                                    concatenatedUid = $"{rdmmasterlist[i].UidList[j].Uid1.ToString("X2")}" +
                                    $"{rdmmasterlist[i].UidList[j].Uid2.ToString("X2")}" +
                                    $":{rdmmasterlist[i].UidList[j].Uid3.ToString("X2")}" +
                                    $"{rdmmasterlist[i].UidList[j].Uid4.ToString("X2")}" +
                                    $"{rdmmasterlist[i].UidList[j].Uid5.ToString("X2")}" +
                                    $"{rdmmasterlist[i].UidList[j].Uid6.ToString("X2")}";
                                    // Parametreler paneline de yaz
                                    UpdateParameterListViewCell(concatenatedUid, "Channel Count", channel_Count.count.ToString());
                                }
                            }
                        }
                    }
                    else if (artRDM.rdm_packetVal.PID_L == 0x04 && artRDM.rdm_packetVal.PID_H == 0x80) // Gamma Correction
                    {
                        for (int i = 0; i < rdmmasterlist.Count; i++)
                        {
                            for (int j = 0; j < rdmmasterlist[i].UidList.Count; j++)
                            {
                                if (UidMatchesSrcUid(rdmmasterlist[i].UidList[j],
                                    artRDM.rdm_packetVal.src_uid))
                                {
                                    var rdmUid = rdmmasterlist[i].UidList[j];
                                    if (rdmUid.gammaCorrections == null)
                                        rdmUid.gammaCorrections = new List<gamma_correction>();
                                    else
                                        rdmUid.gammaCorrections.Clear();
                                    gamma_Correction = new gamma_correction();
                                    if (artRDM.rdm_packetVal.param_data_len > 0 && artRDM.rdm_packetVal.parameter_data != null &&
                                        artRDM.rdm_packetVal.parameter_data.Length > 0)
                                    {
                                        // The raw gamma code is clamped to 10-28: 5 becomes 10 and
                                        // 40 becomes 28.
                                        byte rawG = artRDM.rdm_packetVal.parameter_data[0];
                                        if (rawG < 10) rawG = 10; else if (rawG > 28) rawG = 28;
                                        gamma_Correction.gamma = rawG; // raw code (10-28)
                                    }
                                    rdmUid.gammaCorrections.Add(gamma_Correction);
                                    rdmmasterlist[i].UidList[j] = rdmUid;

                                    // Parametreler paneline formatlı gösterim
                                    concatenatedUid = $"{rdmmasterlist[i].UidList[j].Uid1.ToString("X2")}" +
                                    $"{rdmmasterlist[i].UidList[j].Uid2.ToString("X2")}" +
                                    $":{rdmmasterlist[i].UidList[j].Uid3.ToString("X2")}" +
                                    $"{rdmmasterlist[i].UidList[j].Uid4.ToString("X2")}" +
                                    $"{rdmmasterlist[i].UidList[j].Uid5.ToString("X2")}" +
                                    $"{rdmmasterlist[i].UidList[j].Uid6.ToString("X2")}";
                                    // FormatGammaDisplay turns the stored raw code into the text
                                    // shown in the parameter list. The raw code, not the text, is
                                    // what the list keeps.
                                    string gammaDisplay = FormatGammaDisplay(gamma_Correction.gamma);
                                    UpdateParameterListViewCell(concatenatedUid, "Gamma Correction", gammaDisplay);
                                }
                            }
                        }
                    }
                    else if (artRDM.rdm_packetVal.PID_L == 0x05 && artRDM.rdm_packetVal.PID_H == 0x80) // PWM Frequency (Manufacturer Specific)
                    {
                        for (int i = 0; i < rdmmasterlist.Count; i++)
                        {
                            for (int j = 0; j < rdmmasterlist[i].UidList.Count; j++)
                            {
                                if (UidMatchesSrcUid(rdmmasterlist[i].UidList[j],
                                    artRDM.rdm_packetVal.src_uid))
                                {
                                    var rdmUid = rdmmasterlist[i].UidList[j];
                                    if (rdmUid.pwmFrequencies == null)
                                        rdmUid.pwmFrequencies = new List<pwm_frequency>();
                                    else
                                        rdmUid.pwmFrequencies.Clear();
                                    pwm_Frequency = new pwm_frequency();
                                    // rawFreq stays 0 when no usable data arrived, and the clamp
                                    // below then lifts it to 1.
                                    ushort rawFreq = 0; // 8-bit veya 16-bit
                                    if (artRDM.rdm_packetVal.parameter_data != null)
                                    {
                                        if (artRDM.rdm_packetVal.param_data_len >= 2 && artRDM.rdm_packetVal.parameter_data.Length >= 2)
                                        {
                                            // With two or more bytes, the value is read big-endian
                                            // from bytes 0 and 1. For example, 0x01 0x2C gives
                                            // 300.
                                            rawFreq = (ushort)((artRDM.rdm_packetVal.parameter_data[0] << 8) | artRDM.rdm_packetVal.parameter_data[1]);
                                        }
                                        else if (artRDM.rdm_packetVal.param_data_len == 1 && artRDM.rdm_packetVal.parameter_data.Length >= 1)
                                        {
                                            // With exactly one declared byte, that byte is used as
                                            // it is.
                                            rawFreq = artRDM.rdm_packetVal.parameter_data[0];
                                        }
                                    }
                                    // clamp to range 1..900 (units 100Hz)
                                    if (rawFreq < 1) rawFreq = 1; else if (rawFreq > 900) rawFreq = 900;
                                    // The value stored is the one after clamping to 1..900, never
                                    // the raw byte pair.
                                    pwm_Frequency.raw = rawFreq;
                                    rdmUid.pwmFrequencies.Add(pwm_Frequency);
                                    rdmmasterlist[i].UidList[j] = rdmUid;

                                    concatenatedUid = $"{rdmmasterlist[i].UidList[j].Uid1.ToString("X2")}" +
                                        $"{rdmmasterlist[i].UidList[j].Uid2.ToString("X2")}" +
                                        $":{rdmmasterlist[i].UidList[j].Uid3.ToString("X2")}" +
                                        $"{rdmmasterlist[i].UidList[j].Uid4.ToString("X2")}" +
                                        $"{rdmmasterlist[i].UidList[j].Uid5.ToString("X2")}" +
                                        $"{rdmmasterlist[i].UidList[j].Uid6.ToString("X2")}";
                                    // The display multiplies by 100, so raw 300 shows as 30000.
                                    // The clamp bounds map to 100 and 90000, matching the row
                                    // title.
                                    int valueHz = rawFreq * 100;
                                    UpdateParameterListViewCell(concatenatedUid, "PWM Frequency (100-90000 Hz)", valueHz.ToString());
                                }
                            }
                        }
                    }
                }
            }
            else if (received.Length >= 10 && received[8] == 0x00 && received[9] == 0x81) // (ArtNet Packet type = ARTNET_TODDATA)
            {
                // Paketi ayrıştırıyoruz.
                try
                {
                    // The whole ToD branch is wrapped in one try, so a parse error or any failure
                    // below is printed to the console and the receive is still restarted.
                    artTodData = _artNetParser.ParseArtTodData(received);

                    // ToD boşsa, boş bir liste ekle.
                    if (artTodData.ToD == null)
                    {
                        // A null ToD becomes an empty list. The UID loops then run zero times,
                        // while the aging pass still runs for a matching node.
                        artTodData.ToD = new List<uid>();
                    }

                    for (int i = 0; i < rdmmasterlist.Count; i++)
                    {
                        // birlesikDeger packs the low nibble of SwOut[0] into bits 0-3 and the low
                        // nibble of Sub into bits 4-7. For example, SwOut[0]=0x05 and Sub=0x03
                        // give 0x35. SubH is not part of this value and is checked against Net
                        // separately.
                        birlesikDeger = (rdmmasterlist[i].SwOut[0] & 0x0Fu |
                        (uint)rdmmasterlist[i].Sub << 4 & 0x00F0 );
                        // A node matches only when the address, net and sender IP all agree. ToD
                        // from another device with the same address is therefore not merged into
                        // this entry.
                        if (birlesikDeger == artTodData.Address &&
                            rdmmasterlist[i].SubH  == artTodData.Net &&
                            RemoteIpEndPoint.Address.GetAddressBytes().SequenceEqual(rdmmasterlist[i].Ip))
                        {
                            for (int j = 0; j < artTodData.ToD.Count; j++)
                            {
                                // A UID not yet under this node is added with the current time and
                                // status true.
                                if (!rdmmasterlist[i].UidList.Any(item => UidEquals(item, artTodData.ToD[j])))
                                {
                                    artTodData.ToD[j].time.Clear();
                                    artTodData.ToD[j].time.Add(DateTime.Now);
                                    artTodData.ToD[j].status.Clear();
                                    artTodData.ToD[j].status.Add(true);
                                    rdmmasterlist[i].UidList.Add(artTodData.ToD[j]);

                                    // The node entry is copied out, RdmPort is set from the
                                    // packet, and the copy is written back, so the port is stored
                                    // whatever kind of type the entry is.
                                    currentArtnetReply = rdmmasterlist[i];
                                    currentArtnetReply.RdmPort = artTodData.Port;
                                    rdmmasterlist[i] = currentArtnetReply;

                                    if (dataGridView2.InvokeRequired)
                                    {
                                        // Ana iş parçacığında çalıştır
                                        dataGridView2.Invoke((MethodInvoker)delegate {
                                            // The UID list view is rebuilt on the UI thread after
                                            // each addition.
                                            UpdateUidListView();
                                        });
                                    }

                                }
                                // Every stored copy of each reported UID, including one just
                                // added, gets its first timestamp set to now and status true. This
                                // is what keeps a UID alive in the aging pass below.
                                for (int k = 0; k < rdmmasterlist[i].UidList.Count; k++)
                                {
                                    // UID'ler eşleştiyse
                                    if (UidEquals(rdmmasterlist[i].UidList[k], artTodData.ToD[j]))
                                    {
                                        // time bilgisini güncelle
                                        if (rdmmasterlist[i].UidList[k].time.Count > 0)
                                        {
                                            rdmmasterlist[i].UidList[k].time[0] = DateTime.Now; // İlk time değeri güncellenir.
                                        }
                                        else
                                        {
                                            rdmmasterlist[i].UidList[k].time.Add(DateTime.Now); // Eğer time listesi boşsa, ekleme yapılır.
                                        }
                                        // status[0] is assigned directly, which expects each
                                        // stored UID's status list to already hold an element.
                                        rdmmasterlist[i].UidList[k].status[0] = true;
                                    }
                                }
                            }

                            // Son tod data  2 dakikadan eski ise statusunuda false  yapar ve list renginide değiştirir.
                            for (int k = 0; k < rdmmasterlist[i].UidList.Count; k++)
                            {
                                // A UID with no timestamp keeps its status as it is.
                                if (rdmmasterlist[i].UidList[k].time.Count > 0)
                                {
                                    // A UID whose timestamp is more than 120 seconds old is marked
                                    // false. Aging runs only when ToD arrives for this node, so a
                                    // node that stops sending ToD keeps its last statuses.
                                    if ((DateTime.Now - rdmmasterlist[i].UidList[k].time[0]).TotalSeconds > 120)

                                    {
                                        rdmmasterlist[i].UidList[k].status[0] = false;
                                    }
                                }
                                // Each UID's row colour is refreshed from its status, whether or
                                // not the status changed.
                                UpdateUidListColor(rdmmasterlist[i].UidList[k]);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures in the ToD branch are only printed to the console.
                    Console.WriteLine(ex.Message);
                }
            }
            // Restarting the receive here continues listening after a packet of any type,
            // including one that matches no branch.
            udpClient.BeginReceive(recv, null);
        }
    }
}
