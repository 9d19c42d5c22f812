/*
 * Drives the running form, which the Form collection fixture shares, and checks its network
 * behaviour against the in-process node: control wiring at start-up, polling, table-of-devices
 * handling, device-info storage, identify commands and the web-page menu items. Tests act through
 * the fixture's UI-thread helpers. They read results from the node's log and request records and
 * from the form's grids and static rdmmasterlist. One form and one node serve every test, so most
 * tests first settle with Discover or Quiet, and tests that change node or list state restore it
 * in finally blocks. Log counts taken before an action act as baselines, so the assertions compare
 * growth rather than totals.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using WindowsFormsApp1;
using Xunit;
using Form = WindowsFormsApp1.Cyvorio;

namespace Cyvorio.Tests
{
    /// <summary>
    /// Joins the collection whose ICollectionFixture holds one shared FormFixture; xUnit does not
    /// run tests of one collection in parallel, so these tests take turns with the form and its
    /// socket.
    /// </summary>
    [Collection("Form")]
    public class NetworkTests
    {
        private readonly FormFixture f;

        public NetworkTests(FormFixture fixture) { f = fixture; }

        /// <summary>
        /// Counts node log lines that start with "recv" and contain the text, that is, messages of
        /// one kind that the node received; tests take this before and after an action.
        /// </summary>
        private int Logged(string what) => f.Node.LogSnapshot().Count(l => l.StartsWith("recv") && l.Contains(what));

        // Names of the form's methods handling a component's event, found through its event list.
        private string[] Handlers(Component c, string eventName)
        {
            // Component keeps most handlers in its protected Events list under static key objects;
            // keys are gathered from static fields named Event<Name> or <Name>Event on the type
            // and every base type, since the key may be declared anywhere in the hierarchy.
            var events = (EventHandlerList)typeof(Component).GetProperty("Events", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c);
            var keys = new List<object>();
            for (var t = c.GetType(); t != null; t = t.BaseType)
                keys.AddRange(t.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                    .Where(k => k.Name == "Event" + eventName || k.Name == eventName + "Event").Select(k => k.GetValue(null)));
            // Some events are backed by a plain instance delegate field named after the event
            // rather than by the list, so that field is read as well; a null from either source is
            // dropped.
            var field = c.GetType().GetField(eventName, BindingFlags.Instance | BindingFlags.NonPublic);
            // Keeps only delegates whose target is the form, so handlers the framework attaches
            // itself are left out; the names come back in invocation order and are compared
            // exactly, so a handler wired twice fails the check.
            return keys.Select(k => events[k]).Concat(new[] { field?.GetValue(c) as Delegate }).Where(d => d != null)
                .SelectMany(d => d.GetInvocationList()).Where(d => d.Target == f.Form).Select(d => d.Method.Name).ToArray();
        }

        [Fact]
        public void StartShowsTheWindowWithItsControlsJoinedAndListensOn6454()
        {
            // The form's own UdpClient must hold port 6454, because the fixture relies on that
            // socket receiving the node's unicast replies.
            Assert.Equal(6454, ((IPEndPoint)f.Field<UdpClient>("udpClient").Client.LocalEndPoint).Port);
            f.Ui(() =>
            {
                Assert.True(f.Form.Visible);
                Assert.Equal(new[] { 8, 15, 4, 13 }, new[] { "dataGridView1", "dataGridView2", "dataGridView3", "dataGridViewSensors" }
                    .Select(g => f.Grid(g).Columns.Count));
                Assert.Equal(new[] { "[0x00] No", "[0x01] Yes" }, ((DataGridViewComboBoxColumn)f.Grid("dataGridView2").Columns[11]).Items.Cast<string>());
                var tabs = f.Field<TabControl>("tabControlParams");
                Assert.Equal(new[] { "Parameters", "Sensors" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
                Assert.False(f.Field<Timer>("timer1").Enabled);
                Assert.True(f.Field<Timer>("timer2").Enabled);

                // Each short name is expanded on both sides; for example, "about" must have
                // exactly one form handler, aboutToolStripMenuItem_Click, on
                // aboutToolStripMenuItem.
                foreach (var m in new[] { "quit", "discoverDevices", "pauseMonitoring", "identifyAllDevices", "stopIdentifyAllDevicesSetIdentifyDevice",
                    "patchEditor", "createSnapshot", "restoreFromSnapshot", "userManuel", "feedBack", "webSites", "about" })
                    Assert.Equal(new[] { m + "ToolStripMenuItem_Click" }, Handlers(f.Menu(m + "ToolStripMenuItem"), "Click"));
                foreach (var b in new[] { "button1", "button3", "button4" })
                    Assert.Equal(new[] { b + "_Click" }, Handlers(f.Field<Button>(b), "Click"));
                // Each tuple names a form field, one of its events and the single handler
                // expected; reading every field as a Component lets grids, text boxes and the tab
                // control share one check.
                var wiring = new (string control, string ev, string handler)[]
                {
                    ("dataGridView1", "MouseDown", "dataGridView1_MouseDownSelectRow"),
                    ("dataGridView2", "CellClick", "dataGridView2_CellClick"), ("dataGridView2", "CellEndEdit", "dataGridView2_CellEndEdit"),
                    ("dataGridView2", "CellValidating", "dataGridView2_CellValidating"), ("dataGridView2", "MouseDown", "dataGridView2_MouseDownSelectRow"),
                    ("dataGridView3", "CellEndEdit", "dataGridView3_CellEndEdit"), ("dataGridView3", "CellValidating", "dataGridView3_CellValidating"),
                    ("dataGridView3", "MouseDown", "dataGridView3_MouseDownSelectRow"), ("dataGridViewSensors", "CellClick", "dataGridViewSensors_CellClick"),
                    ("dataGridViewSensors", "MouseDown", "dataGridViewSensors_MouseDown"), ("textBox2", "TextChanged", "textBox2_TextChanged"),
                    ("textBox3", "TextChanged", "textBox3_TextChanged"), ("tabControlParams", "SelectedIndexChanged", "tabControlParams_SelectedIndexChanged"),
                };
                foreach (var w in wiring)
                    Assert.Equal(new[] { w.handler }, Handlers(f.Field<Component>(w.control), w.ev));
                Assert.Equal(new[] { "timer1_Tick" }, Handlers(f.Field<Timer>("timer1"), "Tick"));
                Assert.Equal(new[] { "timer2_Tick" }, Handlers(f.Field<Timer>("timer2"), "Tick"));
                Assert.Equal(new[] { "SensorRefreshTimer_Tick" }, Handlers(f.Field<Timer>("sensorRefreshTimer"), "Tick"));
                // The handlers of each grid's context-menu items are flattened in item order, so
                // the fourth entry also checks the order of the three sensor items.
                var menus = new[] { "dataGridView1", "dataGridView2", "dataGridView3", "dataGridViewSensors" }
                    .Select(g => f.Grid(g).ContextMenuStrip.Items.Cast<ToolStripItem>().SelectMany(i => Handlers(i, "Click")).ToArray()).ToArray();
                Assert.Equal(new[] { "InterfacesContextMenu_OpenInterfaceConfig_Click" }, menus[0]);
                Assert.Equal(new[] { "RdmMasterContextMenu_OpenInterfaceConfig_Click" }, menus[1]);
                Assert.Equal(new[] { "ParamsContextMenu_GetParameter_Click" }, menus[2]);
                Assert.Equal(new[] { "SensorContextMenu_RecordSensor_Click", "SensorContextMenu_ClearSensor_Click", "SensorContextMenu_RequestValues_Click" }, menus[3]);
            });
        }

        [Fact]
        public void PollNowListsTheNodeInTheInterfacesGrid()
        {
            f.Quiet();
            // Emptying the static node list and both grids makes the poll reply add the node back
            // as row 0, so its cells can be checked by position.
            f.Ui(() => { Form.rdmmasterlist.Clear(); f.Grid("dataGridView1").Rows.Clear(); f.Grid("dataGridView2").Rows.Clear(); });
            int polls = Logged("ArtPoll");
            // button1 must send exactly one ArtPoll; the baseline is taken after Quiet, so no
            // earlier traffic is still arriving.
            f.Ui(() => f.Field<Button>("button1").PerformClick());
            Assert.True(FormFixture.WaitUntil(() => f.RowOf("dataGridView1", 4, "127.0.0.2") == 0));
            Assert.Equal(polls + 1, Logged("ArtPoll"));
            Assert.Equal("2", f.Cell("dataGridView1", 0, 1));
            Assert.StartsWith("ArtNet stand-in", f.Cell("dataGridView1", 0, 3));
            Assert.StartsWith("ArtNetNode stand-in", f.Cell("dataGridView1", 0, 6));
            Assert.Equal("1.4", f.Cell("dataGridView1", 0, 7));
        }

        [Fact]
        public void MonitoringPollsAsksTheTableOfDevicesAndFixturesThenPauses()
        {
            f.Quiet();
            f.Ui(() => { Form.rdmmasterlist.Clear(); f.Grid("dataGridView1").Rows.Clear(); f.Grid("dataGridView2").Rows.Clear(); });
            int polls = Logged("ArtPoll"), tods = Logged("ArtTodRequest"), rdm = Logged("ArtRdm GET");
            // Presets the static count to 230 before monitoring starts, the same way Discover
            // does.
            Form.count = 230;
            f.Ui(() => f.Menu("discoverDevicesToolStripMenuItem").PerformClick());
            // At least two polls show that monitoring repeats, while a table request and an RDM
            // GET show it has moved on to devices and fixtures.
            Assert.True(FormFixture.WaitUntil(() => Logged("ArtPoll") >= polls + 2 && Logged("ArtTodRequest") > tods && Logged("ArtRdm GET") > rdm));
            f.Ui(() => f.Menu("pauseMonitoringToolStripMenuItem").PerformClick());
            // The first sleep lets traffic already in flight land after the pause; the log must
            // then keep its length for 1.5 s, which shows the pause stopped all sending.
            System.Threading.Thread.Sleep(500);
            int all = f.Node.LogSnapshot().Length;
            System.Threading.Thread.Sleep(1500);
            Assert.Equal(all, f.Node.LogSnapshot().Length);
        }

        [Fact]
        public void FixturesAreListedWithMakerNamesAndTheirDataReadIn()
        {
            f.Discover();
            // Called directly with a null sender, as several tests do after stored data changes,
            // before the dataGridView2 cells are read.
            f.Ui(() => f.Call("userManuelToolStripMenuItem_Click", null, EventArgs.Empty));
            foreach (var fx in f.Node.Fixtures)
            {
                int row = f.RowOf("dataGridView2", 9, fx.UidText);
                Assert.True(row >= 0);
                // Fixtures flagged MakerPids must show the maker name from the loaded list in
                // column 10, and the rest the unknown-maker text.
                Assert.Equal(fx.MakerPids ? "Cyvorio Electronic Limited Company" : "Unknown Manufacturer", f.Cell("dataGridView2", row, 10));
                Assert.Equal("127.0.0.2", f.Cell("dataGridView2", row, 4));
                Assert.Equal(fx.DeviceLabel, f.Cell("dataGridView2", row, 8));
                Assert.Equal("[0x00] No", f.Cell("dataGridView2", row, 11));
                Assert.Equal("1", f.Cell("dataGridView2", row, 12));
                Assert.Equal(fx.StartAddress.ToString(), f.Cell("dataGridView2", row, 13));
                Assert.Equal(fx.Footprint.ToString(), f.Cell("dataGridView2", row, 14));
            }
            // Gathers every stored UID across all nodes; ToArray makes the enumeration run over
            // copies of the lists that the form's threads update.
            var stored = f.Ui(() => Form.rdmmasterlist.ToArray().SelectMany(n => n.UidList.ToArray()).ToList());
            Assert.All(stored, u =>
            {
                Assert.Equal("1.4.0 stand-in", System.Text.Encoding.ASCII.GetString(u.Soft_ver_label[0].textbyte));
                Assert.Single(u.Identifystatus);
                Assert.Contains(u.Supportedparameters, p => p.parameters[0] == 0x82 && p.parameters[1] == 0x00);
                Assert.Single(u.manufacturer_Labels);
                // Sensors 0 and 1 match the two sensor definitions that Discover waits for on each
                // fixture.
                Assert.Equal(new byte[] { 0, 1 }, u.Sensor_Definitions.Select(d => d.sensor_number).OrderBy(n => n));
            });
            // Only the fixture whose first UID byte is 0x09 carries the maker-specific data: four
            // output thresholds and four PWM entries 0, 25, 50 and 75, matching a channel count of
            // 4. Fixture 0x7A's gammaCorrections stays null rather than empty.
            var maker = stored.First(u => u.Uid1 == 0x09);
            Assert.Equal(4, maker.outputthresholds.Count);
            Assert.Equal(22, maker.gammaCorrections[0].gamma);
            Assert.Equal(12, maker.pwmFrequencies[0].raw);
            Assert.Equal(4, maker.channelCounts[0].count);
            Assert.Equal(new byte[] { 0, 25, 50, 75 }, maker.ch5_Pwms.Select(p => p.pwm));
            Assert.Null(stored.First(u => u.Uid1 == 0x7A).gammaCorrections);
        }

        /// <summary>
        /// Forces a table request by setting count to 239 and running one timer1 tick by hand. It
        /// then waits until the node logs a new ArtTodData it sent, plus 300 ms for the form to
        /// handle that reply.
        /// </summary>
        private void RequestTod()
        {
            int Replies() => f.Node.LogSnapshot().Count(l => l.StartsWith("send") && l.Contains("ArtTodData"));
            int replies = Replies();
            Form.count = 239;
            f.Call("timer1_Tick", null, EventArgs.Empty);
            Assert.True(FormFixture.WaitUntil(() => Replies() > replies));
            System.Threading.Thread.Sleep(300);
        }

        [Fact]
        public void AFixtureMissingFromTheTableForOver120sIsMarkedAndClearsWhenBack()
        {
            f.Discover();
            f.Ui(() => f.Call("userManuelToolStripMenuItem_Click", null, EventArgs.Empty));
            var gone = f.NodeFixture("7A70:00000003");
            f.Ui(() =>
            {
                // Back-dates each UID's last-seen time so the two fixtures straddle the 120 s
                // limit in the test name: 0x7A goes to 121 s ago and the others to 100 s ago.
                foreach (var u in Form.rdmmasterlist[0].UidList.ToArray())
                    u.time[0] = DateTime.Now.AddSeconds(u.Uid1 == 0x7A ? -121 : -100);
            });
            // InToD false leaves a fixture out of the node's table replies.
            gone.InToD = false;
            try
            {
                f.NodeFixture("0934:00000001").InToD = false;
                RequestTod();
                // The row is found once, and the wait rereads its status column 1 until the "!"
                // mark appears.
                int row = f.RowOf("dataGridView2", 9, "7A70:00000003");
                Assert.True(FormFixture.WaitUntil(() => f.Cell("dataGridView2", row, 1) == "!"));
                Assert.Equal(Form.redColor.ToArgb(), f.Ui(() => f.Grid("dataGridView2").Rows[row].DefaultCellStyle.BackColor.ToArgb()));
                // 100 s without a table entry is not yet offline.
                Assert.Equal("", f.Cell("dataGridView2", f.RowOf("dataGridView2", 9, "0934:00000001"), 1) ?? "");
            }
            finally
            {
                // Restored in finally, so a failed assertion does not leave the fixtures missing
                // for later tests.
                gone.InToD = true;
                f.NodeFixture("0934:00000001").InToD = true;
            }
            // A fresh reply that lists the fixture again must clear the mark and turn the row
            // white.
            RequestTod();
            int back = f.RowOf("dataGridView2", 9, "7A70:00000003");
            Assert.True(FormFixture.WaitUntil(() => f.Cell("dataGridView2", back, 1) == ""));
            Assert.Equal(Color.White.ToArgb(), f.Ui(() => f.Grid("dataGridView2").Rows[back].DefaultCellStyle.BackColor.ToArgb()));
        }

        /// <summary>
        /// Builds a packet with the "Art-Net" header and fixed header bytes, net at offset 21, port
        /// address at 23 and one 6-byte UID at 28, which fills the 34-byte buffer. Binding the
        /// client to fromAddress sets the sender IP the form sees.
        /// </summary>
        private void SendTod(string fromAddress, byte net, byte address, byte[] uid)
        {
            var p = new byte[34];
            System.Text.Encoding.ASCII.GetBytes("Art-Net").CopyTo(p, 0);
            p[9] = 0x81; p[11] = 14; p[13] = 1; p[21] = net; p[23] = address; p[25] = 1; p[27] = 1;
            uid.CopyTo(p, 28);
            using (var c = new UdpClient(new IPEndPoint(IPAddress.Parse(fromAddress), 0)))
                c.Send(p, p.Length, new IPEndPoint(IPAddress.Loopback, 6454));
        }

        [Fact]
        public void TodDataIsMatchedOnPortAddressNetAndSenderIp()
        {
            f.Discover();
            // The last UID byte tags which of the four packets, if any, the form accepted for the
            // listed node.
            bool Known(byte last) => f.Ui(() => Form.rdmmasterlist[0].UidList.ToArray().Any(u => u.Uid1 == 0x55 && u.Uid6 == last));
            SendTod("127.0.0.3", 0, 0x01, new byte[] { 0x55, 0, 0, 0, 0, 1 });
            SendTod("127.0.0.2", 1, 0x01, new byte[] { 0x55, 0, 0, 0, 0, 2 });
            SendTod("127.0.0.2", 0, 0x02, new byte[] { 0x55, 0, 0, 0, 0, 3 });
            SendTod("127.0.0.2", 0, 0x01, new byte[] { 0x55, 0, 0, 0, 0, 4 });
            try
            {
                Assert.True(FormFixture.WaitUntil(() => Known(4)));
                Assert.False(Known(1) || Known(2) || Known(3));
            }
            finally
            {
                // Removes the injected 0x55 UIDs and refreshes, so later tests see only the node's
                // three fixtures.
                f.Ui(() => { Form.rdmmasterlist[0].UidList.RemoveAll(u => u.Uid1 == 0x55); f.Call("userManuelToolStripMenuItem_Click", null, EventArgs.Empty); });
            }
        }

        [Fact]
        public void DeviceInfoIsStoredOnceAndReplacedWhenAFieldChanges()
        {
            f.Discover();
            var fx = f.NodeFixture("0934:00000002");
            ushort footprint = fx.Footprint;
            int row = f.RowOf("dataGridView2", 9, fx.UidText);
            // Builds a DEVICE_INFO GET with the form's own rdmnode.rdm_parameter, wraps it with
            // CreateArtRDM and sends it through SendArtNetMessage. It then waits for a new
            // GET_RESPONSE 0x0060 for this UID in the node log, plus 300 ms for the form to store
            // the response.
            void GetDeviceInfo()
            {
                int before = f.Node.LogSnapshot().Count(l => l.Contains("GET_RESPONSE 0x0060 " + fx.UidText));
                f.Ui(() =>
                {
                    var node = Form.rdmmasterlist[0];
                    var uid = node.UidList.ToArray().First(u => u.Uid6 == 2 && u.Uid1 == 0x09);
                    var packet = rdmnode.rdm_parameter(rdmnode.rdm_properties.DEVICE_INFO, node, uid, null, 0x20);
                    f.Call("SendArtNetMessage", f.Call("CreateArtRDM", 49, node.SubH, node.Sub, node.SwOut[0], packet), "127.0.0.2");
                });
                Assert.True(FormFixture.WaitUntil(() => f.Node.LogSnapshot().Count(l => l.Contains("GET_RESPONSE 0x0060 " + fx.UidText)) > before));
                System.Threading.Thread.Sleep(300);
            }
            var infos = f.Ui(() => Form.rdmmasterlist[0].UidList.ToArray().First(u => u.Uid6 == 2 && u.Uid1 == 0x09).Device_Info);
            try
            {
                // A repeated response with unchanged fields keeps a single entry. After the
                // footprint changes to 7, the entry is replaced rather than appended, and grid
                // column 14 shows 7.
                GetDeviceInfo();
                Assert.Single(infos);
                fx.Footprint = 7;
                GetDeviceInfo();
                Assert.Single(infos);
                Assert.Equal(7, infos[0].DMX512_FootprintL);
                Assert.Equal("7", f.Cell("dataGridView2", row, 14));
            }
            finally
            {
                // The original footprint is restored and read back in, so the stored device info
                // matches the node again.
                fx.Footprint = footprint;
                GetDeviceInfo();
            }
        }

        [Fact]
        public void IdentifyAllAndStopFromButtonsAndMenu()
        {
            f.Discover();
            f.Ui(() => f.Call("userManuelToolStripMenuItem_Click", null, EventArgs.Empty));
            // Clicks on the UI thread, then requires every node fixture's Identify to match
            // immediately, while grid column 11 may lag and is waited for.
            void Check(Action click, byte identify, string shown)
            {
                f.Ui(click);
                Assert.All(f.Node.Fixtures, fx => Assert.Equal(identify, fx.Identify));
                Assert.True(FormFixture.WaitUntil(() => f.Node.Fixtures.All(fx => f.Cell("dataGridView2", f.RowOf("dataGridView2", 9, fx.UidText), 11) == shown)));
            }
            Check(() => f.Field<Button>("button3").PerformClick(), 1, "[0x01] Yes");
            Check(() => f.Field<Button>("button4").PerformClick(), 0, "[0x00] No");
            Check(() => f.Menu("identifyAllDevicesToolStripMenuItem").PerformClick(), 1, "[0x01] Yes");
            Check(() => f.Menu("stopIdentifyAllDevicesSetIdentifyDeviceToolStripMenuItem").PerformClick(), 0, "[0x00] No");
        }

        /// <summary>
        /// Raises a right-button MouseDown 2 px inside the row's column-1 cell, so the form's
        /// MouseDown handler selects that row before the context-menu item is clicked.
        /// </summary>
        private void RightClickRow(string grid, int row) => f.Raise(f.Grid(grid), "OnMouseDown", f.Ui(() =>
        {
            var r = f.Grid(grid).GetCellDisplayRectangle(1, row, false);
            return new MouseEventArgs(MouseButtons.Right, 1, r.X + 2, r.Y + 2, 0);
        }));

        [Fact]
        public void OpenANodesWebPageFromBothGridMenus()
        {
            f.Discover();
            f.Ui(() => { f.Call("UpdateRdmMasterGridView"); f.Call("userManuelToolStripMenuItem_Click", null, EventArgs.Empty); });
            foreach (var grid in new[] { "dataGridView1", "dataGridView2" })
            {
                RightClickRow(grid, 0);
                Assert.Equal(0, f.Ui(() => f.Grid(grid).CurrentRow.Index));
                var item = f.Ui(() => f.Grid(grid).ContextMenuStrip.Items[0]);
                // Mono cannot start a URL: Process.Start throws and the handler's own box shows it.
                var boxes = f.WithDialogs(() => item.PerformClick());
                Assert.Equal(new[] { "Hata: Web sayfası açılırken hata oluştu: Cannot find the specified file" }, boxes);

                // With the IP cell emptied, the handler must show its missing-address box instead
                // of opening a page; the value is put back before the assertion, so a failure
                // leaves the grid as it was.
                object ip = f.Ui(() => f.Grid(grid).Rows[0].Cells[4].Value);
                f.Ui(() => f.Grid(grid).Rows[0].Cells[4].Value = null);
                boxes = f.WithDialogs(() => item.PerformClick());
                f.Ui(() => f.Grid(grid).Rows[0].Cells[4].Value = ip);
                Assert.Equal(new[] { "Hata: IP adresi bulunamadı." }, boxes);
            }
        }

        [Fact]
        public void VendorLinksReachProcessStart()
        {
            foreach (var item in new[] { "feedBackToolStripMenuItem", "webSitesToolStripMenuItem" })
            {
                // These items let the exception from Process.Start escape, and it arrives wrapped
                // by Invoke, so the chain is unwound to the innermost exception before its type
                // and stack trace are checked.
                var ex = Assert.ThrowsAny<Exception>(() => f.Ui(() => f.Menu(item).PerformClick()));
                while (ex.InnerException != null) ex = ex.InnerException;
                Assert.IsType<Win32Exception>(ex);
                Assert.Contains("Process.Start", ex.StackTrace);
            }
        }
    }
}
