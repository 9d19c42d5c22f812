/*
 * Builds a read-only grid of RDM fixtures found over Art-Net. The constructor walks
 * Cyvorio.rdmmasterlist and adds one row for each UID in each node's UidList. Each row gets the
 * node's IP, universe and short name, a manufacturer name looked up from the UID text, and, when
 * present, the first identify, device label and device-info entries the fixture has returned.
 * updatedatagridcell later rewrites one column in every row whose UID column matches, switching to
 * the UI thread first.
 */
using System.Text;
using System.Windows.Forms;
using WindowsFormsApp1;
using WindowsFormsApp1.Services;

namespace CYVORIOEXPLORER
{
    public partial class Patch : Form
    {
        public Patch()
        {
            InitializeComponent();
            var estaManufacturerService = new EstaManufacturerService();
            estaManufacturerService.LoadFromJson(Application.StartupPath);

            // Her fikstür için bir satır: 4. sütun UID, 6 identify, 7 device label, 10 DMX start address.
            foreach (rdmnode.ArtnetReply item in Cyvorio.rdmmasterlist)
            {
                if (item.UidList == null) continue;
                foreach (rdmnode.uid u in item.UidList)
                {
                    // Gives the form "0A1B:00000001": the first two bytes, a colon, then the last
                    // four. The manufacturer lookup on the next lines and updatedatagridcell both
                    // match rows by this exact text.
                    string uidText = $"{u.Uid1:X2}{u.Uid2:X2}:{u.Uid3:X2}{u.Uid4:X2}{u.Uid5:X2}{u.Uid6:X2}";
                    int row = dataGridView1.Rows.Add();
                    var cells = dataGridView1.Rows[row].Cells;
                    // Rows.Add returns a zero-based index, so the first row shows 1.
                    cells[0].Value = row + 1;
                    cells[1].Value = $"{item.Ip[0]}.{item.Ip[1]}.{item.Ip[2]}.{item.Ip[3]}";
                    // Takes the low nibble of SwOut[0], Sub and SubH. For example, SwOut[0]=0x03,
                    // Sub=0x02 and SubH=0x01 give 0x123, which is universe 291.
                    cells[2].Value = (uint)((item.SwOut[0] & 0x0F) | ((item.Sub << 4) & 0xF0) | ((item.SubH << 8) & 0xF00));
                    cells[3].Value = estaManufacturerService.GetManufacturerNameByUniqueId(uidText);
                    cells[4].Value = uidText;
                    cells[5].Value = Encoding.ASCII.GetString(item.ShortName).TrimEnd('\0');
                    if (u.Identifystatus.Count > 0)
                        cells[6].Value = u.Identifystatus[0].identify == 0x00 ? "[0x00] No" : "[0x01] Yes";
                    if (u.device_Labels.Count > 0)
                        cells[7].Value = Encoding.ASCII.GetString(u.device_Labels[0].label);
                    if (u.Device_Info.Count > 0)
                    {
                        cells[8].Value = u.Device_Info[0].DMX512_PersonalityH;
                        // High byte first, so FootprintH=0x02 and FootprintL=0x00 give 512.
                        cells[9].Value = (uint)((u.Device_Info[0].DMX512_FootprintH << 8) | u.Device_Info[0].DMX512_FootprintL);
                        cells[10].Value = (uint)((u.Device_Info[0].DMX512_Start_AddressH << 8) | u.Device_Info[0].DMX512_Start_AddressL);
                    }
                }
            }
        }

        // Cyvorio.recv soket iş parçacığından çağırır; hücre UI iş parçacığında yazılır.
        // Kapatılmış pencerede yazılacak bir şey yoktur.
        public void updatedatagridcell(string uid, int cell, string value)
        {
            if (IsDisposed) return;
            if (dataGridView1.InvokeRequired)
            {
                dataGridView1.Invoke((MethodInvoker)delegate { updatedatagridcell(uid, cell, value); });
                return;
            }
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                // Compares the cell's text with the UID and keeps going after a match. A UID
                // listed under two nodes has two rows, and both are updated.
                if ($"{row.Cells[4].Value}" == uid)
                    row.Cells[cell].Value = value;
            }
        }
    }
}
