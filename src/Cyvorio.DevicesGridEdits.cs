/*
 * Turns edits and clicks in the device grids into RDM requests carried in Art-Net packets. When a
 * cell in dataGridView2 is committed, the UID text in column 9 of its row is matched against every
 * UID in rdmmasterlist. For each match, a SET with the new value goes to that entry's IP address,
 * and after a pause a GET for the same parameter follows. Validation on columns 13 and 14 runs
 * before the commit and keeps text that is not an integer from being committed. A right-click on
 * dataGridView3 stores a row index, and the context menu handler later reads it to send a GET for
 * that row's parameter. Packet buffers, addresses and lengths are form fields shared by these
 * handlers, so each send overwrites the previous values.
 */
using System;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using static WindowsFormsApp1.rdmnode;
using Newtonsoft.Json;

namespace WindowsFormsApp1 {
    public partial class Cyvorio : Form
    {
        /// <summary>
        /// Only columns 11, 13 and 8 are handled, and only for data rows. The outer null check
        /// means a cell left empty sends nothing. Each branch follows the same sequence: a SET
        /// (command class 0x30) with the new data, a wait of system_sleep_time, then a GET (0x20)
        /// with no data for the same PID. The loops do not stop at the first match, so a UID listed
        /// under more than one master entry is written through each of those entries.
        /// </summary>
        private void dataGridView2_CellEndEdit(object sender, DataGridViewCellEventArgs e)//CLICK CHANGE COLUMN VALUES FOR DATAGRIDVIEW (IDENTIFY DEVICE,DIMMER CURVE CHANGE, PWM CHANGE, ETC)
        {
            if (dataGridView2.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null)
            {
                if (e.ColumnIndex == 11 && e.RowIndex != -1)
                {
                    // The loop walks an array copy of the list, so the list can change while
                    // packets are sent without breaking the enumeration.
                    foreach (var item in rdmmasterlist.ToArray())//RUN RDM MASTER LIST
                    {
                        if (item.UidList.Count != 0)//CHECK THAT THERE IS A UID DEVICE IN THE RDM MASTER LIST
                        {

                            foreach (var item_uid in item.UidList.ToArray())
                            {
                                // The UID text is the six UID bytes as upper-case hex with a colon
                                // after the second byte; bytes 12 34 56 78 9A BC give
                                // "1234:56789ABC". The match against column 9 below is an exact,
                                // case-sensitive comparison.
                                var concatenatedUid = $"{item_uid.Uid1:X2}{item_uid.Uid2:X2}:{item_uid.Uid3:X2}{item_uid.Uid4:X2}{item_uid.Uid5:X2}{item_uid.Uid6:X2}";
                                // Only these two exact option strings act; any other text in
                                // column 11 matches neither branch, and nothing is sent.
                                if (dataGridView2.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null && dataGridView2.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == "[0x01] Yes")//DEVICE SELECT YES VALUE
                                {
                                    if (dataGridView2.Rows[e.RowIndex].Cells[9].Value != null && dataGridView2.Rows[e.RowIndex].Cells[9].Value.ToString() == concatenatedUid)
                                    {
                                        byteDizi = new byte[] { 0x01 }; //identify on
                                        rdm_Packet = rdm_parameter(rdm_properties.IDENTIFY_DEVICE, item, item_uid, byteDizi, 0x30);//48
                                        ipAddress = new IPAddress(item.Ip);
                                        Ip = ipAddress.ToString();
                                        // Length is 49 for a request with no parameter data plus
                                        // one per payload byte, here 50; the GET below uses a
                                        // plain 49 because it carries no data.
                                        packet_len = 49 + byteDizi.Length;//IDENTIFY DEVICE ON PACKET SEND
                                        SendArtNetMessage(CreateArtRDM(packet_len, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);
                                        // The pause between SET and GET blocks the UI thread for
                                        // system_sleep_time once per matching device.
                                        Thread.Sleep(system_sleep_time);
                                        // A GET of the same PID with no data asks the device for
                                        // its current identify state.
                                        rdm_Packet = rdm_parameter(rdm_properties.IDENTIFY_DEVICE, item, item_uid, null, 0x20);//32
                                        SendArtNetMessage(CreateArtRDM(49, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);

                                    }
                                }
                                else if (dataGridView2.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null && dataGridView2.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == "[0x00] No")//DEVICE SELECT NO VALUE
                                {
                                    if (dataGridView2.Rows[e.RowIndex].Cells[9].Value != null && dataGridView2.Rows[e.RowIndex].Cells[9].Value.ToString() == concatenatedUid)
                                    {
                                        byteDizi = new byte[] { 0x00 }; //identify off
                                        rdm_Packet = rdm_parameter(rdm_properties.IDENTIFY_DEVICE, item, item_uid, byteDizi, 0x30);//48
                                        ipAddress = new IPAddress(item.Ip);
                                        Ip = ipAddress.ToString();
                                        packet_len = 49 + byteDizi.Length;//IDENTIFY DEVICE OFF PACKET SEND
                                        SendArtNetMessage(CreateArtRDM(packet_len, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);
                                        Thread.Sleep(system_sleep_time);
                                        rdm_Packet = rdm_parameter(rdm_properties.IDENTIFY_DEVICE, item, item_uid, null, 0x20);//32
                                        SendArtNetMessage(CreateArtRDM(49, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);
                                    }
                                }
                            }
                        }
                    }
                }
                else if (e.ColumnIndex == 13 && e.RowIndex != -1)
                {
                    foreach (var item in rdmmasterlist.ToArray())//RUN RDM MASTER LIST
                    {
                        if (item.UidList.Count != 0)//CHECK THAT THERE IS A UID DEVICE IN THE RDM MASTER LIST
                        {

                            foreach (var item_uid in item.UidList.ToArray())
                            {
                                var concatenatedUid = $"{item_uid.Uid1:X2}{item_uid.Uid2:X2}:{item_uid.Uid3:X2}{item_uid.Uid4:X2}{item_uid.Uid5:X2}{item_uid.Uid6:X2}";
                                if (dataGridView2.Rows[e.RowIndex].Cells[9].Value != null && dataGridView2.Rows[e.RowIndex].Cells[9].Value.ToString() == concatenatedUid)
                                {
                                    // The validating handler rejects non-integers and negative
                                    // numbers for this column, so Convert.ToUInt32 gets a value
                                    // it can read.
                                    if (!(Convert.ToUInt32(dataGridView2.Rows[e.RowIndex].Cells[e.ColumnIndex].Value) > 65535))
                                    {
                                        // Values up to 65535 convert directly; anything larger is
                                        // clamped to 65535, because Convert.ToUInt16 throws on
                                        // overflow.
                                        startaddress = BitConverter.GetBytes(Convert.ToUInt16(dataGridView2.Rows[e.RowIndex].Cells[e.ColumnIndex].Value));
                                    }
                                    else
                                    {
                                        startaddress = BitConverter.GetBytes((ushort)65535);
                                    }
                                    // BitConverter gives host byte order, little-endian on usual
                                    // Windows machines, so the reverse puts the high byte first.
                                    // For 300 (0x012C), {0x2C,0x01} becomes {0x01,0x2C}.
                                    Array.Reverse(startaddress);
                                    rdm_Packet = rdm_parameter(rdm_properties.DMX_START_ADDRESS, item, item_uid, startaddress, 0x30);
                                    ipAddress = new IPAddress(item.Ip);
                                    Ip = ipAddress.ToString();
                                    // Two address bytes make this 51.
                                    packet_len = 49 + startaddress.Length;//NEW START ADDRESS CHANGE PACKET SEND
                                    SendArtNetMessage(CreateArtRDM(packet_len, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);
                                    Thread.Sleep(system_sleep_time);
                                    rdm_Packet = rdm_parameter(rdm_properties.DMX_START_ADDRESS, item, item_uid, null, 0x20);
                                    SendArtNetMessage(CreateArtRDM(49, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);
                                }
                            }
                        }
                    }
                }
                else if (e.ColumnIndex == 8 && e.RowIndex != -1)
                {
                    foreach (var item in rdmmasterlist.ToArray())//RUN RDM MASTER LIST
                    {
                        if (item.UidList.Count != 0)//CHECK THAT THERE IS A UID DEVICE IN THE RDM MASTER LIST
                        {

                            foreach (var item_uid in item.UidList.ToArray())
                            {
                                // This branch writes the shared concatenatedUid field rather than
                                // a local, so the last UID compared stays in it after the handler
                                // returns.
                                concatenatedUid = $"{item_uid.Uid1:X2}{item_uid.Uid2:X2}:{item_uid.Uid3:X2}{item_uid.Uid4:X2}{item_uid.Uid5:X2}{item_uid.Uid6:X2}";
                                if (dataGridView2.Rows[e.RowIndex].Cells[9].Value != null && dataGridView2.Rows[e.RowIndex].Cells[9].Value.ToString() == concatenatedUid)
                                {
                                    // The outer check on the edited cell already holds here, since
                                    // the edited column is 8; if it failed, devicelabel would
                                    // still hold bytes from an earlier edit.
                                    if (dataGridView2.Rows[e.RowIndex].Cells[8].Value != null)
                                    {
                                        // UTF-8 can take several bytes per character, and the
                                        // packet length follows the byte count: "Café" is 4
                                        // characters but 5 bytes, giving a length of 54.
                                        devicelabel = Encoding.UTF8.GetBytes(dataGridView2.Rows[e.RowIndex].Cells[8].Value.ToString());
                                    }
                                    rdm_Packet = rdm_parameter(rdm_properties.DEVICE_LABEL, item, item_uid, devicelabel, 0x30);//48
                                    ipAddress = new IPAddress(item.Ip);
                                    Ip = ipAddress.ToString();
                                    packet_len = 49 + devicelabel.Length;//NEW DEVICE LABEL PACKET SEND
                                    SendArtNetMessage(CreateArtRDM(packet_len, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);
                                    Thread.Sleep(system_sleep_time);
                                    rdm_Packet = rdm_parameter(rdm_properties.DEVICE_LABEL, item, item_uid, null, 0x20);
                                    SendArtNetMessage(CreateArtRDM(49, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Columns 13 and 14 accept only values that int.TryParse reads, and column 13 no negative
        /// ones; the edit is blocked until the entry passes, and the row shows the error text.
        /// </summary>
        private void dataGridView2_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.ColumnIndex == 13 && e.RowIndex != -1)
            {
                 string enteredValue = e.FormattedValue.ToString();
                 int intValue;

                 // TryParse also fails on empty text and on values beyond int range, so clearing
                 // the cell or typing 3000000000 is rejected. A value such as 70000 passes here
                 // and is clamped to 65535 when the edit ends.
                 if (!int.TryParse(enteredValue, out intValue) || intValue < 0)
                 {
                      dataGridView2.Rows[e.RowIndex].ErrorText = "Sadece sayı girilebilir!";
                      // Cancelling keeps the cell in edit mode, so CellEndEdit never receives the
                      // rejected text.
                      e.Cancel = true;
                 }
            }
            else if (e.ColumnIndex == 14 && e.RowIndex != -1)
            {
                 string enteredValue = e.FormattedValue.ToString();
                 int intValue;

                 // Column 14 accepts negative integers; only text that does not parse is rejected.
                 if (!int.TryParse(enteredValue, out intValue))
                 {
                      dataGridView2.Rows[e.RowIndex].ErrorText = "Sadece sayı girilebilir!";
                      e.Cancel = true;
                 }
            }
        }

        /// <summary>
        /// Looks up the master entry and UID whose text matches row 8, column 2 of dataGridView3,
        /// so that grid needs at least nine rows. Matching ignores case, unlike the exact matches
        /// in the dataGridView2 handlers, and the first match wins. On false, both outputs keep
        /// their default values.
        /// </summary>
        private bool TryGetSelectedUid(out ArtnetReply item, out uid uidItem)
        {
            item = default(ArtnetReply);
            uidItem = default(uid);

            if (dataGridView3.Rows.Count <= 8)
            {
                return false;
            }

            var selectedUid = dataGridView3.Rows[8].Cells[2].Value?.ToString();
            if (string.IsNullOrWhiteSpace(selectedUid))
            {
                return false;
            }

            foreach (var candidateItem in rdmmasterlist)
            {
                // Entries with no UID list are skipped.
                if (candidateItem.UidList == null)
                {
                    continue;
                }

                foreach (var candidateUid in candidateItem.UidList)
                {
                    var concatenatedUid = $"{candidateUid.Uid1:X2}{candidateUid.Uid2:X2}:{candidateUid.Uid3:X2}{candidateUid.Uid4:X2}{candidateUid.Uid5:X2}{candidateUid.Uid6:X2}";
                    if (string.Equals(concatenatedUid, selectedUid, StringComparison.OrdinalIgnoreCase))
                    {
                        item = candidateItem;
                        uidItem = candidateUid;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Sends a SET of pid with payload to the entry's address, waits system_sleep_time, then
        /// sends a GET of the same pid with no data. This is the sequence the CellEndEdit branches
        /// spell out inline. The address here is held in locals, but the shared rdm_Packet field is
        /// still overwritten.
        /// </summary>
        private void SendRdmSetAndRefresh(rdm_properties pid, ArtnetReply item, uid uidItem, byte[] payload)
        {
            if (payload == null)
            {
                // A null payload becomes an empty array, so payload.Length works and the SET
                // length is 49.
                payload = new byte[0];
            }

            rdm_Packet = rdm_parameter(pid, item, uidItem, payload, 0x30);
            var ip = new IPAddress(item.Ip);
            var ipString = ip.ToString();

            var setPacketLen = 49 + payload.Length;
            SendArtNetMessage(CreateArtRDM(setPacketLen, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), ipString);

            Thread.Sleep(system_sleep_time);

            rdm_Packet = rdm_parameter(pid, item, uidItem, null, 0x20);
            SendArtNetMessage(CreateArtRDM(49, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), ipString);
        }

        /// <summary>
        /// Acts on right-clicks only. It selects the row under the pointer and stores its index in
        /// rightClickedParamsRowIndex, which ParamsContextMenu_GetParameter_Click reads later.
        /// </summary>
        private void dataGridView3_MouseDownSelectRow(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button != MouseButtons.Right)
                {
                    return;
                }

                var hit = dataGridView3.HitTest(e.X, e.Y);
                // HitTest gives -1 for header and empty-area clicks, so those keep the earlier
                // selection and stored index.
                if (hit.RowIndex < 0)
                {
                    return;
                }

                dataGridView3.ClearSelection();
                dataGridView3.Rows[hit.RowIndex].Selected = true;
                rightClickedParamsRowIndex = hit.RowIndex;
            }
            catch { }
        }

        /// <summary>
        /// Sends only a GET for the parameter in the right-clicked row of dataGridView3, addressed
        /// to the UID in the current row of dataGridView2. Any exception ends the handler without a
        /// message.
        /// </summary>
        private void ParamsContextMenu_GetParameter_Click(object sender, EventArgs e)
        {
            try
            {
                // The stored index is checked again, because the grid's rows may have changed
                // since the right-click.
                if (rightClickedParamsRowIndex < 0 || rightClickedParamsRowIndex >= dataGridView3.Rows.Count) return;
                if (dataGridView2 == null || dataGridView2.CurrentRow == null) return;

                var uidText = dataGridView2.CurrentRow.Cells[9].Value?.ToString();
                if (string.IsNullOrEmpty(uidText)) return;

                var pidCell = dataGridView3.Rows[rightClickedParamsRowIndex].Cells[3].Value;
                var pidText = pidCell != null ? pidCell.ToString() : null;

                ushort pvalue = 0;
                bool parsed = false;
                if (!string.IsNullOrEmpty(pidText))
                {
                    // For a cell such as "[0x1234] X", start is 0 and end is 7. The substring is
                    // "0x1234", which parses to 0x1234. A ']' that comes before "[0x" makes the
                    // range check fail, and the name is used instead.
                    int start = pidText.IndexOf("[0x", StringComparison.OrdinalIgnoreCase);
                    int end = pidText.IndexOf(']');
                    if (start >= 0 && end > start + 1)
                    {
                        var hexText = pidText.Substring(start + 1, end - start - 1);
                        // HexNumber parsing does not accept a "0x" prefix, hence the Replace; text
                        // that is not hex, or is above FFFF, fails and falls back to the name.
                        parsed = ushort.TryParse(hexText.Replace("0x", ""), System.Globalization.NumberStyles.HexNumber, null, out pvalue);
                    }
                }

                rdm_properties prop;
                // The name lookup runs when there is no readable bracketed PID, or when the PID is
                // not one that TryMapPidToProperty knows. Names must match exactly, ignoring case,
                // except that any name containing "Identify" maps to IDENTIFY_DEVICE. An unknown
                // name returns without sending.
                if (!parsed || !TryMapPidToProperty(pvalue, out prop))
                {
                    // Fallback to label mapping
                    var nameText = dataGridView3.Rows[rightClickedParamsRowIndex].Cells[1].Value?.ToString() ?? string.Empty;
                    if (nameText.Equals("Device Label", StringComparison.OrdinalIgnoreCase)) prop = rdm_properties.DEVICE_LABEL;
                    else if (nameText.Equals("Device Info", StringComparison.OrdinalIgnoreCase)) prop = rdm_properties.DEVICE_INFO;
                    else if (nameText.Equals("Manufacturer Label", StringComparison.OrdinalIgnoreCase)) prop = rdm_properties.MANUFACTURER_LABEL;
                    else if (nameText.Equals("DMX Start Address", StringComparison.OrdinalIgnoreCase)) prop = rdm_properties.DMX_START_ADDRESS;
                    else if (nameText.Equals("DMX Personality", StringComparison.OrdinalIgnoreCase)) prop = rdm_properties.DMX_PERSONALITY;
                    else if (nameText.IndexOf("Identify", StringComparison.OrdinalIgnoreCase) >= 0) prop = rdm_properties.IDENTIFY_DEVICE;
                    else if (nameText.Equals("Channel Count", StringComparison.OrdinalIgnoreCase)) prop = rdm_properties.CHANNEL_COUNT;
                    else if (nameText.Equals("Gamma Correction", StringComparison.OrdinalIgnoreCase)) prop = rdm_properties.GAMMA_CORRECTION;
                    else if (nameText.Equals("PWM Frequency (100-90000 Hz)", StringComparison.OrdinalIgnoreCase)) prop = rdm_properties.PWM_FREQUENCY;
                    else return;
                }

                foreach (var item in rdmmasterlist)
                {
                    foreach (var uid in item.UidList)
                    {
                        var concatenatedUid = $"{uid.Uid1:X2}{uid.Uid2:X2}:{uid.Uid3:X2}{uid.Uid4:X2}{uid.Uid5:X2}{uid.Uid6:X2}";
                        // This comparison is case-sensitive. Only the first matching UID across
                        // all entries gets the GET, and the method then returns.
                        if (concatenatedUid == uidText)
                        {
                            rdm_Packet = rdm_parameter(prop, item, uid, null, 0x20);
                            ipAddress = new IPAddress(item.Ip);
                            Ip = ipAddress.ToString();
                            SendArtNetMessage(CreateArtRDM(49, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);
                            return;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Accepts only the twelve PIDs listed, returning the enum member whose ushort value equals
        /// pid; any other value gives false and the default member.
        /// ParamsContextMenu_GetParameter_Click treats false as a cue to match by name.
        /// </summary>
        private bool TryMapPidToProperty(ushort pid, out rdm_properties property)
        {
            switch (pid)
            {
                case (ushort)rdm_properties.DEVICE_LABEL:
                    property = rdm_properties.DEVICE_LABEL; return true;
                case (ushort)rdm_properties.DEVICE_INFO:
                    property = rdm_properties.DEVICE_INFO; return true;
                case (ushort)rdm_properties.DEVICE_MODEL_DESCRIPTION:
                    property = rdm_properties.DEVICE_MODEL_DESCRIPTION; return true;
                case (ushort)rdm_properties.MANUFACTURER_LABEL:
                    property = rdm_properties.MANUFACTURER_LABEL; return true;
                case (ushort)rdm_properties.DMX_PERSONALITY:
                    property = rdm_properties.DMX_PERSONALITY; return true;
                case (ushort)rdm_properties.DMX_START_ADDRESS:
                    property = rdm_properties.DMX_START_ADDRESS; return true;
                case (ushort)rdm_properties.IDENTIFY_DEVICE:
                    property = rdm_properties.IDENTIFY_DEVICE; return true;
                case (ushort)rdm_properties.OUTPUT_THRESHOLD:
                    property = rdm_properties.OUTPUT_THRESHOLD; return true;
                case (ushort)rdm_properties.CH5_PWM:
                    property = rdm_properties.CH5_PWM; return true;
                case (ushort)rdm_properties.CHANNEL_COUNT:
                    property = rdm_properties.CHANNEL_COUNT; return true;
                case (ushort)rdm_properties.GAMMA_CORRECTION:
                    property = rdm_properties.GAMMA_CORRECTION; return true;
                case (ushort)rdm_properties.PWM_FREQUENCY:
                    property = rdm_properties.PWM_FREQUENCY; return true;
                default:
                    property = default(rdm_properties);
                    return false;
            }
        }
    }
}
