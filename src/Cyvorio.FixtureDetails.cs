/*
 * Fills the parameter grid dataGridView3 and the sensor grid for the device whose UID text is in
 * column 9 of the clicked row of dataGridView2. When the Sensors tab is open, it also sends one
 * sensor value request per sensor to that device's node. It walks every node entry in
 * rdmmasterlist and each entry's UidList, formats each UID as text and compares it with the
 * clicked cell. On a match, both grids are cleared and rebuilt from the node entry's fields and
 * the UID's stored RDM responses. Rows go in a fixed order (network, RDM, DMX, then communication
 * counters), and several appear only when the matching response list is non-empty. The handler
 * overwrites the class fields concatenatedUid, currentSelectedUid, uidproportiesID, birlesikDeger,
 * ipAddress and Ip.
 */
using Newtonsoft.Json;
using System;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using WindowsFormsApp1.Properties;
using static WindowsFormsApp1.rdmnode;

namespace WindowsFormsApp1
{
    public partial class Cyvorio : Form
    {
        private void dataGridView2_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // The outer loop here, and the inner loop over UidList below, each walk a ToArray
            // snapshot. Nothing breaks out after a match, so if the same UID is listed under two
            // nodes, the grids are rebuilt a second time and the last match stays shown.
            foreach (rdmnode.ArtnetReply item in rdmmasterlist.ToArray())
            {
                // A node entry with an empty UidList has no device to match, so it is skipped
                // before any formatting.
                if (item.UidList.Count == 0) continue;

                foreach (rdmnode.uid uidResponse in item.UidList.ToArray())
                {
                    // The six UID bytes become four hex digits, a colon, then eight hex digits;
                    // e.g. bytes 0x12,0x34,0x00,0x00,0x00,0x01 give "1234:00000001". The text
                    // lands in the class field concatenatedUid, which the Unique ID and ESTA rows
                    // reuse.
                    concatenatedUid = $"{uidResponse.Uid1:X2}{uidResponse.Uid2:X2}:{uidResponse.Uid3:X2}{uidResponse.Uid4:X2}{uidResponse.Uid5:X2}{uidResponse.Uid6:X2}";
                    // The null-conditional chain yields null when there is no current row or the
                    // cell has no value, so the comparison fails and nothing is rebuilt for that
                    // UID.
                    if ((dataGridView2.CurrentRow?.Cells[9]?.Value)?.ToString() == concatenatedUid)
                    {
                        // Keeps the matched UID in a class field so it outlives this handler.
                        currentSelectedUid = concatenatedUid;
                        // Both grids must be empty before rows are added, because every row below
                        // is addressed as Rows[uidproportiesID - 1]; leftover rows would make that
                        // index point at an old row instead of the one just appended.
                        dataGridView3.Rows.Clear();
                        if (dataGridViewSensors != null)
                            dataGridViewSensors.Rows.Clear();
                        // uidproportiesID restarts at zero and is incremented just before each
                        // Rows.Add, so it equals the count of rows added and doubles as the
                        // 1-based number in column 0. With every optional list empty the grid ends
                        // with 15 rows; a non-empty Device_Info adds 7, a software label on top
                        // adds 2, and each threshold entry adds 2.
                        uidproportiesID = 0;

                        // Network parameters
                        uidproportiesID++;
                        // Each row block repeats one pattern: append a row, lock columns 0 to 3,
                        // then write the number, the label, the value and, for RDM rows, the PID
                        // text in column 3.
                        dataGridView3.Rows.Add();
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "Network";
                        // This value is a fixed literal, not read from the node entry.
                        dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = "192.168.0.0";

                        uidproportiesID++;
                        dataGridView3.Rows.Add();
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "Network Name";
                        // Also a fixed literal, not read from the node entry.
                        dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = "Ethernet";

                        uidproportiesID++;
                        dataGridView3.Rows.Add();
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "Interface IP Address";
                        dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = item.Ip[0].ToString() + "." + item.Ip[1].ToString() + "." + item.Ip[2].ToString() + "." + item.Ip[3].ToString();

                        uidproportiesID++;
                        dataGridView3.Rows.Add();
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "Interface Short Name";
                        // The whole ShortName array is decoded, so any zero padding after the name
                        // stays in the string as '\0' characters rather than being trimmed.
                        dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = Encoding.ASCII.GetString(item.ShortName, 0, item.ShortName.Length);

                        uidproportiesID++;
                        dataGridView3.Rows.Add();
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "Interface Long Name";
                        // Decoded like the short name: full array length, no trimming.
                        dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = Encoding.ASCII.GetString(item.LongName, 0, item.LongName.Length);

                        uidproportiesID++;
                        dataGridView3.Rows.Add();
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "Interface Firmware";
                        // VerH and Ver are written in decimal and joined by a dot, e.g. 1 and 12
                        // give "1.12".
                        dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = item.VerH.ToString() + "." + item.Ver.ToString();

                        // RDM parameters
                        uidproportiesID++;
                        // The RDM rows start here; unlike the network rows, most carry the PID
                        // text of the response they show in column 3.
                        dataGridView3.Rows.Add();
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "Device Label";
                        // Without a stored label response the value cell stays empty, but the row
                        // is still added and made editable.
                        if (uidResponse.device_Labels.Count > 0)
                            dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = Encoding.ASCII.GetString(uidResponse.device_Labels[0].label, 0, uidResponse.device_Labels[0].label.Length);
                        // Column 2 is unlocked again after the ReadOnly settings above, which
                        // makes the device label a cell the user can type into.
                        dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = false;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[3].Value = "[0x0082] Get:DeviceLabel";

                        // Device_Info gates several rows below; each of them reads only its first
                        // entry.
                        if (uidResponse.Device_Info.Count > 0)
                        {
                            uidproportiesID++;
                            dataGridView3.Rows.Add();
                            dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                            // The low byte is masked with 0xFF and the high byte shifted into bits
                            // 8 to 15; e.g. IDH 0x01 and IDL 0x02 give 0x0102 = 258. The result
                            // passes through the shared field birlesikDeger, which every later
                            // 16-bit row overwrites.
                            birlesikDeger = (uint)((uidResponse.Device_Info[0].Device_Model_IDL & 0xFF) | ((uidResponse.Device_Info[0].Device_Model_IDH << 8) & 0xFF00));
                            dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "Device Model";
                            dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = birlesikDeger;
                            // Column 3 holds two PID labels on separate lines when a row's value
                            // draws on two responses.
                            dataGridView3.Rows[uidproportiesID - 1].Cells[3].Value = "[0x0060] Get:DeviceInfo" + Environment.NewLine + "[0x0080] Get:DeviceModelDescription";
                        }

                        uidproportiesID++;
                        dataGridView3.Rows.Add();
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "Unique ID";
                        dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = concatenatedUid;

                        // Device_Info is checked again here rather than once, so the Unique ID row
                        // keeps its place between Device Model and Sub-Device ID.
                        if (uidResponse.Device_Info.Count > 0)
                        {
                            uidproportiesID++;
                            dataGridView3.Rows.Add();
                            dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                            // Built from the same Sub_Device_Count bytes that the Sub-Device Count
                            // row further down reads; here the result is stored as a uint, there
                            // as a string.
                            birlesikDeger = (uint)((uidResponse.Device_Info[0].Sub_Device_CountL & 0xFF) | ((uidResponse.Device_Info[0].Sub_Device_CountH << 8) & 0xFF00));
                            dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "Sub-Device ID";
                            dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = birlesikDeger;
                        }

                        uidproportiesID++;
                        dataGridView3.Rows.Add();
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "ESTA Manufacture";
                        // The full UID text is passed, colon included; the lookup itself is left
                        // to GetEstaManufacturerName.
                        dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = GetEstaManufacturerName(concatenatedUid);

                        uidproportiesID++;
                        dataGridView3.Rows.Add();
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "Manufacturer Label";
                        // The row is added either way; the value stays blank until a manufacturer
                        // label response is stored.
                        if (uidResponse.manufacturer_Labels.Count > 0)
                            dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = Encoding.ASCII.GetString(uidResponse.manufacturer_Labels[0].label, 0, uidResponse.manufacturer_Labels[0].label.Length);
                        dataGridView3.Rows[uidproportiesID - 1].Cells[3].Value = "[0x0081] Get:ManufacturerLabel";

                        // Product Category, Sensor Count and RDM Protocol Version all come from
                        // the first Device_Info entry, so all three appear or none do.
                        if (uidResponse.Device_Info.Count > 0)
                        {
                            uidproportiesID++;
                            dataGridView3.Rows.Add();
                            dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "Product Category";
                            // The two category bytes print as four hex digits in brackets, high
                            // byte first. Only 0x0101 gets a text suffix: H 0x01 and L 0x01 give
                            // "[0x0101] Fixture : Fixed", while H 0x05 and L 0x09 give just
                            // "[0x0509]".
                            dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = "[0x" + uidResponse.Device_Info[0].Product_CategoryH.ToString("X2") + uidResponse.Device_Info[0].Product_CategoryL.ToString("X2") + "]" + (uidResponse.Device_Info[0].Product_CategoryH == 0x01 && uidResponse.Device_Info[0].Product_CategoryL == 0x01 ? " Fixture : Fixed" : "");
                            dataGridView3.Rows[uidproportiesID - 1].Cells[3].Value = "[0x0060] Get:DeviceInfo";

                            uidproportiesID++;
                            dataGridView3.Rows.Add();
                            dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "Sensor Count";
                            byte sensorCountValue = 0;
                            // The single-byte Sensor_Count field wins when non-zero, and
                            // Sensor_CountL is used only when it is zero; e.g. Sensor_Count 0 with
                            // Sensor_CountL 3 shows 3.
                            if (uidResponse.Device_Info[0].Sensor_Count != 0) sensorCountValue = uidResponse.Device_Info[0].Sensor_Count; else sensorCountValue = uidResponse.Device_Info[0].Sensor_CountL;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = sensorCountValue;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[3].Value = "[0x0060] Get:DeviceInfo";

                            uidproportiesID++;
                            dataGridView3.Rows.Add();
                            dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "RDM Protocol Version";
                            // The high byte is written in decimal and the low byte as two hex
                            // digits, e.g. H 1 and L 0 give "1.00".
                            dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = uidResponse.Device_Info[0].RDM_Protocol_VersionH.ToString() + "." + uidResponse.Device_Info[0].RDM_Protocol_VersionL.ToString("X2");
                            dataGridView3.Rows[uidproportiesID - 1].Cells[3].Value = "[0x0060] Get:DeviceInfo";
                        }

                        // Both rows in this block need a stored software label and DeviceInfo,
                        // since the version text combines the two responses.
                        if (uidResponse.Soft_ver_label.Count > 0 && uidResponse.Device_Info.Count > 0)
                        {
                            uidproportiesID++;
                            dataGridView3.Rows.Add();
                            dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "Software Version";
                            // The four Software_Version_ID bytes become eight hex digits, e.g. 01
                            // 02 00 0A give "0x0102000A", followed by a line break and the label
                            // bytes decoded as UTF-8. The array must hold at least four bytes for
                            // this line to run.
                            dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = "0x" + uidResponse.Device_Info[0].Software_Version_ID[0].ToString("X2") + uidResponse.Device_Info[0].Software_Version_ID[1].ToString("X2") + uidResponse.Device_Info[0].Software_Version_ID[2].ToString("X2") + uidResponse.Device_Info[0].Software_Version_ID[3].ToString("X2") + Environment.NewLine + Encoding.UTF8.GetString(uidResponse.Soft_ver_label[0].textbyte);
                            dataGridView3.Rows[uidproportiesID - 1].Cells[3].Value = "[0x0060] Get:DeviceInfo" + Environment.NewLine + "[0x00C0] Get:SoftwareVersionLabel";

                            uidproportiesID++;
                            dataGridView3.Rows.Add();
                            dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "Sub-Device Count";
                            // The high byte is shifted left 8 and OR'd with the low byte, e.g. H
                            // 0x01 and L 0x04 give "260".
                            dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = ((uidResponse.Device_Info[0].Sub_Device_CountH << 8) | uidResponse.Device_Info[0].Sub_Device_CountL).ToString();
                            dataGridView3.Rows[uidproportiesID - 1].Cells[3].Value = "[0x0060] Get:DeviceInfo";
                        }

                        uidproportiesID++;
                        dataGridView3.Rows.Add();
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                        // Only the value column stays editable, so the user can pick from the
                        // combo box that replaces this cell below.
                        dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = false;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "Identify";
                        // A combo box cell replaces the plain cell in column 2, and its two Items
                        // are the only texts it can show.
                        DataGridViewComboBoxCell identifyComboCell = new DataGridViewComboBoxCell();
                        identifyComboCell.Items.Add("[0x00] No");
                        identifyComboCell.Items.Add("[0x01] Yes");
                        dataGridView3.Rows[uidproportiesID - 1].Cells[2] = identifyComboCell;
                        // A value is set only for a stored identify of 0 or 1, and then it matches
                        // one of the two items exactly. Any other number, or no response, leaves
                        // the combo empty instead of holding a text missing from Items.
                        if (uidResponse.Identifystatus.Count > 0)
                        {
                            if (uidResponse.Identifystatus[0].identify == 0)
                                dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = "[0x00] No";
                            else if (uidResponse.Identifystatus[0].identify == 1)
                                dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = "[0x01] Yes";
                        }
                        dataGridView3.Rows[uidproportiesID - 1].Cells[3].Value = "[0x1000] Get:IdentifyDevice";

                        // DMX parameters
                        uidproportiesID++;
                        // The DMX rows start here; the universe comes from the node entry, while
                        // the rest depend on the UID's own responses.
                        dataGridView3.Rows.Add();
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                        // The low nibble of SwOut[0] goes into bits 0 to 3, the low nibble of Sub
                        // into bits 4 to 7, and the low nibble of SubH into bits 8 to 11. E.g.
                        // SubH 0, Sub 2 and SwOut[0] 0x13 give 0x03 | 0x20 = 0x23 = 35. The masks
                        // drop the higher bits of each source byte.
                        birlesikDeger = (uint)((item.SwOut[0] & 0x000f) | ((item.Sub << 4) & 0x00f0) | ((item.SubH << 8) & 0x0F00));
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "DMX Universe";
                        dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = birlesikDeger;

                        if (uidResponse.Device_Info.Count > 0)
                        {
                            uidproportiesID++;
                            dataGridView3.Rows.Add();
                            dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                            // Combined like the device model; e.g. DMX512_Start_AddressH 0x01 and
                            // L 0x00 give 256.
                            birlesikDeger = (uint)((uidResponse.Device_Info[0].DMX512_Start_AddressL & 0xFF) | ((uidResponse.Device_Info[0].DMX512_Start_AddressH << 8) & 0xFF00));
                            // Unlocked after the ReadOnly settings above, so the start address,
                            // and in the next block the personality value, are editable.
                            dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = false;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "DMX Start Address";
                            dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = birlesikDeger;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[3].Value = "[0x00F0] Get:DmxStartAddress";

                            uidproportiesID++;
                            dataGridView3.Rows.Add();
                            dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                            // The number on the DMX Personality row is built from the
                            // DMX512_Footprint bytes, low byte masked and high byte shifted left
                            // 8.
                            birlesikDeger = (uint)((uidResponse.Device_Info[0].DMX512_FootprintL & 0xFF) | ((uidResponse.Device_Info[0].DMX512_FootprintH << 8) & 0xFF00));
                            dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = false;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "DMX Personality";
                            dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = birlesikDeger;
                            dataGridView3.Rows[uidproportiesID - 1].Cells[3].Value = "[0x00E0] Get:DmxPersonality";
                        }

                        // Each threshold entry yields two editable rows, min then max, labelled
                        // with its port, so n entries add 2n rows in list order.
                        if (uidResponse.outputthresholds.Count > 0)
                        {
                            foreach (outputthreshold outputthreshold_read in uidResponse.outputthresholds)
                            {
                                uidproportiesID++;
                                dataGridView3.Rows.Add();
                                dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = false;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "Port " + outputthreshold_read.port + " Min Thresh Hold";
                                // The value is cast to int before it is stored, so the cell holds
                                // an int whatever the field's declared type.
                                dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = (int)outputthreshold_read.min;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = false;
                                // Column 3 gets MarkerOutputThreshold instead of a PID label, so
                                // every threshold row, min or max, carries the same tag.
                                dataGridView3.Rows[uidproportiesID - 1].Cells[3].Value = MarkerOutputThreshold;

                                uidproportiesID++;
                                dataGridView3.Rows.Add();
                                dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = false;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "Port " + outputthreshold_read.port + " Max Thresh Hold";
                                dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = (int)outputthreshold_read.max;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = false;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[3].Value = MarkerOutputThreshold;
                            }
                        }

                        // This list and the three after it are checked for null before Count, so a
                        // null list adds no rows. Each entry becomes one editable row.
                        if (uidResponse.ch5_Pwms != null && uidResponse.ch5_Pwms.Count > 0)
                        {
                            // k numbers the labels from 1 in list order, e.g. the third entry
                            // reads "CH5 PWM 3". It is separate from uidproportiesID, which counts
                            // all rows.
                            int k = 0;
                            foreach (ch5_pwm ch5_Pwm in uidResponse.ch5_Pwms)
                            {
                                uidproportiesID++;
                                dataGridView3.Rows.Add();
                                dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = false;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "CH5 PWM " + (k + 1);
                                dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = (int)ch5_Pwm.pwm;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[3].Value = MarkerCh5Pwm;
                                k++;
                            }
                        }

                        // One editable row per stored channel count entry, all tagged with
                        // MarkerChannelCount in column 3.
                        if (uidResponse.channelCounts != null && uidResponse.channelCounts.Count > 0)
                        {
                            foreach (channel_count channelCount in uidResponse.channelCounts)
                            {
                                uidproportiesID++;
                                dataGridView3.Rows.Add();
                                dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = false;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                                // Every entry gets the same label, so several channel count rows
                                // are told apart only by their row number in column 0.
                                dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "Channel Count";
                                dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = channelCount.count;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[3].Value = MarkerChannelCount;
                            }
                        }

                        if (uidResponse.gammaCorrections != null && uidResponse.gammaCorrections.Count > 0)
                        {
                            foreach (gamma_correction gammaCorrection in uidResponse.gammaCorrections)
                            {
                                uidproportiesID++;
                                dataGridView3.Rows.Add();
                                // The row is fetched once and reused, because column 2 is replaced
                                // by a new cell further down.
                                DataGridViewRow gammaRow = dataGridView3.Rows[uidproportiesID - 1];
                                gammaRow.Cells[0].ReadOnly = true;
                                gammaRow.Cells[1].ReadOnly = true;
                                gammaRow.Cells[3].ReadOnly = true;
                                gammaRow.Cells[0].Value = uidproportiesID;
                                gammaRow.Cells[1].Value = "Gamma Correction";

                                DataGridViewComboBoxCell gammaComboCell = CreateGammaComboCell();
                                string gammaText = FormatGammaDisplay(gammaCorrection.gamma);
                                // If the list from CreateGammaComboCell lacks the stored gamma
                                // text, that text is added, so the Value set next always matches
                                // an item; a combo value missing from Items raises DataError when
                                // the grid paints it.
                                if (!gammaComboCell.Items.Contains(gammaText))
                                    gammaComboCell.Items.Add(gammaText);
                                gammaComboCell.Value = gammaText;
                                gammaRow.Cells[2] = gammaComboCell;
                                // ReadOnly is set after the swap so that it applies to the combo
                                // cell now in the row, not to the cell it replaced.
                                gammaRow.Cells[2].ReadOnly = false;
                                gammaRow.Cells[3].Value = MarkerGammaCorrection;
                            }
                        }

                        // One editable row per stored PWM frequency entry, tagged with
                        // MarkerPwmFrequency.
                        if (uidResponse.pwmFrequencies != null && uidResponse.pwmFrequencies.Count > 0)
                        {
                            foreach (pwm_frequency pwmFrequency in uidResponse.pwmFrequencies)
                            {
                                uidproportiesID++;
                                dataGridView3.Rows.Add();
                                dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = false;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "PWM Frequency (100-90000 Hz)";
                                // The stored raw value counts hundreds of hertz, e.g. raw 25 shows
                                // 2500. The 100-90000 Hz range in the label is text only; nothing
                                // here checks it.
                                int frequencyHz = pwmFrequency.raw * 100;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = frequencyHz;
                                dataGridView3.Rows[uidproportiesID - 1].Cells[3].Value = MarkerPwmFrequency;
                            }
                        }

                        // The three communication counter rows follow and are always added,
                        // read-only.
                        uidproportiesID++;
                        dataGridView3.Rows.Add();
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "Short Message Count";
                        // Without a stored status response, the three counter rows are added with
                        // blank values.
                        if (uidResponse.Commsstatus.Count > 0)
                        {
                            // Index 0 is the high byte and index 1 the low byte, e.g. {0x00, 0x05}
                            // gives 5 and {0x01, 0x00} gives 256.
                            birlesikDeger = (uint)((uidResponse.Commsstatus[0].Short_Message[1] & 0xFF) | ((uidResponse.Commsstatus[0].Short_Message[0] << 8) & 0xFF00));
                            dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = birlesikDeger;
                        }

                        uidproportiesID++;
                        dataGridView3.Rows.Add();
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "Length Mismacth Count";
                        if (uidResponse.Commsstatus.Count > 0)
                        {
                            // The same byte order as the short message count: element 0 high,
                            // element 1 low.
                            birlesikDeger = (uint)((uidResponse.Commsstatus[0].Length_Mismatch[1] & 0xFF) | ((uidResponse.Commsstatus[0].Length_Mismatch[0] << 8) & 0xFF00));
                            dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = birlesikDeger;
                        }

                        uidproportiesID++;
                        dataGridView3.Rows.Add();
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[2].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[3].ReadOnly = true;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[0].Value = uidproportiesID;
                        dataGridView3.Rows[uidproportiesID - 1].Cells[1].Value = "Checksum Fail Count";
                        if (uidResponse.Commsstatus.Count > 0)
                        {
                            // The same byte order again, with the result left in birlesikDeger as
                            // the last value this handler writes there.
                            birlesikDeger = (uint)((uidResponse.Commsstatus[0].Checksum_Fail[1] & 0xFF) | ((uidResponse.Commsstatus[0].Checksum_Fail[0] << 8) & 0xFF00));
                            dataGridView3.Rows[uidproportiesID - 1].Cells[2].Value = birlesikDeger;
                        }

                        // Sensor rows
                        if (dataGridViewSensors != null)
                        {
                            // sensorRowIndex plays the role uidproportiesID plays above. It is
                            // incremented after each Add, so Rows[sensorRowIndex - 1] is the row
                            // just appended to the freshly cleared grid.
                            int sensorRowIndex = 0;
                            dataGridViewSensors.Rows.Clear();
                            // One row per stored sensor definition; the reading columns come from
                            // Sensor_Values, matched by sensor_number rather than by list
                            // position.
                            if (uidResponse.Sensor_Definitions != null && uidResponse.Sensor_Definitions.Count > 0)
                            {
                                foreach (sensor_definition def in uidResponse.Sensor_Definitions)
                                {
                                    dataGridViewSensors.Rows.Add();
                                    sensorRowIndex++;
                                    DataGridViewRow sRow = dataGridViewSensors.Rows[sensorRowIndex - 1];
                                    sRow.Cells[0].Value = def.sensor_number;
                                    sRow.Cells[1].Value = "\u21BB"; // ↻ refresh symbol
                                    // SafeAscii gets the description bytes and a fallback text
                                    // built from the sensor number, e.g. "Sensor 2" for sensor
                                    // number 2.
                                    sRow.Cells[2].Value = SafeAscii(def.description, string.Format("Sensor {0}", def.sensor_number));
                                    sRow.Cells[3].Value = GetSensorTypeName(def.sensor_type);
                                    // Range and normal limits come from the definition, and all
                                    // values go through FormatSensorValue with the definition's
                                    // unit, prefix and type. Columns 4 to 11 read range min,
                                    // normal min, lowest, present, highest, normal max, range max,
                                    // recorded.
                                    sRow.Cells[4].Value = FormatSensorValue(def.range_min, def.unit, def.prefix, def.sensor_type);
                                    sRow.Cells[5].Value = FormatSensorValue(def.normal_min, def.unit, def.prefix, def.sensor_type);
                                    var sVals = uidResponse.Sensor_Values;
                                    // Any checks for a match first, so FirstOrDefault below always
                                    // finds one. Without a reading, the four reading columns show
                                    // "-".
                                    if (sVals != null && sVals.Any(v => v.sensor_number == def.sensor_number))
                                    {
                                        var sval = sVals.FirstOrDefault(v => v.sensor_number == def.sensor_number);
                                        sRow.Cells[6].Value = FormatSensorValue(sval.lowest_value, def.unit, def.prefix, def.sensor_type);
                                        sRow.Cells[7].Value = FormatSensorValue(sval.present_value, def.unit, def.prefix, def.sensor_type);
                                        sRow.Cells[8].Value = FormatSensorValue(sval.highest_value, def.unit, def.prefix, def.sensor_type);
                                        sRow.Cells[11].Value = FormatSensorValue(sval.recorded_value, def.unit, def.prefix, def.sensor_type);
                                    }
                                    else
                                    {
                                        sRow.Cells[6].Value = "-";
                                        sRow.Cells[7].Value = "-";
                                        sRow.Cells[8].Value = "-";
                                        sRow.Cells[11].Value = "-";
                                    }
                                    sRow.Cells[9].Value = FormatSensorValue(def.normal_max, def.unit, def.prefix, def.sensor_type);
                                    sRow.Cells[10].Value = FormatSensorValue(def.range_max, def.unit, def.prefix, def.sensor_type);
                                    // Column 12 is set to "None" for every row, and
                                    // ApplySensorRowColor styles the finished row last.
                                    sRow.Cells[12].Value = "None";
                                    ApplySensorRowColor(sRow);
                                }
                            }
                            // Eğer Sensors sekmesi açıksa, detaylı sensör değerlerini tek tek iste (küçük sleep ile)
                            try
                            {
                                // The null checks keep the request loop from running when the tab
                                // control or its selection is missing, and the tab is matched by
                                // its caption, ignoring case. The empty catch around this block
                                // swallows any exception from building or sending requests; the
                                // grids already filled stay as they are.
                                if (tabControlParams != null && tabControlParams.SelectedTab != null)
                                {
                                    if (string.Equals(tabControlParams.SelectedTab.Text, "Sensors", StringComparison.OrdinalIgnoreCase))
                                    {
                                        if (uidResponse.Device_Info.Count > 0)
                                        {
                                            // Here the count is the 16-bit value from
                                            // Sensor_CountH and Sensor_CountL, e.g. H 0 and L 3
                                            // send requests for sensors 0, 1 and 2.
                                            int sensorCount = (uidResponse.Device_Info[0].Sensor_CountH << 8) | uidResponse.Device_Info[0].Sensor_CountL;
                                            for (int si = 0; si < sensorCount; si++)
                                            {
                                                // The single parameter byte is the sensor number.
                                                // The cast keeps only its low eight bits, so an
                                                // index of 256 would go out as 0.
                                                byte[] sPdata = new byte[] { (byte)si };
                                                // Each request is built by rdm_parameter for
                                                // SENSOR_VALUE, addressed to this node entry and
                                                // UID, then wrapped by CreateArtRDM with the node's
                                                // SubH, Sub and SwOut[0].
                                                rdm_Packet = rdm_parameter(rdm_properties.SENSOR_VALUE, item, uidResponse, sPdata, 0x20);
                                                // The node's IP bytes become text through the class
                                                // fields ipAddress and Ip on every pass. IPAddress
                                                // accepts only a 4- or 16-byte array.
                                                ipAddress = new System.Net.IPAddress(item.Ip);
                                                Ip = ipAddress.ToString();
                                                SendArtNetMessage(CreateArtRDM(0x32, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);
                                                // This pause runs on the thread that raised the
                                                // click, so the handler holds the form for
                                                // sensorCount × system_sleep_time milliseconds; e.g.
                                                // 3 sensors at 50 ms take 150 ms.
                                                Thread.Sleep(system_sleep_time);
                                            }
                                        }
                                    }
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
        }
    }
}
