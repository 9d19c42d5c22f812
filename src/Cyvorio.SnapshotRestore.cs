/*
 * Lets the user pick a JSON snapshot file, confirms the replacement, and swaps the form's RDM
 * master list for the restored data. It then refreshes both grids and sends a sensor-value request
 * for each known sensor of each restored device. The click handler reads and deserializes the file
 * with Newtonsoft.Json, shows the snapshot date and reply count, and on Yes hands the object to
 * RestoreFromSnapshot. That method assigns the shared rdmmasterlist field from
 * _snapshotService.Restore, updates the grids, and queues the sensor poll on the thread pool. Each
 * request is built by rdmnode.rdm_parameter, wrapped by CreateArtRDM and sent to the node's IP
 * with SendArtNetMessage.
 */
using static WindowsFormsApp1.rdmnode;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using WindowsFormsApp1.Models;
using WindowsFormsApp1.Services;


namespace WindowsFormsApp1
{
    public partial class Cyvorio : Form
    {
        /// <summary>
        /// Canceling the dialog or answering No leaves the current data untouched. Read errors,
        /// malformed JSON and exceptions rethrown by RestoreFromSnapshot all land in the single
        /// catch and are shown as an error box.
        /// </summary>
        private void restoreFromSnapshotToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openDialog = new OpenFileDialog();
                openDialog.Filter = "JSON Snapshot Files (*.json)|*.json|All Files (*.*)|*.*";
                openDialog.Title = "Snapshot Dosyası Seç";
                
