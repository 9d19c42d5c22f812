using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ArtNetNode;
using WindowsFormsApp1;
using WindowsFormsApp1.Services;
using Xunit;

namespace Cyvorio.Tests
{
    // The real form as Program starts it, on its own UI thread, with the node stand-in
    // in-process on 127.0.0.2 and BroadcastAddress pointed at it. One form for all tests:
    // the socket bound last on 6454 takes every unicast reply.
    public sealed class FormFixture : IDisposable
    {
        public const string NodeAddress = "127.0.0.2";
        public readonly Node Node = new Node(NodeAddress) { Echo = false };
        public WindowsFormsApp1.Cyvorio Form;
        private readonly Thread ui;

        public FormFixture()
        {
            var settings = (ApplicationSettingsBase)typeof(WindowsFormsApp1.Cyvorio).Assembly
                .GetType("WindowsFormsApp1.Properties.Settings").GetProperty("Default").GetValue(null);
            settings["BroadcastAddress"] = NodeAddress;
            Assert.Equal(NodeAddress, settings["BroadcastAddress"]);
            Node.Start();
            var ready = new ManualResetEventSlim();
            ui = new Thread(() =>
            {
                Application.EnableVisualStyles();
                Form = new WindowsFormsApp1.Cyvorio();
                // The program reads the maker list from its own folder; the test host runs from another one.
                Field<EstaManufacturerService>("_estaManufacturerService").LoadFromJson(AppDomain.CurrentDomain.BaseDirectory);
                Form.Shown += (s, e) => ready.Set();
                Application.Run(Form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            Assert.True(ready.Wait(30000), "form did not show");
        }

        public void Ui(Action action) => Form.Invoke(action);

        public T Ui<T>(Func<T> func) => (T)Form.Invoke(func);

        public T Field<T>(string name) =>
            (T)typeof(WindowsFormsApp1.Cyvorio).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form);

        public object Call(string method, params object[] args) => Ui(() =>
            typeof(WindowsFormsApp1.Cyvorio).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Form, args));

        // Raises a protected On<Event> of a control, so the event goes through the form's wiring.
        public void Raise(Control control, string onEvent, EventArgs args) => Ui(() =>
            control.GetType().GetMethod(onEvent, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { args.GetType() }, null)
                .Invoke(control, new object[] { args }));

        public DataGridView Grid(string name) => Field<DataGridView>(name);

        public string Cell(string grid, int row, int col) => Ui(() => Grid(grid).Rows[row].Cells[col].Value?.ToString());

        public int RowOf(string grid, int col, string text) => Ui(() =>
            Grid(grid).Rows.Cast<DataGridViewRow>().FirstOrDefault(r => $"{r.Cells[col].Value}" == text)?.Index ?? -1);

        public static bool WaitUntil(Func<bool> condition, int timeoutMs = 20000)
        {
            var end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (DateTime.Now < end)
            {
                if (condition()) return true;
                Thread.Sleep(100);
            }
            return condition();
        }

        public Fixture NodeFixture(string uid) => Node.Fixtures.First(f => f.UidText == uid);

        public int RequestCount(byte commandClass, ushort pid) =>
            Node.RequestsSnapshot().Count(r => r.CommandClass == commandClass && r.Pid == pid);

        public RdmRequest LastRequest(byte commandClass, ushort pid) =>
            Node.RequestsSnapshot().Last(r => r.CommandClass == commandClass && r.Pid == pid);

        // Poll, monitor until every fixture's data is read in, then pause: the state most tests start from.
        public void Discover()
        {
            bool Complete() => Ui(() => WindowsFormsApp1.Cyvorio.rdmmasterlist.ToArray().Sum(n => n.UidList.ToArray().Count(u =>
                u.Device_Info.Count > 0 && u.Identifystatus.Count > 0 && u.device_Labels.Count > 0 && u.Sensor_Definitions.Count == 2 && u.Commsstatus.Count > 0 &&
                (u.Uid1 != 0x09 || (u.pwmFrequencies != null && u.pwmFrequencies.Count > 0 && u.gammaCorrections != null &&
                 u.gammaCorrections.Count > 0 && u.channelCounts != null && u.channelCounts.Count > 0 && u.ch5_Pwms.Count > 0 &&
                 u.outputthresholds.Count > 0)))) == 3);
            if (Complete()) { Quiet(); return; }
            WindowsFormsApp1.Cyvorio.count = 230;
            Ui(() => Menu("discoverDevicesToolStripMenuItem").PerformClick());
            Assert.True(WaitUntil(Complete, 60000), "fixture data not read in " + string.Join(" | ", Ui(() => WindowsFormsApp1.Cyvorio.rdmmasterlist.ToArray().SelectMany(n => n.UidList.ToArray()).Select(u =>
                $"{u.Uid1:X2}{u.Uid6}: di{u.Device_Info.Count} id{u.Identifystatus.Count} dl{u.device_Labels.Count} sd{u.Sensor_Definitions.Count} cs{u.Commsstatus.Count} pf{u.pwmFrequencies?.Count} g{u.gammaCorrections?.Count} cc{u.channelCounts?.Count} p{u.ch5_Pwms.Count} t{u.outputthresholds.Count} time{(DateTime.Now - u.time[0]).TotalSeconds:0}"))));
            Ui(() => Menu("pauseMonitoringToolStripMenuItem").PerformClick());
            Quiet();
        }

        // Waits until the node has been silent for a second and the form's socket holds nothing unread. The form
        // answers each datagram in turn through the UI thread, so after monitoring its socket can hold a backlog
        // (a full buffer drops the next replies) while its receive thread still walks the node list.
        public void Quiet()
        {
            int seen = -1;
            var since = DateTime.Now;
            WaitUntil(() =>
            {
                int logged = Node.LogSnapshot().Length;
                if (logged != seen || Field<UdpClient>("udpClient").Available > 0) { seen = logged; since = DateTime.Now; }
                return (DateTime.Now - since).TotalMilliseconds >= 1000;
            }, 30000);
        }

        // Drops what the form stored of a fixture's changeable data, so that the next Discover reads it again.
        public void Forget(string uid)
        {
            Quiet();
            Ui(() =>
            {
                foreach (var u in WindowsFormsApp1.Cyvorio.rdmmasterlist.ToArray().SelectMany(n => n.UidList.ToArray())
                    .Where(u => $"{u.Uid1:X2}{u.Uid2:X2}:{u.Uid3:X2}{u.Uid4:X2}{u.Uid5:X2}{u.Uid6:X2}" == uid))
                {
                    u.Device_Info.Clear(); u.device_Labels.Clear(); u.Identifystatus.Clear(); u.outputthresholds.Clear();
                    u.ch5_Pwms.Clear(); u.channelCounts?.Clear(); u.gammaCorrections?.Clear(); u.pwmFrequencies?.Clear();
                }
            });
        }

        // Runs an action and waits for the node to get a new request of that kind; returns its data.
        public byte[] Sent(byte commandClass, ushort pid, Action action)
        {
            int before = RequestCount(commandClass, pid);
            action();
            Assert.True(WaitUntil(() => RequestCount(commandClass, pid) > before), $"no request 0x{commandClass:X2} 0x{pid:X4}");
            return LastRequest(commandClass, pid).Data;
        }

        public ToolStripMenuItem Menu(string name) => Field<ToolStripMenuItem>(name);

        // Clicks a devices-grid row through the grid's CellClick wiring.
        public void SelectDevice(string uid)
        {
            int row = RowOf("dataGridView2", 9, uid);
            Assert.True(row >= 0, uid + " not listed");
            Ui(() => Grid("dataGridView2").CurrentCell = Grid("dataGridView2").Rows[row].Cells[9]);
            Raise(Grid("dataGridView2"), "OnCellClick", new DataGridViewCellEventArgs(9, row));
        }

        // Types text into a cell as a user would: begin edit, set the editor's text, end edit.
        // Returns null when accepted, or the row's error text when CellValidating refused it. Mono
        // gives a combo cell no editor, so a choice there is committed to the cell and its CellEndEdit raised.
        public string Edit(string grid, int row, int col, object value) => Ui(() =>
        {
            var g = Grid(grid);
            g.CurrentCell = g.Rows[row].Cells[col];
            if (g.CurrentCell is DataGridViewComboBoxCell)
            {
                g.CurrentCell.Value = value;
                Raise(g, "OnCellEndEdit", new DataGridViewCellEventArgs(col, row));
                return null;
            }
            g.BeginEdit(true);
            g.EditingControl.Text = value.ToString();
            g.NotifyCurrentCellDirty(true);
            if (g.EndEdit()) return null;
            string error = g.Rows[row].ErrorText;
            g.CancelEdit();
            g.Rows[row].ErrorText = "";
            return error;
        });

        // Runs a handler on the UI thread and closes each modal box it opens; returns "caption: text" of each.
        public List<string> WithDialogs(Action action)
        {
            var seen = new List<string>();
            bool done = false;
            var closer = new Thread(() =>
            {
                while (!Volatile.Read(ref done))
                {
                    Thread.Sleep(200);
                    try
                    {
                        Form.BeginInvoke((Action)(() =>
                        {
                            foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f != Form && f.Modal).ToArray())
                            {
                                var text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(f);
                                lock (seen) seen.Add(f.Text + ": " + text);
                                f.Close();
                            }
                        }));
                    }
                    catch (InvalidOperationException) { }
                }
            }) { IsBackground = true };
            closer.Start();
            try { Ui(action); }
            finally { Volatile.Write(ref done, true); closer.Join(); }
            lock (seen) return seen.ToList();
        }

        public void Dispose()
        {
            try { Ui(() => Form.Close()); } catch { }
            Node.Dispose();
        }
    }

    [CollectionDefinition("Form")]
    public class FormCollection : ICollectionFixture<FormFixture> { }
}
