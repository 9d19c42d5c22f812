/*
 * Turns an edit in the value column of dataGridView3 into network requests for the device whose
 * UID text sits in row 8's value cell. CellValidating runs first and rejects or flags bad text for
 * each parameter row, which is recognised by its name in column 1 or by a marker string in column
 * 3. CellEndEdit then picks the same kind of row and builds a byte payload. The Identify, start
 * address, label, threshold and CH5 branches scan rdmmasterlist, build a packet with
 * rdm_parameter, wrap it with CreateArtRDM and send it with SendArtNetMessage, then pause and send
 * a second request that carries no data. The channel count, gamma and PWM frequency branches clamp
 * the value, write it back into the cell, and pass a payload to SendRdmSetAndRefresh. Form fields
 * such as rdm_Packet, byteDizi, Ip and packet_len are shared scratch state that each branch
 * overwrites before use.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;

using System.Net.Sockets;
using System.Linq;
using System.Threading;
using System.Net;

using static System.Net.WebRequestMethods;
using Label = System.Windows.Forms.Label;
using static WindowsFormsApp1.rdmnode;
using System.Text;
using System.Globalization;

namespace WindowsFormsApp1
{
    public partial class Cyvorio : Form
    {
        /// <summary>
        /// Only the value column (index 2) triggers sending. Identify, DMX Start Address and Device
        /// Label are matched by the name in column 1; the remaining kinds are matched by the marker
        /// in column 3. The first match wins, so a row matching one of the first three names never
        /// reaches the marker checks.
        /// </summary>
        private void dataGridView3_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            {
                // e.RowIndex is -1 for the column header row, which has no value to send.
                if (e.ColumnIndex == 2 && e.RowIndex != -1)
                {
                    // An empty value cell sends nothing, whatever kind of parameter the row holds.
                    if (dataGridView3.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null)
                    {
                        // labelCellValue is null when column 3 is empty, and string.Equals then
                        // reports a match only against another null.
                        var labelCellValue = dataGridView3.Rows[e.RowIndex].Cells[3].Value?.ToString();
                        if (dataGridView3.Rows[e.RowIndex].Cells[1].Value != null && dataGridView3.Rows[e.RowIndex].Cells[1].Value.ToString() == "Identify") //IDENTIFY
                        {
                            // Every device and every UID under it is checked against row 8. The
                            // loops run over array copies, so a device list that changes during a
                            // send does not break the enumeration. A device with an empty UidList
                            // is skipped.
                            foreach (var item in rdmmasterlist.ToArray())
                            {
                                if (item.UidList.Count != 0)
                                {
                                    foreach (var item2 in item.UidList.ToArray())
                                    {
                                        // Formats the six UID bytes as two hex digits each, with a
                                        // colon after the second byte; bytes
                                        // 0x12,0x34,0x56,0x78,0x9A,0xBC give "1234:56789ABC", the
                                        // same text that row 8 is compared against.
                                        string uidText = item2.Uid1.ToString("X2") + item2.Uid2.ToString("X2") + ":" + item2.Uid3.ToString("X2") + item2.Uid4.ToString("X2") + item2.Uid5.ToString("X2") + item2.Uid6.ToString("X2");
                                        // The Yes and No texts are compared exactly, so any other
                                        // text in the cell sends nothing for Identify.
                                        if (dataGridView3.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null && dataGridView3.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == "[0x01] Yes")
                                        {
                                            // Only the UID whose formatted text equals row 8's
                                            // value cell is addressed; if two devices list that
                                            // same UID, each receives the packets.
                                            if (dataGridView3.Rows[8].Cells[2].Value != null && dataGridView3.Rows[8].Cells[2].Value.ToString() == uidText)
                                            {
                                                // A one-byte payload, 0x01 for Yes, so packet_len
                                                // becomes 49 + 1 = 50.
                                                byteDizi = new byte[] { 0x01 };
                                                // The call with 48 carries the payload. The request
                                                // after the pause passes null with 32 and is sent
                                                // with a length of 49, which is the 49 base with a
                                                // zero-length payload.
                                                rdm_Packet = rdm_parameter(rdm_properties.IDENTIFY_DEVICE, item, item2, byteDizi, 48);
                                                ipAddress = new IPAddress(item.Ip);
                                                Ip = ipAddress.ToString();
                                                packet_len = 49 + byteDizi.Length;
                                                // The packet goes to the device's IP address and
                                                // uses its first output port, SwOut[0], together
                                                // with the SubH and Sub values from the same device
                                                // record.
                                                SendArtNetMessage(CreateArtRDM(packet_len, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);
                                                // Thread.Sleep counts in milliseconds and runs on
                                                // the UI thread here, so the grid does not respond
                                                // for system_sleep_time between the two sends.
                                                System.Threading.Thread.Sleep(Cyvorio.system_sleep_time);
                                                // The second request follows the first on the same
                                                // device and UID, after the pause.
                                                rdm_Packet = rdm_parameter(rdm_properties.IDENTIFY_DEVICE, item, item2, null, 32);
                                                ipAddress = new IPAddress(item.Ip);
                                                Ip = ipAddress.ToString();
                                                SendArtNetMessage(CreateArtRDM(49, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);
                                            }
                                        }
                                        else if (dataGridView3.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null && dataGridView3.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString() == "[0x00] No")
                                        {
                                            if (dataGridView3.Rows[8].Cells[2].Value != null && dataGridView3.Rows[8].Cells[2].Value.ToString() == uidText)
                                            {
                                                // No sends a single 0x00 byte and uses the same
                                                // two-request sequence as Yes.
                                                byteDizi = new byte[] { 0x00 };
                                                rdm_Packet = rdm_parameter(rdm_properties.IDENTIFY_DEVICE, item, item2, byteDizi, 48);
                                                ipAddress = new IPAddress(item.Ip);
                                                Ip = ipAddress.ToString();
                                                packet_len = 49 + byteDizi.Length;
                                                SendArtNetMessage(CreateArtRDM(packet_len, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);
                                                System.Threading.Thread.Sleep(Cyvorio.system_sleep_time);
                                                // Reuses Ip, which was set from item.Ip a few lines
                                                // above for this same device.
                                                rdm_Packet = rdm_parameter(rdm_properties.IDENTIFY_DEVICE, item, item2, null, 32);
                                                SendArtNetMessage(CreateArtRDM(49, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (dataGridView3.Rows[e.RowIndex].Cells[1].Value != null && dataGridView3.Rows[e.RowIndex].Cells[1].Value.ToString() == "DMX Start Address") //DMX START ADDRESS
                        {
                            foreach (var item in rdmmasterlist.ToArray())
                            {
                                if (item.UidList.Count != 0)
                                {
                                    foreach (var item2 in item.UidList.ToArray())
                                    {
                                        concatenatedUid = item2.Uid1.ToString("X2") + item2.Uid2.ToString("X2") + ":" + item2.Uid3.ToString("X2") + item2.Uid4.ToString("X2") + item2.Uid5.ToString("X2") + item2.Uid6.ToString("X2");
                                        // Same UID match as Identify, but without the null guard
                                        // on row 8.
                                        if (dataGridView3.Rows[8].Cells[2].Value.ToString() == concatenatedUid)
                                        {
                                            // Values above 65535 are clamped to 65535. Negative and
                                            // non-numeric values are refused by CellValidating.
                                            if (!(System.Convert.ToUInt32(dataGridView3.Rows[e.RowIndex].Cells[e.ColumnIndex].Value) > 65535))
                                            {
                                                // The check above keeps the value at or below 65535,
                                                // so the conversion to UInt16 fits.
                                                startaddress = BitConverter.GetBytes(System.Convert.ToUInt16(dataGridView3.Rows[e.RowIndex].Cells[e.ColumnIndex].Value));
                                            }
                                            else
                                            {
                                                startaddress = BitConverter.GetBytes((ushort)65535);

                                            }
                                            // BitConverter writes the low byte first on a
                                            // little-endian host, so the reversal puts the high
                                            // byte first; 300 (0x012C) goes out as {0x01, 0x2C}.
                                            Array.Reverse(startaddress);
                                            rdm_Packet = rdm_parameter(rdm_properties.DMX_START_ADDRESS, item, item2, startaddress, 48);
                                            ipAddress = new IPAddress(item.Ip);
                                            Ip = ipAddress.ToString();
                                            // The start address is always two bytes, so packet_len
                                            // is 51.
                                            packet_len = 49 + startaddress.Length;
                                            SendArtNetMessage(CreateArtRDM(packet_len, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);
                                            System.Threading.Thread.Sleep(Cyvorio.system_sleep_time);
                                            rdm_Packet = rdm_parameter(rdm_properties.DMX_START_ADDRESS, item, item2, null, 32);
                                            SendArtNetMessage(CreateArtRDM(49, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);
                                        }
                                    }
                                }
                            }
                        }
                        else if (dataGridView3.Rows[e.RowIndex].Cells[1].Value.ToString() == "Device Label") //DEVICE LABEL
                        {
                            foreach (var item in rdmmasterlist.ToArray())
                            {
                                if (item.UidList.Count != 0)
                                {
                                    foreach (var item2 in item.UidList.ToArray())
                                    {
                                        concatenatedUid = item2.Uid1.ToString("X2") + item2.Uid2.ToString("X2") + ":" + item2.Uid3.ToString("X2") + item2.Uid4.ToString("X2") + item2.Uid5.ToString("X2") + item2.Uid6.ToString("X2");

                                        if (dataGridView3.Rows[8].Cells[2].Value.ToString() == concatenatedUid)
                                        {
                                            // The label text is sent as UTF-8 with no length limit
                                            // applied here. The byte count can exceed the
                                            // character count: "Ünite" has five characters but six
                                            // bytes, giving a packet_len of 55.
                                            devicelabel = Encoding.UTF8.GetBytes(dataGridView3.Rows[e.RowIndex].Cells[2].Value.ToString());

                                            rdm_Packet = rdm_parameter(rdm_properties.DEVICE_LABEL, item, item2, devicelabel, 48);
                                            ipAddress = new IPAddress(item.Ip);
                                            Ip = ipAddress.ToString();
                                            packet_len = 49 + devicelabel.Length;
                                            SendArtNetMessage(CreateArtRDM(packet_len, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);
                                            System.Threading.Thread.Sleep(Cyvorio.system_sleep_time);
                                            rdm_Packet = rdm_parameter(rdm_properties.DEVICE_LABEL, item, item2, null, 32);
                                            SendArtNetMessage(CreateArtRDM(49, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);
                                        }
                                    }
                                }
                            }
                        }
                        else if (string.Equals(labelCellValue, MarkerOutputThreshold, StringComparison.Ordinal))
                        {
                            foreach (var item in rdmmasterlist.ToArray())
                            {
                                if (item.UidList.Count != 0)
                                {
                                    foreach (var item2 in item.UidList.ToArray())
                                    {
                                        concatenatedUid = item2.Uid1.ToString("X2") + item2.Uid2.ToString("X2") + ":" + item2.Uid3.ToString("X2") + item2.Uid4.ToString("X2") + item2.Uid5.ToString("X2") + item2.Uid6.ToString("X2");
                                        if (dataGridView3.Rows[8].Cells[2].Value.ToString() == concatenatedUid)
                                        {
                                            // Editing any one threshold row sends the values of
                                            // all threshold rows together, in grid order.
                                            byteList = new List<Byte>();
                                            // Collects every row whose column 3 marker equals
                                            // MarkerOutputThreshold; rows holding 10, 20 and 30
                                            // give the payload {10, 20, 30}.
                                            for (int i = 0; i < dataGridView3.RowCount; i++)
                                            {
                                                if (string.Equals(dataGridView3.Rows[i].Cells[3].Value?.ToString(), MarkerOutputThreshold, StringComparison.Ordinal))
                                                {
                                                    // Only the low byte of the UInt16 is kept;
                                                    // CellValidating refuses edits outside 0-255, so the
                                                    // low byte is the whole value.
                                                    byteList.Add(BitConverter.GetBytes(System.Convert.ToUInt16(dataGridView3.Rows[i].Cells[2].Value))[0]);
                                                }
                                            }
                                            // The payload length equals the number of threshold
                                            // rows, so three rows give a packet_len of 52.
                                            byteDizi = byteList.ToArray();
                                            rdm_Packet = rdm_parameter(rdm_properties.OUTPUT_THRESHOLD, item, item2, byteDizi, 48);
                                            ipAddress = new IPAddress(item.Ip);
                                            Ip = ipAddress.ToString();
                                            packet_len = 49 + byteDizi.Length;
                                            SendArtNetMessage(CreateArtRDM(packet_len, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);
                                            System.Threading.Thread.Sleep(Cyvorio.system_sleep_time);
                                            rdm_Packet = rdm_parameter(rdm_properties.OUTPUT_THRESHOLD, item, item2, null, 32);
                                            SendArtNetMessage(CreateArtRDM(49, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);
                                        }
                                    }
                                }
                            }
                        }
                        else if (string.Equals(labelCellValue, MarkerCh5Pwm, StringComparison.Ordinal))
                        {
                            foreach (var item in rdmmasterlist.ToArray())
                            {
                                if (item.UidList.Count != 0)
                                {
                                    foreach (var item2 in item.UidList.ToList())
                                    {
                                        concatenatedUid = item2.Uid1.ToString("X2") + item2.Uid2.ToString("X2") + ":" + item2.Uid3.ToString("X2") + item2.Uid4.ToString("X2") + item2.Uid5.ToString("X2") + item2.Uid6.ToString("X2");
                                        if (dataGridView3.Rows[8].Cells[2].Value.ToString() == concatenatedUid)
                                        {
                                            // As with the threshold, every row marked MarkerCh5Pwm
                                            // is gathered into one payload in grid order.
                                            byteList = new List<Byte>();
                                            for (int i = 0; i < dataGridView3.RowCount; i++)
                                            {
                                                if (string.Equals(dataGridView3.Rows[i].Cells[3].Value?.ToString(), MarkerCh5Pwm, StringComparison.Ordinal))
                                                {
                                                    // A null cell leaves value at 0. Text that
                                                    // Convert.ToInt32 cannot read throws and is caught
                                                    // below, which also gives 0.
                                                    int value = 0;
                                                    try
                                                    {
                                                        var raw = dataGridView3.Rows[i].Cells[2].Value;
                                                        if (raw != null)
                                                        {
                                                            value = Convert.ToInt32(raw);
                                                        }
                                                    }
                                                    catch
                                                    {
                                                        value = 0;
                                                    }

                                                    // Clamps to 0-100, so 150 becomes 100 and -5 becomes
                                                    // 0. CellValidating normally refuses such input
                                                    // before it gets here.
                                                    if (value < 0) value = 0;
                                                    if (value > 100) value = 100;
                                                    // Writes the clamped number back into every CH5 row
                                                    // it reads, not only the edited one, so the grid
                                                    // shows exactly what is sent.
                                                    dataGridView3.Rows[i].Cells[2].Value = value;
                                                    // After clamping the value lies within 0-100, so the
                                                    // byte cast keeps it whole.
                                                    byteList.Add((byte)value);
                                                }
                                            }
                                            byteDizi = byteList.ToArray();
                                            rdm_Packet = rdm_parameter(rdm_properties.CH5_PWM, item, item2, byteDizi, 48);
                                            ipAddress = new IPAddress(item.Ip);
                                            Ip = ipAddress.ToString();
                                            packet_len = 49 + byteDizi.Length;
                                            SendArtNetMessage(CreateArtRDM(packet_len, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);
                                            System.Threading.Thread.Sleep(Cyvorio.system_sleep_time);
                                            rdm_Packet = rdm_parameter(rdm_properties.CH5_PWM, item, item2, null, 32);
                                            SendArtNetMessage(CreateArtRDM(49, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);
                                        }
                                    }
                                }
                            }
                        }
                        else if (string.Equals(labelCellValue, MarkerChannelCount, StringComparison.Ordinal))
                        {
                            ArtnetReply selectedDevice;
                            uid selectedUid;
                            // When TryGetSelectedUid reports false, the method returns with the
                            // edited value left in the cell and nothing sent.
                            if (!TryGetSelectedUid(out selectedDevice, out selectedUid))
                            {
                                return;
                            }

                            // int.TryParse fails on null or non-numeric text; the row then gets
                            // error text and the method returns without sending.
                            if (!int.TryParse(dataGridView3.Rows[e.RowIndex].Cells[2].Value?.ToString(), out var rawChannelValue))
                            {
                                dataGridView3.Rows[e.RowIndex].ErrorText = "Lütfen 1-4 arasında bir sayı girin.";
                                dataGridView3.CancelEdit();
                                return;
                            }

                            // Clamps to 1-4, so 7 becomes 4 and 0 becomes 1; the clamped number is
                            // written back so the cell matches the byte that is sent.
                            rawChannelValue = Math.Max(1, Math.Min(4, rawChannelValue));
                            dataGridView3.Rows[e.RowIndex].Cells[2].Value = rawChannelValue;
                            dataGridView3.Rows[e.RowIndex].ErrorText = string.Empty;

                            // The channel count goes out as a single byte in the range 1-4.
                            byte[] payload = new byte[] { (byte)rawChannelValue };
                            SendRdmSetAndRefresh(rdm_properties.CHANNEL_COUNT, selectedDevice, selectedUid, payload);
                        }
                        else if (string.Equals(labelCellValue, MarkerGammaCorrection, StringComparison.Ordinal))
                        {
                            ArtnetReply selectedDevice;
                            uid selectedUid;
                            if (!TryGetSelectedUid(out selectedDevice, out selectedUid))
                            {
                                return;
                            }

                            // Empty or whitespace-only text is refused before any parsing is
                            // attempted.
                            var rawGammaText = dataGridView3.Rows[e.RowIndex].Cells[2].Value?.ToString();
                            if (string.IsNullOrWhiteSpace(rawGammaText))
                            {
                                dataGridView3.Rows[e.RowIndex].ErrorText = "Lütfen bir gamma değeri seçin.";
                                dataGridView3.CancelEdit();
                                return;
                            }

                            // Invariant parsing is tried first so "1.8" works. NumberStyles.Float
                            // has no thousands separator, so "1,8" fails that pass and is then
                            // read with the current culture, which gives 1.8 where the comma is
                            // the decimal mark.
                            if (!double.TryParse(rawGammaText, NumberStyles.Float, CultureInfo.InvariantCulture, out double gammaValue)
                                && !double.TryParse(rawGammaText, NumberStyles.Float, CultureInfo.CurrentCulture, out gammaValue))
                            {
                                dataGridView3.Rows[e.RowIndex].ErrorText = "Geçersiz gamma değeri.";
                                dataGridView3.CancelEdit();
                                return;
                            }

                            // Clamps before scaling, so 3.5 becomes 2.8 and 0.5 becomes 1.0.
                            gammaValue = Math.Max(1.0, Math.Min(2.8, gammaValue));
                            // Scales to tenths and rounds halves upward: 2.25 becomes 22.5, which
                            // rounds to 23.
                            int gammaInt = (int)Math.Round(gammaValue * 10.0, MidpointRounding.AwayFromZero);
                            // These bounds repeat the 10-28 range after rounding, so the byte sent
                            // always lies within it.
                            if (gammaInt < 10) gammaInt = 10;
                            if (gammaInt > 28) gammaInt = 28;

                            // The display text is rebuilt from the rounded integer with the
                            // invariant culture, so 23 shows as "2.3" whatever the user typed.
                            string gammaDisplay = (gammaInt / 10.0).ToString("0.0", CultureInfo.InvariantCulture);
                            var gammaCombo = dataGridView3.Rows[e.RowIndex].Cells[2] as DataGridViewComboBoxCell;
                            if (gammaCombo != null)
                            {
                                // A combo cell whose value is not among its Items raises the
                                // grid's DataError, so a missing step such as "2.3" is added
                                // before it is assigned.
                                if (!gammaCombo.Items.Contains(gammaDisplay))
                                {
                                    gammaCombo.Items.Add(gammaDisplay);
                                }
                                gammaCombo.Value = gammaDisplay;
                            }
                            else
                            {
                                dataGridView3.Rows[e.RowIndex].Cells[2].Value = gammaDisplay;
                            }

                            dataGridView3.Rows[e.RowIndex].ErrorText = string.Empty;

                            // The gamma byte is ten times the value, from 10 for 1.0 to 28 for
                            // 2.8.
                            byte[] payload = new byte[] { (byte)gammaInt };
                            SendRdmSetAndRefresh(rdm_properties.GAMMA_CORRECTION, selectedDevice, selectedUid, payload);
                        }
                        else if (string.Equals(labelCellValue, MarkerPwmFrequency, StringComparison.Ordinal))
                        {
                            ArtnetReply selectedDevice;
                            uid selectedUid;
                            if (!TryGetSelectedUid(out selectedDevice, out selectedUid))
                            {
                                return;
                            }

                            // A null cell becomes an empty string, which long.TryParse refuses.
                            var rawValueText = dataGridView3.Rows[e.RowIndex].Cells[2].Value?.ToString() ?? string.Empty;
                            if (!long.TryParse(rawValueText, out var rawValue))
                            {
                                dataGridView3.Rows[e.RowIndex].ErrorText = "Lütfen 100-90000 arasında bir sayı girin.";
                                dataGridView3.CancelEdit();
                                return;
                            }

                            // Clamps to 100-90000, so 95000 becomes 90000 and 50 becomes 100.
                            // Parsing as long lets very large input reach the clamp instead of
                            // failing to parse.
                            int clamped = (int)Math.Max(100, Math.Min(90000, rawValue));

                            // The cell keeps the full clamped number, although the byte pair below
                            // carries only hundreds.
                            dataGridView3.Rows[e.RowIndex].Cells[2].Value = clamped;
                            dataGridView3.Rows[e.RowIndex].ErrorText = string.Empty;

                            // Integer division drops the last two digits, so 12345 and 12300 both
                            // become 123. The 1-900 bounds repeat the range implied by the clamp.
                            int pwmUnits = clamped / 100;
                            if (pwmUnits < 1) pwmUnits = 1;
                            if (pwmUnits > 900) pwmUnits = 900;

                            ushort encoded = (ushort)pwmUnits;
                            // Sent high byte first: 123 gives {0x00, 0x7B}, and 90000 gives 900,
                            // which is {0x03, 0x84}.
                            byte[] payload = new byte[] { (byte)(encoded >> 8), (byte)(encoded & 0xFF) };
                            SendRdmSetAndRefresh(rdm_properties.PWM_FREQUENCY, selectedDevice, selectedUid, payload);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rejects bad input before CellEndEdit runs. Setting e.Cancel keeps the editor open.
        /// Label is not checked here.
        /// </summary>
        private void dataGridView3_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Runs before CellEndEdit for the same value column and non-header rows;
            // e.FormattedValue holds the text typed in the editor.
            if (e.ColumnIndex == 2 && e.RowIndex != -1)
            {
                var row = dataGridView3.Rows[e.RowIndex];
                // Reads the same column 3 marker that CellEndEdit uses to pick a branch.
                var labelCellValue = row?.Cells?[3]?.Value?.ToString();
                if (string.Equals(labelCellValue, MarkerCh5Pwm, StringComparison.Ordinal))
                {
                    string input = e.FormattedValue?.ToString() ?? string.Empty;
                    // Empty text, decimals such as "50.5" and numbers outside 0-100 are refused,
                    // so CellEndEdit receives a clean integer.
                    if (!int.TryParse(input, out int value) || value < 0 || value > 100)
                    {
                        row.ErrorText = "Lütfen 0-100 arasında bir sayı girin.";
                        e.Cancel = true;
                    }
                    else
                    {
                        row.ErrorText = string.Empty;
                    }
                }
                else if (string.Equals(labelCellValue, MarkerChannelCount, StringComparison.Ordinal))
                {
                    string input = e.FormattedValue?.ToString() ?? string.Empty;
                    // Only whole numbers from 1 to 4 pass; the parse and clamp in CellEndEdit then
                    // change nothing.
                    if (!int.TryParse(input, out int value) || value < 1 || value > 4)
                    {
                        row.ErrorText = "Lütfen 1-4 arasında bir sayı girin.";
                        e.Cancel = true;
                    }
                    else
                    {
                        row.ErrorText = string.Empty;
                    }
                }
                else if (string.Equals(labelCellValue, MarkerOutputThreshold, StringComparison.Ordinal))
                {
                    // The threshold is limited to 0-255 here because CellEndEdit keeps only the
                    // low byte.
                    string input = e.FormattedValue?.ToString() ?? string.Empty;
                    // Eşik cihaza tek bayt olarak gider.
                    if (!int.TryParse(input, out int value) || value < 0 || value > 255)
                    {
                        // A refused value keeps the editor open and shows this text on the row.
                        row.ErrorText = "Lütfen 0-255 arasında bir sayı girin.";
                        e.Cancel = true;
                    }
                    else
                    {
                        row.ErrorText = string.Empty;
                    }
                }
                else if (row.Cells[1].Value?.ToString() == "DMX Start Address")
                {
                    // Numbers above int.MaxValue fail int.TryParse and are refused. The clamp in
                    // CellEndEdit therefore applies only to 65536 through 2147483647. This check
                    // is reached only when column 3 holds none of the markers tested before it.
                    string input = e.FormattedValue?.ToString() ?? string.Empty;
                    // 65535 üstü CellEndEdit'te sınırlanır; negatif ve sayı olmayan değer reddedilir.
                    if (!int.TryParse(input, out int value) || value < 0)
                    {
                        row.ErrorText = "Sadece sayı girilebilir!";
                        e.Cancel = true;
                    }
                    else
                    {
                        row.ErrorText = string.Empty;
                    }
                }
                else if (string.Equals(labelCellValue, MarkerGammaCorrection, StringComparison.Ordinal))
                {
                    string input = e.FormattedValue?.ToString() ?? string.Empty;
                    // Uses the same invariant-then-current-culture parse as CellEndEdit, so both
                    // read a given text the same way.
                    bool parsed = double.TryParse(input, NumberStyles.Float, CultureInfo.InvariantCulture, out double gammaValue)
                        || double.TryParse(input, NumberStyles.Float, CultureInfo.CurrentCulture, out gammaValue);
                    // Both bounds are inclusive, and values such as 2.85 are refused here even
                    // though CellEndEdit would clamp them.
                    if (!parsed || gammaValue < 1.0 || gammaValue > 2.8)
                    {
                        row.ErrorText = "Lütfen 1.0 ile 2.8 arasında bir değer seçin.";
                        e.Cancel = true;
                    }
                    else
                    {
                        row.ErrorText = string.Empty;
                    }
                }
                else if (string.Equals(labelCellValue, MarkerPwmFrequency, StringComparison.Ordinal))
                {
                    string input = e.FormattedValue?.ToString() ?? string.Empty;
                    // Only text that is not a number is refused; a number outside the range is let
                    // through.
                    if (!long.TryParse(input, out var rawValue))
                    {
                        row.ErrorText = "Lütfen 100-90000 arasında bir sayı girin.";
                        e.Cancel = true;
                    }
                    else
                    {
                        // 150000 clamps to 90000, and rawValue differs from the result, so the
                        // warning below is set.
                        int clamped = (int)Math.Max(100, Math.Min(90000, rawValue));
                        if (rawValue != clamped)
                        {
                            // This text is only a warning, since e.Cancel stays false; CellEndEdit
                            // clamps the value and then clears ErrorText.
                            row.ErrorText = "Değer 100-90000 aralığına sınırlanacak.";
                        }
                        else
                        {
                            row.ErrorText = string.Empty;
                        }
                    }
                }
            }
        }
    }
}
