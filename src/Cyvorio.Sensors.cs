/*
 * Handles the sensor view and the right-click menus of the RDM Master, Interfaces and Sensors
 * grids. Mouse-down handlers select the row under the cursor, and for sensors remember its index.
 * Menu handlers then read the UID from dataGridView2 and the sensor number from the sensor row,
 * find the matching UID in rdmmasterlist, build a packet with rdm_parameter, wrap it with
 * CreateArtRDM and send it to that entry's IP. A timer, running only while the Sensors tab is
 * shown, repeats the value request for each sensor of the selected UID. Static helpers turn raw
 * sensor bytes into text through type, unit and prefix tables, and ApplySensorRowColor parses that
 * text back to colour rows; the send paths all overwrite the shared rdm_Packet, ipAddress and Ip
 * fields.
 */
using static WindowsFormsApp1.rdmnode;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace WindowsFormsApp1
{
    public partial class Cyvorio : Form
    {
        /// <summary>
        /// ContextMenu (Sağ Tık) üzerinden: seçili sensör satırı için "Record Sensor" komutunu gönderir
        /// ve ardından "Sensor Values" request'ini gönderir.
        /// </summary>
        private void SensorContextMenu_RecordSensor_Click(object sender, EventArgs e)
        {
            // Any exception is swallowed, including a sensor ID that Convert.ToByte cannot turn
            // into 0..255, so a failing click simply sends nothing.
            try
            {
                // Right-click ile seçili satırı kullan
                if (rightClickedSensorRowIndex < 0 || rightClickedSensorRowIndex >= dataGridViewSensors.Rows.Count) return;

                // The UID comes from the current row of dataGridView2, which
                // dataGridView2_MouseDownSelectRow moves on right-click; without a current row
                // there is no device to address.
                if (dataGridView2 == null || dataGridView2.CurrentRow == null) return;
                // Column 9 must hold the UID in the same text form built below, because the lookup
                // is a plain string comparison.
                string selectedUid = dataGridView2.CurrentRow.Cells[9].Value?.ToString();
                if (string.IsNullOrEmpty(selectedUid)) return;

                var sensorIdCell = dataGridViewSensors.Rows[rightClickedSensorRowIndex].Cells[0].Value;
                if (sensorIdCell == null) return;
                // Convert.ToByte throws for non-numeric text or values outside 0..255; the catch
                // then ends the handler before anything is sent.
                byte sensorNumber = Convert.ToByte(sensorIdCell);

                foreach (var item in rdmmasterlist)
                {
                    foreach (var uid in item.UidList)
                    {
                        // Example: UID bytes 12 34 56 78 9A BC give "1234:56789ABC"; two-digit
                        // uppercase hex with the colon after the second byte must match column 9
                        // exactly.
                        string uidStr = $"{uid.Uid1:X2}{uid.Uid2:X2}:{uid.Uid3:X2}{uid.Uid4:X2}{uid.Uid5:X2}{uid.Uid6:X2}";
                        if (uidStr == selectedUid)
                        {
                            // The one-byte parameter data is the sensor number taken from column 0
                            // of the right-clicked row.
                            byte[] paramData = new byte[] { sensorNumber };
                            // request record sensors
                            rdm_Packet = rdm_parameter(rdm_properties.RECORD_SENSORS, item, uid, paramData, 48);
                            // The target address comes from the master-list entry that owns the
                            // UID, not from the grid, and is kept in the shared Ip field for the
                            // second send.
                            ipAddress = new IPAddress(item.Ip);
                            Ip = ipAddress.ToString();
                            // CreateArtRDM is given the entry's SubH, Sub and first SwOut byte; an
                            // empty SwOut makes the index throw, which the catch swallows.
                            SendArtNetMessage(CreateArtRDM(0x0032, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);

                            // Pauses the current thread for system_sleep_time between the two
                            // sends, so the handler returns only after that delay.
                            Thread.Sleep(system_sleep_time);

                            // request sensor values so update path is preserved
                            rdm_Packet = rdm_parameter(rdm_properties.SENSOR_VALUE, item, uid, paramData, 32);
                            // Reuses the same Ip and paramData; only the property and the numeric
                            // argument differ from the first packet.
                            SendArtNetMessage(CreateArtRDM(0x0032, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);
                            // Stops at the first match, so a UID listed under more than one
                            // master-list entry is addressed only once.
                            return;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// ContextMenu (Sağ Tık) üzerinden: seçili sensör satırı için SENSOR_VALUE SET (sensörü sıfırla)
        /// komutunu gönderir ve ardından "Sensor Values" request'ini gönderir.
        /// </summary>
        private void SensorContextMenu_ClearSensor_Click(object sender, EventArgs e)
        {
            try
            {
                // Right-click ile seçili satırı kullan
                if (rightClickedSensorRowIndex < 0 || rightClickedSensorRowIndex >= dataGridViewSensors.Rows.Count) return;

                // Same guards as the record handler: an out-of-range stored row index, no current
                // master row or an empty UID each end the click silently.
                if (dataGridView2 == null || dataGridView2.CurrentRow == null) return;
                string selectedUid = dataGridView2.CurrentRow.Cells[9].Value?.ToString();
                if (string.IsNullOrEmpty(selectedUid)) return;

                var sensorIdCell = dataGridViewSensors.Rows[rightClickedSensorRowIndex].Cells[0].Value;
                if (sensorIdCell == null) return;
                byte sensorNumber = Convert.ToByte(sensorIdCell);

                foreach (var item in rdmmasterlist)
                {
                    foreach (var uid in item.UidList)
                    {
                        string uidStr = $"{uid.Uid1:X2}{uid.Uid2:X2}:{uid.Uid3:X2}{uid.Uid4:X2}{uid.Uid5:X2}{uid.Uid6:X2}";
                        if (uidStr == selectedUid)
                        {
                            byte[] paramData = new byte[] { sensorNumber };
                            // reset sensor: SET SENSOR_VALUE
                            rdm_Packet = rdm_parameter(rdm_properties.SENSOR_VALUE, item, uid, paramData, 48);
                            ipAddress = new IPAddress(item.Ip);
                            Ip = ipAddress.ToString();
                            // Same send path as the record handler; only the first packet differs,
                            // using SENSOR_VALUE instead of RECORD_SENSORS, both with argument 48.
                            SendArtNetMessage(CreateArtRDM(0x0032, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);

                            Thread.Sleep(system_sleep_time);

                            // request sensor values so update path is preserved
                            rdm_Packet = rdm_parameter(rdm_properties.SENSOR_VALUE, item, uid, paramData, 32);
                            // The follow-up uses argument 32, the same packet
                            // SensorContextMenu_RequestValues_Click sends.
                            SendArtNetMessage(CreateArtRDM(0x0032, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);
                            return;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        // ContextMenu event handler: opens web interface for right-clicked RDM Master row
        private void RdmMasterContextMenu_OpenInterfaceConfig_Click(object sender, EventArgs e)
        {
            // The menu acts on dataGridView2's current row, which the right mouse-down handler
            // sets to the row under the cursor.
            if (dataGridView2 == null || dataGridView2.CurrentRow == null) return;

            try
            {
                // Column 4 is read as the host address; this local ipAddress shadows the shared
                // field of the same name.
                string ipAddress = dataGridView2.CurrentRow.Cells[4].Value?.ToString();
                if (string.IsNullOrEmpty(ipAddress))
                {
                    MessageBox.Show("IP adresi bulunamadı.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                string url = $"http://{ipAddress}";
                // Any exception from Process.Start is caught below and shown to the user with its
                // message.
                Process.Start(url);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Web sayfası açılırken hata oluştu: " + ex.Message, "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // ContextMenu event handler: opens web interface for right-clicked Interface row
        private void InterfacesContextMenu_OpenInterfaceConfig_Click(object sender, EventArgs e)
        {
            // Same flow as the RDM Master handler, reading column 4 of dataGridView1's current row
            // instead.
            if (dataGridView1 == null || dataGridView1.CurrentRow == null) return;

            try
            {
                string ipAddress = dataGridView1.CurrentRow.Cells[4].Value?.ToString();
                if (string.IsNullOrEmpty(ipAddress))
                {
                    MessageBox.Show("IP adresi bulunamadı.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                string url = $"http://{ipAddress}";
                Process.Start(url);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Web sayfası açılırken hata oluştu: " + ex.Message, "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Right-click selection helper: RDM Master (dataGridView2)
        private void dataGridView2_MouseDownSelectRow(object sender, MouseEventArgs e)
        {
            // Only the right button changes the selection here; left clicks keep the grid's normal
            // behaviour.
            if (e.Button != MouseButtons.Right) return;

            try
            {
                var hit = dataGridView2.HitTest(e.X, e.Y);
                // HitTest gives a negative row index over the column header or empty space, where
                // the selection is left unchanged.
                if (hit.RowIndex >= 0)
                {
                    dataGridView2.ClearSelection();
                    dataGridView2.Rows[hit.RowIndex].Selected = true;
                    // Setting CurrentCell moves CurrentRow, which the menu handlers read;
                    // hit.ColumnIndex is -1 over the row header, so Math.Max clamps it to column
                    // 0.
                    dataGridView2.CurrentCell = dataGridView2.Rows[hit.RowIndex].Cells[Math.Max(0, hit.ColumnIndex)];
                }
            }
            catch
            {
            }
        }

        // Right-click selection helper: Interfaces (dataGridView1)
        private void dataGridView1_MouseDownSelectRow(object sender, MouseEventArgs e)
        {
            // Mirror of dataGridView2_MouseDownSelectRow for the Interfaces grid, feeding
            // InterfacesContextMenu_OpenInterfaceConfig_Click.
            if (e.Button != MouseButtons.Right) return;

            try
            {
                var hit = dataGridView1.HitTest(e.X, e.Y);
                if (hit.RowIndex >= 0)
                {
                    dataGridView1.ClearSelection();
                    dataGridView1.Rows[hit.RowIndex].Selected = true;
                    dataGridView1.CurrentCell = dataGridView1.Rows[hit.RowIndex].Cells[Math.Max(0, hit.ColumnIndex)];
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// ContextMenu (Sağ Tık) üzerinden: seçili uid ve sensör satırı için sadece 'Sensor Values' istek paketini tekrar gönderir.
        /// </summary>
        private void SensorContextMenu_RequestValues_Click(object sender, EventArgs e)
        {
            try
            {
                // Right-click ile seçili satırı kullan
                if (rightClickedSensorRowIndex < 0 || rightClickedSensorRowIndex >= dataGridViewSensors.Rows.Count) return;

                // RDM Master'dan seçili uid
                if (dataGridView2 == null || dataGridView2.CurrentRow == null) return;
                string selectedUid = dataGridView2.CurrentRow.Cells[9].Value?.ToString();
                if (string.IsNullOrEmpty(selectedUid)) return;

                // Sensör satırından sensor ID al
                var sensorIdCell = dataGridViewSensors.Rows[rightClickedSensorRowIndex].Cells[0].Value;
                if (sensorIdCell == null) return;
                // Same conversion rule as the other handlers: a value outside 0..255 throws and
                // nothing is sent.
                byte sensorNumber = Convert.ToByte(sensorIdCell);

                // Eşleşen UID'yi rdmmasterlist içinde bul
                foreach (var item in rdmmasterlist)
                {
                    foreach (var uid in item.UidList)
                    {
                        string uidStr = $"{uid.Uid1:X2}{uid.Uid2:X2}:{uid.Uid3:X2}{uid.Uid4:X2}{uid.Uid5:X2}{uid.Uid6:X2}";
                        if (uidStr == selectedUid)
                        {
                            // Sadece Sensor Values request paketi gönder (SENSOR_VALUE properties set ile)
                            byte[] paramData = new byte[] { sensorNumber };
                            // Only the value request is sent, with argument 32; with a single
                            // packet no pause is needed.
                            rdm_Packet = rdm_parameter(rdm_properties.SENSOR_VALUE, item, uid, paramData, 32);
                            ipAddress = new IPAddress(item.Ip);
                            Ip = ipAddress.ToString();
                            SendArtNetMessage(CreateArtRDM(0x0032, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);
                            return;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        // Right-click selection helper: Sensors (dataGridViewSensors)
        private void dataGridViewSensors_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    var hit = dataGridViewSensors.HitTest(e.X, e.Y);
                    if (hit.RowIndex >= 0)
                    {
                        // The index is stored because the sensor menu handlers run later and read
                        // rightClickedSensorRowIndex, not the current cell; they re-check it
                        // against Rows.Count before use.
                        rightClickedSensorRowIndex = hit.RowIndex;
                        dataGridViewSensors.ClearSelection();
                        dataGridViewSensors.Rows[hit.RowIndex].Selected = true;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Decodes bytes as ASCII and drops trailing NUL characters, e.g. 'A','B',0,0 gives "AB";
        /// null or empty input, or any decoding exception, returns fallback.
        /// </summary>
        static string SafeAscii(byte[] bytes, string fallback)
        {
            try
            {
                if (bytes == null || bytes.Length == 0) return fallback;
                return System.Text.Encoding.ASCII.GetString(bytes).TrimEnd('\0');
            }
            catch
            {
                return fallback;
            }
        }

        /// <summary>
        /// Maps sensor type codes 0x00..0x0D to names; any other code is shown as two-digit hex,
        /// e.g. 0x20 gives "0x20".
        /// </summary>
        static string GetSensorTypeName(byte sensorType)
        {
            switch (sensorType)
            {
                case 0x00:
                    return "Temperature";
                case 0x01:
                    return "Voltage";
                case 0x02:
                    return "Current";
                case 0x03:
                    return "Frequency";
                case 0x04:
                    return "Resistance";
                case 0x05:
                    return "Power";
                case 0x06:
                    return "Mass";
                case 0x07:
                    return "Length";
                case 0x08:
                    return "Area";
                case 0x09:
                    return "Volume";
                case 0x0A:
                    return "Density";
                case 0x0B:
                    return "Velocity";
                case 0x0C:
                    return "Acceleration";
                case 0x0D:
                    return "Force";

                default:
                    return $"0x{sensorType:X2}";
            }
        }

        /// <summary>
        /// Turns a two-byte reading into display text; fewer than two bytes yields "-", which
        /// TryParseLeadingDouble treats as no value.
        /// </summary>
        static string FormatSensorValue(byte[] twoBytes, byte unit, byte prefix, byte sensorType)
        {
            if (twoBytes == null || twoBytes.Length < 2) return "-";

            // Value is a signed 16-bit big-endian integer
            short raw16 = (short)((twoBytes[0] << 8) | twoBytes[1]);
            // Example: bytes FF 38 form 0xFF38, which the short cast reads as -200; bytes 00 19
            // give 25.
            double val = raw16;

            // Voltage and current units: scale the value by the prefix power
            if (unit == 0x02 || unit == 0x03 || unit == 0x04 || unit == 0x05 || unit == 0x06 || unit == 0x07)
            {
                // For unit codes 0x02..0x07 the prefix is applied to the number and the plain unit
                // appended, e.g. -200 with unit 0x02 and prefix 0x03 (power -3) gives "-0.2 V DC".
                int pow = GetPrefixPower(prefix);
                double scaled = val * Math.Pow(10, pow);
                string u = GetBaseUnit(unit);
                // At most three decimals are kept, so tiny scaled values round to zero;
                // interpolation uses the current culture, so the decimal separator may be a comma.
                return $"{scaled:0.###} {u}";
            }

            // Default: show raw value and append prefixed unit
            return $"{val:0.###} {FormatUnit(unit, prefix, sensorType)}".Trim();
        }

        /// <summary>
        /// Joins prefix letter and unit text, e.g. prefix 0x13 and unit 0x0A give "kW"; when the
        /// unit maps to nothing and the sensor type is 0x00, "°C" is used.
        /// </summary>
        static string FormatUnit(byte unit, byte prefix, byte sensorType)
        {
            // fallback for temperature when unit missing
            string u = GetBaseUnit(unit);
            string p = GetPrefixString(prefix);

            if (string.IsNullOrEmpty(u) && sensorType == 0x00)
            {
                u = "°C";
            }

            // With no unit and a non-temperature type only the prefix letter remains; if both are
            // empty, FormatSensorValue's Trim removes the trailing space, e.g. "25 " becomes "25".
            return p + u;
        }

        /// <summary>
        /// Reads the number at the start of a formatted cell; null, blank or "-" cells, and text
        /// that does not parse, return false with result 0.
        /// </summary>
        static bool TryParseLeadingDouble(object cellValue, out double result)
        {
            result = 0;
            try
            {
                if (cellValue == null) return false;
                string s = cellValue.ToString();
                // "-" is FormatSensorValue's placeholder for a missing reading, so it counts as no
                // number.
                if (string.IsNullOrWhiteSpace(s) || s == "-") return false;

                // Expect formats like: "2.32 °C" or "1234.56 V DC" etc.
                int space = s.IndexOf(' ');
                // Only the text before the first space is parsed: "2.32 °C" becomes "2.32"; a
                // space at index 0 leaves the string whole, which then fails to parse.
                if (space > 0) s = s.Substring(0, space); // take numeric only

                // Commas become dots and parsing uses the invariant culture, so text written under
                // a comma-decimal culture still parses, e.g. "0,2 V DC" gives 0.2.
                var temp = s.Replace(',', '.');
                return double.TryParse(temp, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Colours a row from its text cells: column 5 as the lower bound, 9 as the upper bound, 6
        /// and 8 as the high and low warning values, and 7 as the live value.
        /// </summary>
        private void ApplySensorRowColor(DataGridViewRow row)
        {
            try
            {
                double val, max, warnHigh, warnLow, live;
                bool hasVal = TryParseLeadingDouble(row.Cells[5].Value, out val);
                bool hasMax = TryParseLeadingDouble(row.Cells[9].Value, out max);
                bool hasWarnHigh = TryParseLeadingDouble(row.Cells[6].Value, out warnHigh);
                bool hasWarnLow = TryParseLeadingDouble(row.Cells[8].Value, out warnLow);
                bool hasLive = TryParseLeadingDouble(row.Cells[7].Value, out live);

                // Reset to default first (avoid stale coloring/styles)
                row.DefaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
                // The reset runs before the checks, so a row whose values come back within range
                // loses its earlier colour; an exception after it leaves the defaults.
                row.DefaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;

                // RED: live value outside the range
                if (hasLive && hasVal && hasMax && (live < val || live > max))
                {
                    // Red needs live, lower and upper values all parsed, e.g. lower 0, upper 50,
                    // live 62.5; a red row returns before the gold check.
                    row.DefaultCellStyle.BackColor = System.Drawing.Color.LightCoral;
                    row.DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
                    return;
                }

                // ORANGE: warning thresholds outside the range
                if (hasVal && hasMax && ((hasWarnHigh && warnHigh < val) || (hasWarnLow && warnLow > max)))
                {
                    // Gold marks a warning value outside the range: high warning below the lower
                    // bound, or low warning above the upper bound, e.g. lower 10, upper 50, low
                    // warning 60.
                    row.DefaultCellStyle.BackColor = System.Drawing.Color.Gold;
                    row.DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
                    return;
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Maps unit codes 0x01..0x1C to symbols; 0x00 and unknown codes give an empty string,
        /// which lets FormatUnit's temperature fallback apply.
        /// </summary>
        static string GetBaseUnit(byte u)
        {
            switch (u)
            {
                case 0x00: return string.Empty;
                case 0x01: return "°C";
                case 0x02: return "V DC";
                case 0x03: return "V AC pk";
                case 0x04: return "V AC RMS";
                case 0x05: return "A DC";
                case 0x06: return "A AC pk";
                case 0x07: return "A AC RMS";
                case 0x08: return "Hz";
                case 0x09: return "Ω";
                case 0x0A: return "W";
                case 0x0B: return "kg";
                case 0x0C: return "m";
                case 0x0D: return "m²";
                case 0x0E: return "m³";
                case 0x0F: return "kg/m³";
                case 0x10: return "m/s";
                case 0x11: return "m/s²";
                case 0x12: return "N";
                case 0x13: return "J";
                case 0x14: return "Pa";
                case 0x15: return "s";
                case 0x16: return "°";
                case 0x17: return "sr";
                case 0x18: return "cd";
                case 0x19: return "lm";
                case 0x1A: return "lx";
                case 0x1B: return "IRE";
                case 0x1C: return "B";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Prefix letters for codes 0x01..0x0A (d down to y) and 0x11..0x1A (da up to Y); other
        /// codes give no prefix. GetPrefixPower uses the same codes, so both tables must change
        /// together.
        /// </summary>
        static string GetPrefixString(byte p)
        {
            switch (p)
            {
                case 0x00: return string.Empty;
                case 0x01: return "d";
                case 0x02: return "c";
                case 0x03: return "m";
                case 0x04: return "µ";
                case 0x05: return "n";
                case 0x06: return "p";
                case 0x07: return "f";
                case 0x08: return "a";
                case 0x09: return "z";
                case 0x0A: return "y";
                case 0x11: return "da";
                case 0x12: return "h";
                case 0x13: return "k";
                case 0x14: return "M";
                case 0x15: return "G";
                case 0x16: return "T";
                case 0x17: return "P";
                case 0x18: return "E";
                case 0x19: return "Z";
                case 0x1A: return "Y";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Powers of ten for the same prefix codes, e.g. 0x04 (µ) gives -6 and 0x13 (k) gives 3;
        /// unknown codes give 0, so FormatSensorValue leaves the value unscaled.
        /// </summary>
        static int GetPrefixPower(byte p)
        {
            switch (p)
            {
                case 0x00: return 0;
                case 0x01: return -1;
                case 0x02: return -2;
                case 0x03: return -3;
                case 0x04: return -6;
                case 0x05: return -9;
                case 0x06: return -12;
                case 0x07: return -15;
                case 0x08: return -18;
                case 0x09: return -21;
                case 0x0A: return -24;
                case 0x11: return 1;
                case 0x12: return 2;
                case 0x13: return 3;
                case 0x14: return 6;
                case 0x15: return 9;
                case 0x16: return 12;
                case 0x17: return 15;
                case 0x18: return 18;
                case 0x19: return 21;
                case 0x1A: return 24;
                default: return 0;
            }
        }

        private void tabControlParams_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (tabControlParams != null && tabControlParams.SelectedTab != null)
                {
                    // The check compares the tab caption "Sensors" ignoring case, so renaming the
                    // tab would stop the timer from starting; the null-conditional calls allow a
                    // missing timer.
                    bool isSensorsTabSelected = string.Equals(tabControlParams.SelectedTab.Text, "Sensors", System.StringComparison.OrdinalIgnoreCase);
                    if (isSensorsTabSelected)
                    {
                        sensorRefreshTimer?.Start();
                    }
                    else
                    {
                        sensorRefreshTimer?.Stop();
                    }
                }
            }
            catch
            {
            }
        }

        private void SensorRefreshTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Only refresh when Device Info -> Sensors tab is selected
                if (tabControlParams == null || tabControlParams.SelectedTab == null) return;
                // The tab check is repeated here, so a tick does nothing if the timer runs while
                // another tab is shown.
                if (!string.Equals(tabControlParams.SelectedTab.Text, "Sensors", System.StringComparison.OrdinalIgnoreCase)) return;

                // Need a selected UID in the RDM Master
                if (string.IsNullOrEmpty(currentSelectedUid)) return;

                // Unlike the click handlers, the UID comes from the currentSelectedUid field, not
                // from dataGridView2's current row.
                foreach (var item in rdmmasterlist)
                {
                    foreach (var uid in item.UidList)
                    {
                        string uidStr = $"{uid.Uid1:X2}{uid.Uid2:X2}:{uid.Uid3:X2}{uid.Uid4:X2}{uid.Uid5:X2}{uid.Uid6:X2}";
                        if (uidStr == currentSelectedUid)
                        {
                            int sensor_count = 0;
                            if (uid.Device_Info.Count > 0)
                            {
                                // The sensor count is two bytes, high then low; e.g. 0x00 and 0x03
                                // give 3, so sensors 0, 1 and 2 are requested. With no Device_Info
                                // entry the count stays 0 and nothing is sent.
                                sensor_count = (uid.Device_Info[0].Sensor_CountH << 8) | uid.Device_Info[0].Sensor_CountL;
                            }

                            for (int x = 0; x < sensor_count; x++)
                            {
                                byte[] paramData = new byte[] { (byte)x };
                                // One value request per sensor number with argument 32, each
                                // followed by a pause, so one tick takes at least sensor_count
                                // times system_sleep_time.
                                rdm_Packet = rdm_parameter(rdm_properties.SENSOR_VALUE, item, uid, paramData, 32);
                                ipAddress = new IPAddress(item.Ip);
                                Ip = ipAddress.ToString();
                                SendArtNetMessage(CreateArtRDM(0x0032, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);
                                Thread.Sleep(system_sleep_time);
                            }
                            return;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private void dataGridViewSensors_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Header clicks report row index -1 and are ignored.
                if (e.RowIndex < 0) return;
                if (e.ColumnIndex != 1) return; // Only handle clicks on column index 1
                // RDM Master'dan seçili uid
                if (dataGridView2 == null || dataGridView2.CurrentRow == null) return;
                // Clicking column 1 sends one value request for that row's sensor, the same packet
                // as SensorContextMenu_RequestValues_Click but using the clicked row instead of
                // the stored right-click index.
                string selectedUid = dataGridView2.CurrentRow.Cells[9].Value?.ToString();
                if (string.IsNullOrEmpty(selectedUid)) return;
                // Tıklanan satırın ilk hücresinden sensor ID al
                var sensorIdCell = dataGridViewSensors.Rows[e.RowIndex].Cells[0].Value;
                if (sensorIdCell == null) return;
                byte sensorNumber = Convert.ToByte(sensorIdCell);
                // Eşleşen UID'yi rdmmasterlist içinde bul
                foreach (var item in rdmmasterlist)
                {
                    foreach (var uid in item.UidList)
                    {
                        string uidStr = $"{uid.Uid1:X2}{uid.Uid2:X2}:{uid.Uid3:X2}{uid.Uid4:X2}{uid.Uid5:X2}{uid.Uid6:X2}";
                        if (uidStr == selectedUid)
                        {
                            byte[] paramData = new byte[] { sensorNumber };
                            rdm_Packet = rdm_parameter(rdm_properties.SENSOR_VALUE, item, uid, paramData, 32);
                            ipAddress = new IPAddress(item.Ip);
                            Ip = ipAddress.ToString();
                            SendArtNetMessage(CreateArtRDM(0x0032, item.SubH, item.Sub, item.SwOut[0], rdm_Packet), Ip);
                            return;
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
