/*
 * Drives the main window's devices, parameters and sensors views, and its Patch, About and
 * snapshot features, against the fixtures of the ArtNetNode and checks both the window and the
 * node's state. The constructor discovers the node, rebuilds the devices grid and selects fixture
 * 0934:00000001, so each test begins with that fixture's parameters in dataGridView3. Tests act on
 * the UI thread through f.Ui and f.Edit. Replies come back over UDP, so tests then poll with
 * WaitUntil until the node's fields or the grid's read-back match. f.Sent is read as the data of
 * the request with the given command class and PID that an action causes. Most tests that change
 * the node put its values back in finally and call Forget, so later tests on the shared window
 * start from the node's values.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using WindowsFormsApp1.Models;
using Xunit;
using Form = WindowsFormsApp1.Cyvorio;

namespace Cyvorio.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so the shared window and node are
    /// never driven by two tests at once, but what one test leaves behind is seen by the next.
    /// </summary>
    [Collection("Form")]
    public class FixtureTests
    {
        /// <summary>
        /// This is the first fixture the node creates, UID bytes 09 34 00 00 00 01, written as
        /// manufacturer and device id in hex.
        /// </summary>
        private const string Uid = "0934:00000001";
        private readonly FormFixture f;
        private readonly ArtNetNode.Fixture node;

        /// <summary>
        /// xUnit builds a new instance for each test, so these steps run in this order before every
        /// test: discovery, the devices-grid rebuild by the user manual handler, the lookup of the
        /// node's fixture, and then the selection that fills the parameters grid.
        /// </summary>
        public FixtureTests(FormFixture fixture)
        {
            f = fixture;
            f.Discover();
            f.Ui(() => f.Call("userManuelToolStripMenuItem_Click", null, EventArgs.Empty));
            node = f.NodeFixture(Uid);
            f.SelectDevice(Uid);
        }

        /// <summary>
        /// A parameter row is found by its name in column 1, and Param gives the text in column 2
        /// of that row.
        /// </summary>
        private int ParamRow(string name) => f.RowOf("dataGridView3", 1, name);

        private string Param(string name) => f.Cell("dataGridView3", ParamRow(name), 2);

        /// <summary>
        /// Counts the requests the node recorded for a command class, 0x20 for GET and 0x30 for
        /// SET, and a PID; tests compare the count before and after an action.
        /// </summary>
        private int Requests(byte cc, ushort pid) => f.RequestCount(cc, pid);

        [Fact]
        public void ClickingAFixtureFillsParametersAndSensors()
        {
            Assert.Equal(Uid, f.Cell("dataGridView3", 8, 2));
            Assert.Equal("Unique ID", f.Cell("dataGridView3", 8, 1));
            Assert.Equal("Stand-in A", Param("Device Label"));
            Assert.Equal("Cyvorio Electronic Limited Company", Param("ESTA Manufacture"));
            var markers = f.Ui(() => f.Grid("dataGridView3").Rows.Cast<DataGridViewRow>().Select(r => $"{r.Cells[3].Value}").ToList());
            // Eight rows carry the threshold PID, min and max for four ports, and four carry the
            // CH5 PWM PID; these match the 8-byte and 4-byte SET data checked in the parameters
            // test.
            Assert.Equal(8, markers.Count(m => m == "[0x8001] Get:OutputThreshold"));
            Assert.Equal(4, markers.Count(m => m == "[0x8002] Get:Ch5Pwm"));
            Assert.Equal("4", Param("Channel Count"));
            Assert.Equal("2.2", Param("Gamma Correction"));
            Assert.Equal("1200", Param("PWM Frequency (100-90000 Hz)"));
            Assert.Equal(2, f.Ui(() => f.Grid("dataGridViewSensors").Rows.Count));
            Assert.Equal("Temperature", f.Cell("dataGridViewSensors", 0, 2));
            Assert.Equal("Voltage", f.Cell("dataGridViewSensors", 1, 3));
            Assert.Equal("22 V DC", f.Cell("dataGridViewSensors", 1, 5));

            // A software version label without DEVICE_INFO stored.
            f.Forget(Uid);
            f.SelectDevice(Uid);
            Assert.Equal(Uid, Param("Unique ID"));
        }

        [Fact]
        public void EditingTheDevicesGridSetsTheFixtureAndShowsTheValueReadBack()
        {
            // The fixture's row is found by its UID in column 9; columns 8, 11 and 13 hold the
            // label, identify and start address.
            int row = f.RowOf("dataGridView2", 9, Uid);
            string label = node.DeviceLabel;
            ushort address = node.StartAddress;
            try
            {
                Assert.Null(f.Edit("dataGridView2", row, 8, "Renamed"));
                Assert.True(FormFixture.WaitUntil(() => node.DeviceLabel == "Renamed"));
                Assert.True(FormFixture.WaitUntil(() => f.Cell("dataGridView2", row, 8) == "Renamed" &&
                    f.Ui(() => Form.rdmmasterlist[0].UidList[0].device_Labels[0].label.Length) == 7));

                Assert.Null(f.Edit("dataGridView2", row, 11, "[0x01] Yes"));
                Assert.True(FormFixture.WaitUntil(() => node.Identify == 1));
                Assert.Null(f.Edit("dataGridView2", row, 11, "[0x00] No"));
                Assert.True(FormFixture.WaitUntil(() => node.Identify == 0));
                // The last wait checks that the cell shows the value read back from the node, not
                // only the text that was typed.
                Assert.True(FormFixture.WaitUntil(() => f.Cell("dataGridView2", row, 11) == "[0x00] No"));

                Assert.Null(f.Edit("dataGridView2", row, 13, "42"));
                Assert.True(FormFixture.WaitUntil(() => node.StartAddress == 42));
                // The start address counts as stored only once the device info held for the
                // fixture carries 42, not only the node.
                Assert.True(FormFixture.WaitUntil(() => f.Ui(() => Form.rdmmasterlist[0].UidList[0].Device_Info[0].DMX512_Start_AddressL) == 42));
                Assert.Equal("42", f.Cell("dataGridView2", row, 13));

                // Mono's grid refuses "abc" for a cell holding a number before CellValidating runs;
                // the handler's own refusal is raised directly for both number columns, and for a
                // negative start address.
                Assert.NotNull(f.Edit("dataGridView2", row, 13, "abc"));
                // The event args have no public constructor, so the one taking column, row and the
                // typed text is found by reflection, and the grid's validating handler is raised
                // with it directly.
                foreach (var (col, text) in new[] { (13, "abc"), (14, "abc"), (13, "-5") })
                {
                    var args = (DataGridViewCellValidatingEventArgs)typeof(DataGridViewCellValidatingEventArgs)
                        .GetConstructors(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public)
                        .Single(c => c.GetParameters().Length == 3).Invoke(new object[] { col, row, text });
                    f.Raise(f.Grid("dataGridView2"), "OnCellValidating", args);
                    Assert.True(args.Cancel);
                    Assert.Equal("Sadece sayı girilebilir!", f.Ui(() => f.Grid("dataGridView2").Rows[row].ErrorText));
                    // The error text is cleared after each case, so the next case's check cannot
                    // pass on the previous case's text.
                    f.Ui(() => f.Grid("dataGridView2").Rows[row].ErrorText = "");
                }
                // None of the refused edits reached the node, so the address is still the accepted
                // 42.
                Assert.Equal(42, node.StartAddress);
            }
            finally
            {
                node.DeviceLabel = label;
                node.StartAddress = address;
                f.Forget(Uid);
            }
        }

        [Fact]
        public void EditingTheParametersGridSendsEachKindOfSet()
        {
            // The threshold arrays are cloned one by one, so the saved values share no arrays with
            // the node.
            var saved = (node.Identify, node.StartAddress, node.DeviceLabel, node.ChannelCount, node.Gamma, node.PwmFrequency,
                node.Thresholds.Select(t => (byte[])t.Clone()).ToList(), node.Ch5Pwm.ToList());
            try
            {
                Assert.Null(f.Edit("dataGridView3", ParamRow("Identify"), 2, "[0x01] Yes"));
                Assert.True(FormFixture.WaitUntil(() => node.Identify == 1));
                Assert.True(FormFixture.WaitUntil(() => Param("Identify") == "[0x01] Yes"));

                Assert.Null(f.Edit("dataGridView3", ParamRow("DMX Start Address"), 2, "100"));
                // The read-back writes the address as text; until then the cell holds a uint, which Mono refuses "-5" for itself.
                Assert.True(FormFixture.WaitUntil(() => node.StartAddress == 100 && Param("DMX Start Address") == "100"
                    && f.Ui(() => f.Grid("dataGridView3").Rows[ParamRow("DMX Start Address")].Cells[2].Value is string)));
                Assert.Equal("Sadece sayı girilebilir!", f.Edit("dataGridView3", ParamRow("DMX Start Address"), 2, "-5"));
                Assert.Null(f.Edit("dataGridView3", ParamRow("Device Label"), 2, "Param label"));
                Assert.True(FormFixture.WaitUntil(() => node.DeviceLabel == "Param label"));

                // Editing one threshold sends the whole table of eight bytes, min then max for
                // each of four ports; only the first byte is the typed 10, and the other seven are
                // the values the form already holds.
                Assert.Equal(new byte[] { 10, 100, 5, 95, 10, 90, 15, 85 },
                    f.Sent(0x30, 0x8001, () => Assert.Null(f.Edit("dataGridView3", ParamRow("Port 1 Min Thresh Hold"), 2, "10"))));
                Assert.True(FormFixture.WaitUntil(() => node.Thresholds[0][0] == 10));
                // Each threshold is one byte, so 300 is refused and no SET is expected.
                Assert.Equal("Lütfen 0-255 arasında bir sayı girin.", f.Edit("dataGridView3", ParamRow("Port 1 Max Thresh Hold"), 2, "300"));

                // The CH5 PWM SET also carries all four values, with the edited 60 first.
                Assert.Equal(new byte[] { 60, 25, 50, 75 },
                    f.Sent(0x30, 0x8002, () => Assert.Null(f.Edit("dataGridView3", ParamRow("CH5 PWM 1"), 2, "60"))));
                Assert.Equal("Lütfen 0-100 arasında bir sayı girin.", f.Edit("dataGridView3", ParamRow("CH5 PWM 2"), 2, "150"));

                Assert.Null(f.Edit("dataGridView3", ParamRow("Channel Count"), 2, "2"));
                Assert.True(FormFixture.WaitUntil(() => node.ChannelCount == 2 && Param("Channel Count") == "2"));
                Assert.Equal("Lütfen 1-4 arasında bir sayı girin.", f.Edit("dataGridView3", ParamRow("Channel Count"), 2, "7"));

                // Gamma goes out as one byte, ten times the value: 1.8 becomes 18, is stored as 18
                // and is shown again as "1.8".
                Assert.Equal(new byte[] { 18 }, f.Sent(0x30, 0x8004, () => Assert.Null(f.Edit("dataGridView3", ParamRow("Gamma Correction"), 2, "1.8"))));
                Assert.True(FormFixture.WaitUntil(() => f.Ui(() => Form.rdmmasterlist[0].UidList[0].gammaCorrections[0].gamma) == 18));
                Assert.Equal("1.8", Param("Gamma Correction"));

                // The frequency goes out as a two-byte count of hundreds of Hz, high byte first:
                // 1250 becomes 12, so the read-back shows 12 × 100 = 1200.
                Assert.Equal(new byte[] { 0, 12 }, f.Sent(0x30, 0x8005, () => Assert.Null(f.Edit("dataGridView3", ParamRow("PWM Frequency (100-90000 Hz)"), 2, "1250"))));
                Assert.True(FormFixture.WaitUntil(() => Param("PWM Frequency (100-90000 Hz)") == "1200"));
                // 95000 lies above the 90000 limit, so 90000 is sent as 900 hundreds, 0x0384, and
                // read back as 90000.
                Assert.Equal(new byte[] { 0x03, 0x84 }, f.Sent(0x30, 0x8005, () => Assert.Null(f.Edit("dataGridView3", ParamRow("PWM Frequency (100-90000 Hz)"), 2, "95000"))));
                Assert.True(FormFixture.WaitUntil(() => Param("PWM Frequency (100-90000 Hz)") == "90000"));
            }
            finally
            {
                (node.Identify, node.StartAddress, node.DeviceLabel, node.ChannelCount, node.Gamma, node.PwmFrequency, node.Thresholds, node.Ch5Pwm) = saved;
                f.Forget(Uid);
            }
        }

        /// <summary>
        /// The click lands 2 pixels inside the cell in column 0, and the rectangle is taken on the
        /// UI thread; for a row that is not on screen the rectangle is empty, so callers scroll the
        /// row into view first.
        /// </summary>
        private void RightClick(string grid, int row) => f.Raise(f.Grid(grid), "OnMouseDown", f.Ui(() =>
        {
            var r = f.Grid(grid).GetCellDisplayRectangle(0, row, false);
            return new MouseEventArgs(MouseButtons.Right, 1, r.X + 2, r.Y + 2, 0);
        }));

        [Fact]
        public void GetParameterReadsTheRowsPid()
        {
            // One row with a standard PID and one with a manufacturer PID, so both kinds of row
            // reach the node as a GET.
            foreach (var (name, pid) in new[] { ("Manufacturer Label", (ushort)0x0081), ("Gamma Correction", (ushort)0x8004) })
            {
                int before = Requests(0x20, pid);
                f.Ui(() => f.Grid("dataGridView3").FirstDisplayedScrollingRowIndex = ParamRow(name));
                RightClick("dataGridView3", ParamRow(name));
                // The first item of the grid's context menu sends a GET for the right-clicked
                // row's PID.
                f.Ui(() => f.Grid("dataGridView3").ContextMenuStrip.Items[0].PerformClick());
                Assert.True(FormFixture.WaitUntil(() => Requests(0x20, pid) == before + 1));
                // The GET must be addressed to this fixture's UID.
                Assert.Equal(node.Uid, f.LastRequest(0x20, pid).Dest);
            }
        }

        [Fact]
        public void SensorsTabRequestsValuesShowsUnitsAndColoursOutOfRangeRows()
        {
            var tabs = f.Field<TabControl>("tabControlParams");
            short present = node.Sensors[0].Present;
            try
            {
                int values = Requests(0x20, 0x0201);
                f.Ui(() => tabs.SelectedIndex = 1);
                // Showing the sensors tab starts the refresh timer.
                Assert.True(f.Ui(() => f.Field<System.Windows.Forms.Timer>("sensorRefreshTimer").Enabled));
                // At least two SENSOR_VALUE GETs are expected, one for each of the fixture's two
                // sensors.
                Assert.True(FormFixture.WaitUntil(() => Requests(0x20, 0x0201) >= values + 2));
                Assert.True(FormFixture.WaitUntil(() => f.Cell("dataGridViewSensors", 0, 7)?.EndsWith(" °C") == true &&
                    f.Cell("dataGridViewSensors", 1, 7)?.EndsWith(" V DC") == true));

                // A present value of 100 lies outside the sensor's range, so its row should turn
                // light coral.
                node.Sensors[0].Present = 100;
                Assert.True(FormFixture.WaitUntil(() => f.Ui(() => f.Grid("dataGridViewSensors").Rows[0].DefaultCellStyle.BackColor) == Color.LightCoral));

                f.Ui(() => tabs.SelectedIndex = 0);
                Assert.False(f.Ui(() => f.Field<System.Windows.Forms.Timer>("sensorRefreshTimer").Enabled));
                // The first wait lets requests already under way finish; over the next 2.5 s no
                // new GET may follow now that the timer is stopped.
                Thread.Sleep(500);
                values = Requests(0x20, 0x0201);
                Thread.Sleep(2500);
                Assert.Equal(values, Requests(0x20, 0x0201));

                // Clicking a sensor row sends a GET SENSOR_VALUE for that row's sensor number,
                // here 0.
                Assert.Equal(new byte[] { 0 }, f.Sent(0x20, 0x0201, () => f.Raise(f.Grid("dataGridViewSensors"), "OnCellClick", new DataGridViewCellEventArgs(1, 0))));

                // Both values are set to the lowest short, so any change the node makes after
                // Record and Clear can be seen.
                node.Sensors[1].Recorded = short.MinValue;
                node.Sensors[1].Lowest = short.MinValue;
                RightClick("dataGridViewSensors", 1);
                var menu = f.Ui(() => f.Grid("dataGridViewSensors").ContextMenuStrip.Items.Cast<ToolStripItem>().ToArray());
                // Record sends RECORD_SENSORS, Clear resets the sensor with SET SENSOR_VALUE.
                foreach (var (item, pid) in new[] { (0, (ushort)0x0202), (1, (ushort)0x0201) })
                {
                    byte[] value = null;
                    // The outer Sent sees the SET, RECORD_SENSORS or SENSOR_VALUE, and the inner
                    // Sent sees the GET that follows it; both carry sensor number 1.
                    Assert.Equal(new byte[] { 1 }, f.Sent(0x30, pid, () => value = f.Sent(0x20, 0x0201, () => f.Ui(() => menu[item].PerformClick()))));
                    Assert.Equal(new byte[] { 1 }, value);
                }
                Assert.NotEqual(short.MinValue, node.Sensors[1].Recorded);
                Assert.NotEqual(short.MinValue, node.Sensors[1].Lowest);
                // The third menu item sends only a GET for sensor 1.
                Assert.Equal(new byte[] { 1 }, f.Sent(0x20, 0x0201, () => f.Ui(() => menu[2].PerformClick())));
            }
            finally
            {
                f.Ui(() => tabs.SelectedIndex = 0);
                node.Sensors[0].Present = present;
            }
        }

        [Fact]
        public void FilterBoxesHideRowsWithoutTheText()
        {
            int Visible(string grid) => f.Ui(() => f.Grid(grid).Rows.Cast<DataGridViewRow>().Count(r => r.Visible));
            // The lower-case text still finds "Other Maker", so the filter ignores case; only
            // fixture C stays visible.
            f.Ui(() => f.Field<TextBox>("textBox2").Text = "other maker");
            Assert.Equal(1, Visible("dataGridView2"));
            f.Ui(() => f.Field<TextBox>("textBox2").Text = "");
            Assert.Equal(3, Visible("dataGridView2"));
            int all = Visible("dataGridView3");
            f.Ui(() => f.Field<TextBox>("textBox3").Text = "MANUFACTURER");
            // Only one parameter row holds "MANUFACTURER"; the "ESTA Manufacture" row lacks the
            // final R.
            Assert.Equal(1, Visible("dataGridView3"));
            f.Ui(() => f.Field<TextBox>("textBox3").Text = "");
            Assert.Equal(all, Visible("dataGridView3"));
        }

        [Fact]
        public void PatchWindowListsFixturesAndFollowsReplies()
        {
            string label = node.DeviceLabel;
            ushort address = node.StartAddress;
            f.Ui(() => f.Menu("patchEditorToolStripMenuItem").PerformClick());
            var patch = f.Field<CYVORIOEXPLORER.Patch>("patch");
            try
            {
                // In the patch grid the fixture's row is found by the UID in column 4; column 6
                // holds identify, 7 the label and 10 the start address.
                int row = f.Ui(() => patch.dataGridView1.Rows.Cast<DataGridViewRow>().First(r => $"{r.Cells[4].Value}" == Uid).Index);
                string Cell(int c) => f.Ui(() => $"{patch.dataGridView1.Rows[row].Cells[c].Value}");
                Assert.Equal(3, f.Ui(() => patch.dataGridView1.Rows.Count));
                Assert.Equal(node.DeviceLabel, Cell(7));
                Assert.Equal(node.StartAddress.ToString(), Cell(10));

                // The identify buttons of the main window must show up in the patch window once
                // the replies arrive.
                f.Ui(() => f.Field<Button>("button3").PerformClick());
                Assert.True(FormFixture.WaitUntil(() => Cell(6) == "[0x01] Yes"));
                f.Ui(() => f.Field<Button>("button4").PerformClick());
                Assert.True(FormFixture.WaitUntil(() => Cell(6) == "[0x00] No"));
                Assert.Null(f.Edit("dataGridView3", ParamRow("Device Label"), 2, "Patched"));
                Assert.True(FormFixture.WaitUntil(() => Cell(7) == "Patched"));
                Assert.Null(f.Edit("dataGridView3", ParamRow("DMX Start Address"), 2, "7"));
                Assert.True(FormFixture.WaitUntil(() => Cell(10) == "7"));

                f.Ui(() => f.Menu("patchEditorToolStripMenuItem").PerformClick());
                // A second click on the menu brings back the same Patch window and does not open
                // another.
                Assert.Same(patch, f.Field<CYVORIOEXPLORER.Patch>("patch"));
                Assert.Equal(1, f.Ui(() => Application.OpenForms.OfType<CYVORIOEXPLORER.Patch>().Count()));
            }
            finally
            {
                f.Ui(() => patch.Close());
                node.DeviceLabel = label;
                node.StartAddress = address;
                f.Forget(Uid);
            }
        }

        [Fact]
        public void AboutOpensOneWindow()
        {
            f.Ui(() => f.Menu("aboutToolStripMenuItem").PerformClick());
            var about = f.Field<CYVORIOEXPLORER.About>("about");
            f.Ui(() => f.Menu("aboutToolStripMenuItem").PerformClick());
            Assert.Same(about, f.Field<CYVORIOEXPLORER.About>("about"));
            // The menu is clicked twice, yet only one About window may be open and visible.
            Assert.Equal(1, f.Ui(() => Application.OpenForms.OfType<CYVORIOEXPLORER.About>().Count(a => a.Visible)));
            f.Ui(() => about.Close());
        }

        [Fact]
        public void SnapshotIsWrittenAsIndentedJsonAndRestoredIntoBothGrids()
        {
            var json = JsonConvert.SerializeObject(f.Call("CreateSnapshot"), Formatting.Indented);
            // The check looks for the top-level key at two-space indentation after removing
            // carriage returns, so it holds with either line ending.
            Assert.Contains("\n  \"ArtnetReplies\": [", json.Replace("\r", ""));
            var snapshot = JsonConvert.DeserializeObject<SnapshotData>(json);
            // The address is the node's default, 127.0.0.2.
            Assert.Equal(new byte[] { 127, 0, 0, 2 }, snapshot.ArtnetReplies.Single().Ip);
            Assert.Equal(3, snapshot.ArtnetReplies[0].UidList.Count);

            // One fixture is removed and another relabelled, so the restored grids show the file's
            // content and not a fresh discovery.
            snapshot.ArtnetReplies[0].UidList.RemoveAt(2);
            snapshot.ArtnetReplies[0].UidList[0].DeviceLabels[0].Label = Encoding.ASCII.GetBytes("From file");
            // Both grids are cleared first, so only the restore can fill them.
            f.Ui(() => { f.Grid("dataGridView1").Rows.Clear(); f.Grid("dataGridView2").Rows.Clear(); });
            int values = Requests(0x20, 0x0201);
            int sleep = Form.system_sleep_time;
            // The static sleep time is raised for this test and put back in finally, because the
            // form class's static state is shared with the other tests.
            Form.system_sleep_time = 2000;
            try
            {
                // Four sensor requests, a second apart: the window is not held while they go out.
                var watch = System.Diagnostics.Stopwatch.StartNew();
                f.Call("RestoreFromSnapshot", snapshot);
                // The restore must return in under 2000 ms.
                Assert.True(watch.ElapsedMilliseconds < 2000, watch.ElapsedMilliseconds + " ms");
                Assert.True(FormFixture.WaitUntil(() => Requests(0x20, 0x0201) == values + 4));
            }
            finally { Form.system_sleep_time = sleep; }
            Assert.Equal("127.0.0.2", f.Cell("dataGridView1", 0, 4));
            Assert.Equal(2, f.Ui(() => f.Grid("dataGridView2").Rows.Count));
            // The label comes from the edited snapshot, not from the node.
            Assert.Equal("From file", f.Cell("dataGridView2", f.RowOf("dataGridView2", 9, Uid), 8));

            // A fixture without its lists is an error for the caller, not a success.
            snapshot.ArtnetReplies[0].UidList[0].Time = null;
            Assert.ThrowsAny<Exception>(() => f.Call("RestoreFromSnapshot", snapshot));
            // After the failed restore the master list must be empty, with no partial data left
            // behind.
            Assert.Empty(f.Ui(() => Form.rdmmasterlist.ToArray()));
        }

        [Fact]
        public void UserManuelRebuildsTheDevicesGrid()
        {
            f.Ui(() => f.Grid("dataGridView2").Rows.Clear());
            f.Ui(() => f.Menu("userManuelToolStripMenuItem").PerformClick());
            Assert.Equal(3, f.Ui(() => f.Grid("dataGridView2").Rows.Count));
            // The rebuilt grid also lists the other maker's fixture.
            Assert.True(f.RowOf("dataGridView2", 9, "7A70:00000003") >= 0);
        }

        [Fact]
        public void QuitClosesTheWindow()
        {
            bool closing = false;
            // The handler cancels the close, so the shared window stays open for the later tests;
            // it is removed again in finally.
            FormClosingEventHandler keepOpen = (s, e) => { closing = true; e.Cancel = true; };
            f.Ui(() => f.Form.FormClosing += keepOpen);
            try
            {
                f.Ui(() => f.Menu("quitToolStripMenuItem").PerformClick());
                Assert.True(closing);
            }
            finally
            {
                f.Ui(() => f.Form.FormClosing -= keepOpen);
            }
        }
    }
}
