/*
 * Writes Art-Net node and RDM device data into three DataGridViews, then patches single cells or
 * row colours as later responses arrive. RenderRdmMasters and RenderUidList rebuild their grids
 * from the master list, with one row per node IP or per device UID. The update methods then find
 * rows by text keys: the UID string in column 9 of the UID grid, or the parameter name in column 1
 * of the parameter grid. None of these methods marshal to the UI thread themselves, so callers on
 * other threads must invoke first, as Cyvorio does.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using static WindowsFormsApp1.rdmnode;

namespace WindowsFormsApp1.Presenters
{
    public class GridPresenter
    {
        private readonly DataGridView mastersGrid;
        private readonly DataGridView nodesGrid;
        private readonly DataGridView paramsGrid;

        public GridPresenter(DataGridView mastersGrid, DataGridView nodesGrid, DataGridView paramsGrid)
        {
            this.mastersGrid = mastersGrid;
            this.nodesGrid = nodesGrid;
            this.paramsGrid = paramsGrid;
        }

        public void RenderRdmMasters(IList<ArtnetReply> masters)
        {
            // Clearing first means sayac is both the running number and the index of the row just
            // added.
            mastersGrid.Rows.Clear();

            int sayac = 0;
            foreach (ArtnetReply item in masters)
            {
                // IsIpAlreadyAdded scans the rows already written in this pass. A second reply
                // from the same IP is dropped, and the first reply's data stays on screen.
                if (!IsIpAlreadyAdded(item.Ip))
                {
                    mastersGrid.Rows.Add();
                    // Column 0 is 1-based. Columns 3 and 5 both receive ShortName, and EstaMan's
                    // bytes are shown as ASCII characters.
                    mastersGrid.Rows[sayac].Cells[0].Value = sayac + 1;
                    mastersGrid.Rows[sayac].Cells[1].Value = item.Status.ToString();
                    mastersGrid.Rows[sayac].Cells[2].Value = Encoding.ASCII.GetString(item.EstaMan, 0, item.EstaMan.Length);
                    mastersGrid.Rows[sayac].Cells[3].Value = Encoding.ASCII.GetString(item.ShortName, 0, item.ShortName.Length);
                    mastersGrid.Rows[sayac].Cells[4].Value = $"{item.Ip[0]}.{item.Ip[1]}.{item.Ip[2]}.{item.Ip[3]}";
                    mastersGrid.Rows[sayac].Cells[5].Value = Encoding.ASCII.GetString(item.ShortName, 0, item.ShortName.Length);
                    mastersGrid.Rows[sayac].Cells[6].Value = Encoding.ASCII.GetString(item.LongName, 0, item.LongName.Length);
                    mastersGrid.Rows[sayac].Cells[7].Value = $"{item.VerH}.{item.Ver}";
                    ++sayac;
                }
            }
        }

        private bool IsIpAlreadyAdded(byte[] ip)
        {
            foreach (DataGridViewRow row in mastersGrid.Rows)
            {
                string existingIp = $"{row.Cells[4].Value}";
                if (existingIp == $"{ip[0]}.{ip[1]}.{ip[2]}.{ip[3]}")
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Every row whose column 9 equals the key is updated, not just the first. The colour is
        /// checked first, so a row already in the wanted state isn't restyled and no new bold Font
        /// is created for it.
        /// </summary>
        public void UpdateUidRowColor(string concatenatedUid, bool isOk)
        {
            foreach (DataGridViewRow row in nodesGrid.Rows)
            {
                if (row?.Cells?[9]?.Value == null)
                    continue;
                if (row.Cells[9].Value.ToString() != concatenatedUid)
                    continue;

                if (!isOk)
                {
                    if (nodesGrid.Rows[row.Index].DefaultCellStyle.BackColor != RedColor)
                    {
                        nodesGrid.Rows[row.Index].Cells[1].Style.Font = new System.Drawing.Font(nodesGrid.Font, System.Drawing.FontStyle.Bold);
                        nodesGrid.Rows[row.Index].Cells[1].Value = "!";
                        nodesGrid.Rows[row.Index].DefaultCellStyle.BackColor = RedColor;
                    }
                }
                else
                {
                    if (nodesGrid.Rows[row.Index].DefaultCellStyle.BackColor != System.Drawing.Color.White)
                    {
                        nodesGrid.Rows[row.Index].Cells[1].Value = "";
                        nodesGrid.Rows[row.Index].DefaultCellStyle.BackColor = System.Drawing.Color.White;
                    }
                }
            }
        }

        public void RenderUidList(IList<ArtnetReply> masters, Func<string, string> getManufacturerName)
        {
            // UID rows are rebuilt in the order of masters, then in the order of each master's
            // UidList. A master with a null or empty list adds nothing, and each UID row repeats
            // its master's columns 2 to 7.
            nodesGrid.Rows.Clear();

            int sayac = 0;
            foreach (ArtnetReply item in masters)
            {
                if (item.UidList == null || item.UidList.Count == 0)
                    continue;

                // Loops over an array snapshot rather than the list itself, so additions to
                // UidList during the loop can't invalidate the enumeration.
                foreach (var uid in item.UidList.ToArray())
                {
                    nodesGrid.Rows.Add();
                    nodesGrid.Rows[sayac].Cells[0].Value = sayac + 1;
                    // Column 1 shows "!" when the first status is false and is blank when it is
                    // true. With no status it stays empty.
                    if (uid.status != null && uid.status.Count > 0)
                    {
                        if (uid.status[0])
                        {
                            nodesGrid.Rows[sayac].Cells[1].Value = "";
                            UpdateUidRowColor(BuildUid(uid), true);
                        }
                        else
                        {
                            nodesGrid.Rows[sayac].Cells[1].Value = "!";
                            UpdateUidRowColor(BuildUid(uid), false);
                        }
                    }

                    nodesGrid.Rows[sayac].Cells[2].Value = Encoding.ASCII.GetString(item.EstaMan, 0, item.EstaMan.Length);
                    nodesGrid.Rows[sayac].Cells[3].Value = Encoding.ASCII.GetString(item.ShortName, 0, item.ShortName.Length);
                    nodesGrid.Rows[sayac].Cells[4].Value = $"{item.Ip[0]}.{item.Ip[1]}.{item.Ip[2]}.{item.Ip[3]}";
                    nodesGrid.Rows[sayac].Cells[5].Value = Encoding.ASCII.GetString(item.ShortName, 0, item.ShortName.Length);
                    nodesGrid.Rows[sayac].Cells[6].Value = Encoding.ASCII.GetString(item.LongName, 0, item.LongName.Length);
                    nodesGrid.Rows[sayac].Cells[7].Value = $"{item.VerH}.{item.Ver}";

                    if (uid.device_Labels != null && uid.device_Labels.Count > 0)
                    {
                        nodesGrid.Rows[sayac].Cells[8].Value = Encoding.ASCII.GetString(uid.device_Labels[0].label, 0, uid.device_Labels[0].label.Length);
                    }
                    string concatenatedUid = BuildUid(uid);
                    nodesGrid.Rows[sayac].Cells[9].Value = concatenatedUid;
                    nodesGrid.Rows[sayac].Cells[10].Value = getManufacturerName?.Invoke(concatenatedUid);

                    if (uid.Identifystatus != null && uid.Identifystatus.Count > 0)
                    {
                        // Only 0x00 reads as No; any other identify byte is shown as "[0x01] Yes".
                        nodesGrid.Rows[sayac].Cells[11].Value = uid.Identifystatus[0].identify == 0x00 ? "[0x00] No" : "[0x01] Yes";
                    }
                    if (uid.Device_Info != null && uid.Device_Info.Count > 0)
                    {
                        // Column 12 packs the universe from the first output port: the low nibble
                        // of SwOut[0], Sub in bits 4 to 7, and SubH shifted by 8 but masked with
                        // 0xFF0, so only SubH's low four bits survive. Example: SwOut[0]=0x03,
                        // Sub=0x02, SubH=0x01 gives 0x003 | 0x020 | 0x100 = 0x123 = 291.
                        nodesGrid.Rows[sayac].Cells[12].Value = ((uint)(item.SwOut[0] & 0x0F) | ((uint)(item.Sub << 4) & 0xF0)) | (((uint)item.SubH << 8) & 0xFF0);
                        // Start address and footprint join a high and a low byte: H=0x01 and
                        // L=0x02 give 0x0102 = 258.
                        nodesGrid.Rows[sayac].Cells[13].Value = (uid.Device_Info[0].DMX512_Start_AddressL & 0xFFU) | ((uint)(uid.Device_Info[0].DMX512_Start_AddressH << 8) & 0xFF00U);
                        nodesGrid.Rows[sayac].Cells[14].Value = (uid.Device_Info[0].DMX512_FootprintL & 0xFFU) | ((uint)(uid.Device_Info[0].DMX512_FootprintH << 8) & 0xFF00U);
                    }
                    else
                    {
                        // Without DEVICE_INFO, the three numeric columns show 0 rather than
                        // staying blank.
                        nodesGrid.Rows[sayac].Cells[12].Value = 0;
                        nodesGrid.Rows[sayac].Cells[13].Value = 0;
                        nodesGrid.Rows[sayac].Cells[14].Value = 0;
                    }
                    ++sayac;
                }
            }
        }

        public void UpdateUidCell(string uid, int cellId, string value)
        {
            try
            {
                foreach (DataGridViewRow row in nodesGrid.Rows)
                {
                    if (row?.Cells?[9]?.Value == null)
                        continue;
                    if (row.Cells[9].Value.ToString() != uid)
                        continue;
                    // Column 13 is stored as a uint, the same type RenderUidList writes there. A
                    // non-numeric value makes uint.Parse throw, and the catch leaves the cell as
                    // it was.
                    if (cellId == 13)
                    {
                        nodesGrid.Rows[row.Index].Cells[cellId].Value = uint.Parse(value);
                    }
                    else
                    {
                        nodesGrid.Rows[row.Index].Cells[cellId].Value = value;
                    }
                    // Stops at the first row with this UID, unlike UpdateUidRowColor.
                    break;
                }
            }
            catch
            {
            }
        }

        public void UpdateParameterCell(string uid, string cellname, string value)
        {
            try
            {
                foreach (DataGridViewRow row in paramsGrid.Rows)
                {
                    try
                    {
                        if (row?.Cells?[1]?.Value == null)
                            continue;
                        if (paramsGrid.Rows[row.Index].Cells[1].Value.ToString() != cellname)
                            continue;
                        // The value is written only if column 2 of the ninth row holds this UID,
                        // so values for any other UID are dropped. There is no break, so every row
                        // with a matching name is written.
                        if (paramsGrid.Rows.Count > 8 && paramsGrid.Rows[8].Cells[2].Value != null && paramsGrid.Rows[8].Cells[2].Value.ToString() == uid)
                        {
                            paramsGrid.Rows[row.Index].Cells[2].Value = value;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Formats the six bytes as uppercase two-digit hex with a colon after the second byte. For
        /// example, 0x1A 0x2B 0x00 0x00 0x00 0x05 gives "1A2B:00000005", the key stored in column 9
        /// and split by EstaManufacturerService.
        /// </summary>
        private static string BuildUid(uid u)
        {
            return u.Uid1.ToString("X2") + u.Uid2.ToString("X2") + ":" + u.Uid3.ToString("X2") + u.Uid4.ToString("X2") + u.Uid5.ToString("X2") + u.Uid6.ToString("X2");
        }
        public static readonly System.Drawing.Color RedColor = System.Drawing.Color.FromArgb(unchecked((int)0xFFFFCCCC));
    }
}