                if (openDialog.ShowDialog() == DialogResult.OK)
                {
                    string jsonData = File.ReadAllText(openDialog.FileName);
                    // Malformed JSON throws, but a file whose JSON is the literal null
                    // deserializes to null and takes the invalid-format branch instead.
                    SnapshotData snapshot = Newtonsoft.Json.JsonConvert.DeserializeObject<SnapshotData>(jsonData);
                    
                    if (snapshot != null)
                    {
                        // A snapshot without an ArtnetReplies list shows a count of 0 rather than
                        // failing.
                        var result = MessageBox.Show(
                            $"Snapshot tarihi: {snapshot.SnapshotDate:dd.MM.yyyy HH:mm:ss}\n" +
                            $"ArtnetReply sayısı: {snapshot.ArtnetReplies?.Count ?? 0}\n\n" +
                            "Mevcut veriler silinecek ve snapshot verileri yüklenecek.\n" +
                            "Devam etmek istiyor musunuz?",
                            "Snapshot Yükleme Onayı",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question);
                        
                        if (result == DialogResult.Yes)
                        {
                            // If this throws, the success message below is skipped and the outer
                            // catch reports the error.
                            RestoreFromSnapshot(snapshot);
                            MessageBox.Show("Snapshot başarıyla yüklendi!", "Başarılı", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                    else
                    {
                        MessageBox.Show("Snapshot dosyası okunamadı veya geçersiz format!", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Snapshot yüklenirken hata oluştu:\n{ex.Message}", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        /// <summary>
        /// Steps run in order: assign the restored list, refresh the two grids, then queue the
        /// background poll. A grid is skipped if it is null.
        /// </summary>
        private void RestoreFromSnapshot(SnapshotData snapshot)
        {
            try
            {
                // Snapshot verilerini yükle
                rdmmasterlist = _snapshotService.Restore(snapshot);
                
                if (dataGridView1 != null)
                {
                    // Invoke marshals the refresh to the grid's owning thread and blocks until it
                    // finishes, so both grids are updated before the poll is queued.
                    if (dataGridView1.InvokeRequired)
                    {
                        dataGridView1.Invoke(new MethodInvoker(() => UpdateRdmMasterGridView()));
                    }
                    else
                    {
                        UpdateRdmMasterGridView();
                    }
                }
                
                if (dataGridView2 != null)
                {
                    if (dataGridView2.InvokeRequired)
                    {
                        dataGridView2.Invoke(new MethodInvoker(() => UpdateUidListView()));
                    }
                    else
                    {
                        UpdateUidListView();
                    }
                }
                
                // Sensör değerleri bir havuz iş parçacığında istenir; istekler arasındaki bekleme
                // pencereyi dondurmaz. Polling errors are swallowed there, and the restored list
                // stays loaded even if the network fails partway.
                ThreadPool.QueueUserWorkItem(delegate
                {
                    try
                    {
                        // Iterating arrays copied from the lists means changes made to them during
                        // this long, sleeping loop cannot break the enumeration.
                        foreach (var reply in rdmmasterlist.ToArray())
                        {
                            // Nodes without UIDs are skipped.
                            if (reply.UidList == null || reply.UidList.Count == 0) continue;
                            // The node's Ip field is converted to dotted text here because
                            // SendArtNetMessage takes the target as a string.
                            string nodeIp = new IPAddress(reply.Ip).ToString();
                            foreach (var uidData in reply.UidList.ToArray())
                            {
                                List<byte> sensorNumbers = new List<byte>();
                                // Explicit sensor definitions take priority. If there are none,
                                // sensor numbers are derived from the first Device_Info entry. If
                                // neither is present, the list stays empty and this UID gets no
                                // requests.
                                if (uidData.Sensor_Definitions != null && uidData.Sensor_Definitions.Count > 0)
                                {
                                    foreach (var sensorDef in uidData.Sensor_Definitions.ToArray())
                                    {
                                        sensorNumbers.Add(sensorDef.sensor_number);
                                    }
                                }
                                else if (uidData.Device_Info != null && uidData.Device_Info.Count > 0)
                                {
                                    // The 16-bit sensor count is rebuilt from its high and low
                                    // bytes. For example, H=0, L=3 gives 3 and requests sensors 0,
                                    // 1 and 2. H=1, L=0 gives 256, but the loop stops at 254, so
                                    // every number fits the byte cast.
                                    int sensorCount = (uidData.Device_Info[0].Sensor_CountH << 8) | uidData.Device_Info[0].Sensor_CountL;
                                    for (int s = 0; s < sensorCount && s < 255; s++)
                                    {
                                        sensorNumbers.Add((byte)s);
                                    }
                                }
                                foreach (var sensorNum in sensorNumbers)
                                {
                                    // The parameter data is the single byte of the sensor number
                                    // being queried.
                                    byte[] sensorData = new byte[] { sensorNum };
                                    var sensorPacket = rdmnode.rdm_parameter(
                                        rdm_properties.SENSOR_VALUE,
                                        reply,
                                        uidData,
                                        sensorData,
                                        32
                                    );
                                    // Only the first entry of SwOut is used as the port. An
                                    // exception here, or anywhere else in the loop, ends all
                                    // remaining requests for every node.
                                    byte[] artRdmPacket = CreateArtRDM(
                                        50,
                                        reply.SubH,
                                        reply.Sub,
                                        reply.SwOut[0],
                                        sensorPacket
                                    );
                                    SendArtNetMessage(artRdmPacket, nodeIp);
                                    try
                                    {
                                        // Each request is followed by a pause of at least 10 ms, or
                                        // half of system_sleep_time if that is larger. 60 gives 30 ms,
                                        // and 10 gives 10 ms. The pauses run on the pool thread, so
                                        // the window does not freeze.
                                        Thread.Sleep(Math.Max(10, system_sleep_time / 2));
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                    catch { }
                });
            }
            catch
            {
                // A failure while restoring or refreshing the grids clears the master list rather
                // than leaving it half loaded, and reaches the caller's error box.
                rdmmasterlist.Clear();
                // A bare throw keeps the original stack trace for the click handler. Exceptions
                // inside the queued work item never reach this catch, because that code runs after
                // this method has returned.
                throw;
            }
        }
        /// <summary>
        /// Releases the designer-created components container before the base Form disposes itself.
        /// Components are freed only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
