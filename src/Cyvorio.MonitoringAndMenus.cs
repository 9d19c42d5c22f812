/*
 * Drives the form's Art-Net and RDM monitoring and its menu actions. Each timer1 tick broadcasts
 * ArtPoll every fourth tick and sends ArtTodRequest to flagged nodes every 240th tick. It then
 * walks each node in rdmmasterlist and each UID whose time[0] is under 30 seconds old, sending RDM
 * GET requests for whatever that UID's reply lists still lack. The identify buttons and menu items
 * send an IDENTIFY_DEVICE set and a read-back to every known UID, timer2 copies received device
 * labels into the device grid, and the remaining handlers open single-instance windows, filter
 * grid rows and save a JSON snapshot of rdmmasterlist. The sending handlers reuse form fields such
 * as rdm_Packet, ipAddress, Ip and byteDizi as scratch values, setting them right before each use.
 */
using Newtonsoft.Json; // Bu using ifadesi dosyanın başında olmalı!
using System;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using CYVORIOEXPLORER;
using WindowsFormsApp1.Services;


namespace WindowsFormsApp1
{
    public partial class Cyvorio : System.Windows.Forms.Form
    {
        /// <summary>
        /// count carries state from tick to tick, and the RDM chain below advances at most one step
        /// per UID per tick, because each request is sent only while its matching reply list is
        /// still empty.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {

            // The ArtPoll packet is rebuilt on every tick, even though it is only sent on every
            // fourth one.
            artpollMessage = CreateArtpollMessage();
            try
            {
                // count runs from 1 to 240 and then resets, so ArtPoll goes out 60 times per
                // cycle, on ticks 4, 8, ..., 240.
                count++;
                if (count % 4 == 0)
                {
                    // The poll is broadcast to the address from application settings, so any node
                    // on that network can answer.
                    SendArtNetMessage(artpollMessage, Properties.Settings.Default.BroadcastAddress);
                }
                // At 240 the TodRequest round runs. The poll for tick 240 has already gone out
                // above, because 240 is divisible by 4.
                if (count >= 240)
                {
                    for (int i = 0; i < rdmmasterlist.Count; i++)
                    {
                        // Only nodes with bit 0x02 of Status set are asked. For them, the low
                        // nibble of SwOut[0] and the low nibble of Sub are packed into one byte:
                        // SwOut[0]=0x23 and Sub=0x01 give 0x03|0x10=0x13. BitConverter then turns
                        // that uint into four bytes in host order, which is 0x13,0,0,0 on
                        // little-endian machines.
                        if ((rdmmasterlist[i].Status & 0x02) == 0x02)
                        {
                            // 32-bit bir tamsayıya dönüştürülecek değerleri birleştirin

                            birlesikDeger = ((rdmmasterlist[i].SwOut[0] & 0x0Fu) | ((uint)rdmmasterlist[i].Sub << 4 & 0xF0u));
                            // dönüştürülmüş byte dizisini biten, byte dizisi adında bir alana atayın
                            additionalData = BitConverter.GetBytes(birlesikDeger);
                            // a.Ip goes through the IPAddress constructor and is rendered as text
                            // because SendArtNetMessage takes the address as a string. The same
                            // two steps repeat before every unicast below.
                            ipAddress = new System.Net.IPAddress(rdmmasterlist[i].Ip);
                            Ip = ipAddress.ToString();

                            SendArtNetMessage(CreateArtTodRequest(additionalData, rdmmasterlist[i].SubH), Ip);
                        }
                    }
                    // The reset happens only after every flagged node has been sent its request.
                    // If an exception skips it, count stays at 240 or above, and because the test
                    // is >= 240 the round is retried on the next tick.
                    count = 0;
                }
                // ToArray copies the node list first, so changes to rdmmasterlist while this loop
                // runs do not break the enumeration. Each UidList is copied the same way.
                foreach (rdmnode.ArtnetReply a in rdmmasterlist.ToArray())
                {
                    if (a.UidList.Count != 0)
                    {
                        foreach (rdmnode.uid b in a.UidList.ToArray())
                        {
                            // A UID with no timestamps yet gets no requests at all, including the
                            // sensor and parameter requests further down.
                            if (b.time.Count == 0)
                            {
                                continue;
                            }
                            else
                            {
                                // Age is measured from time[0]. For example, an age of 12.5 s
                                // passes the 30-second test and 30.0 s does not.
                                time_fark = DateTime.Now - b.time[0];
                                if (time_fark.TotalSeconds < 30)
                                {
                                    // Each branch fires only when its own list is empty and the
                                    // previous step's list holds exactly one entry. A UID
                                    // therefore moves from DEVICE_INFO to SOFTWARE_VERSION_LABEL
                                    // to IDENTIFY_DEVICE to SUPPORTED_PARAMETERS over successive
                                    // ticks. If any of these lists holds two entries, the chain
                                    // stops there for good.
                                    if (b.Device_Info.Count == 0)
                                    {
                                        // Null data with 32 pairs with the 49-byte length given to
                                        // CreateArtRDM. Requests that carry one data byte use 50
                                        // instead.
                                        rdm_Packet = rdmnode.rdm_parameter(rdmnode.rdm_properties.DEVICE_INFO, a, b, null, 32);
                                        ipAddress = new System.Net.IPAddress(a.Ip);
                                        Ip = ipAddress.ToString();
                                        SendArtNetMessage(CreateArtRDM(49, a.SubH, a.Sub, a.SwOut[0], rdm_Packet), Ip);
                                        // The pause spaces out consecutive packets by
                                        // system_sleep_time. It blocks the thread running this
                                        // handler, so a tick that sends many requests takes
                                        // correspondingly longer.
                                        Thread.Sleep(system_sleep_time);
                                    }
                                    else if (b.Soft_ver_label.Count == 0 && b.Device_Info.Count == 1)
                                    {
                                        rdm_Packet = rdmnode.rdm_parameter(rdmnode.rdm_properties.SOFTWARE_VERSION_LABEL, a, b, null, 32);
                                        ipAddress = new System.Net.IPAddress(a.Ip);
                                        Ip = ipAddress.ToString();
                                        SendArtNetMessage(CreateArtRDM(49, a.SubH, a.Sub, a.SwOut[0], rdm_Packet), Ip);
                                        Thread.Sleep(system_sleep_time);
                                    }
                                    else if (b.Identifystatus.Count == 0 && b.Soft_ver_label.Count == 1)
                                    {
                                        rdm_Packet = rdmnode.rdm_parameter(rdmnode.rdm_properties.IDENTIFY_DEVICE, a, b, null, 32);
                                        ipAddress = new System.Net.IPAddress(a.Ip);
                                        Ip = ipAddress.ToString();
                                        SendArtNetMessage(CreateArtRDM(49, a.SubH, a.Sub, a.SwOut[0], rdm_Packet), Ip);
                                        Thread.Sleep(system_sleep_time);
                                    }
                                    else if (b.Supportedparameters.Count == 0 && b.Identifystatus.Count == 1)
                                    {
                                        rdm_Packet = rdmnode.rdm_parameter(rdmnode.rdm_properties.SUPPORTED_PARAMETERS, a, b, null, 32);
                                        ipAddress = new System.Net.IPAddress(a.Ip);
                                        Ip = ipAddress.ToString();
                                        SendArtNetMessage(CreateArtRDM(49, a.SubH, a.Sub, a.SwOut[0], rdm_Packet), Ip);
                                        Thread.Sleep(system_sleep_time);
                                    }

                                    // Sensor definitions depend only on DEVICE_INFO having
                                    // arrived, not on the chain above. They can therefore go out
                                    // in the same tick as a chain request.
                                    if (b.Device_Info.Count > 0)
                                    {
                                        // The 16-bit sensor count comes from the high and low
                                        // bytes of the first DEVICE_INFO reply; for example,
                                        // H=0x01 and L=0x02 give 258.
                                        int sensorCount = (b.Device_Info[0].Sensor_CountH << 8) | b.Device_Info[0].Sensor_CountL;

                                        if (sensorCount > 0)
                                        {
                                            for (int sensorIndex = 0; sensorIndex < sensorCount; sensorIndex++)
                                            {
                                                // A sensor counts as known when any stored
                                                // definition carries its number. The index is cast
                                                // to byte, so past 255 the comparison wraps, and
                                                // index 256 matches sensor 0.
                                                bool sensorExists = b.Sensor_Definitions.Any(s => s.sensor_number == (byte)sensorIndex);

                                                if (!sensorExists)
                                                {
                                                    // The single data byte names the sensor to define,
                                                    // which is why the length below is 50 rather than
                                                    // 49.
                                                    byte[] PdData = new byte[] { (byte)sensorIndex };
                                                    rdm_Packet = rdmnode.rdm_parameter(
                                                        rdmnode.rdm_properties.SENSOR_DEFINITION,
                                                        a, b, PdData, 32);

                                                    ipAddress = new System.Net.IPAddress(a.Ip);
                                                    Ip = ipAddress.ToString();
                                                    SendArtNetMessage(CreateArtRDM(50, a.SubH, a.Sub, a.SwOut[0], rdm_Packet), Ip);
                                                    Thread.Sleep(system_sleep_time);
                                                }
                                            }
                                        }
                                    }

                                    // Parameter codes reported by SUPPORTED_PARAMETERS decide
                                    // which optional requests are sent, again only while each
                                    // target list is empty.
                                    if (b.Supportedparameters.Count > 0)
                                    {
                                        foreach (rdmnode.supportedparameter sp in b.Supportedparameters.ToArray())
                                        {
                                            // Seven byte pairs are excluded outright; every other
                                            // pair is compared against the branches below, and a
                                            // pair matching none of them sends nothing.
                                            // parameters[0] and [1] are read without a length
                                            // check, so a shorter array throws and ends this
                                            // tick's pass through the outer catch.
                                            if (!(sp.parameters[0] == 0x01 && sp.parameters[1] == 0x00 ||
                                                sp.parameters[0] == 0x02 && sp.parameters[1] == 0x00 ||
                                                sp.parameters[0] == 0x03 && sp.parameters[1] == 0x00 ||
                                                sp.parameters[0] == 0x50 && sp.parameters[1] == 0x00 ||
                                                sp.parameters[0] == 0x60 && sp.parameters[1] == 0x00 ||
                                                sp.parameters[0] == 0xC0 && sp.parameters[1] == 0x00 ||
                                                sp.parameters[0] == 0x00 && sp.parameters[1] == 0x10))
                                            {
                                                // Each branch pairs a two-byte code with the list
                                                // that stores its reply; for example, 0x15,0x00 with
                                                // an empty Commsstatus sends COMMS_STATUS. Only the
                                                // first matching branch runs for a given sp.
                                                if (sp.parameters[0] == 0x15 && sp.parameters[1] == 0x00 && b.Commsstatus.Count == 0)
                                                {
                                                    rdm_Packet = rdmnode.rdm_parameter(rdmnode.rdm_properties.COMMS_STATUS, a, b, null, 32);
                                                    ipAddress = new System.Net.IPAddress(a.Ip);
                                                    Ip = ipAddress.ToString();
                                                    SendArtNetMessage(CreateArtRDM(49, a.SubH, a.Sub, a.SwOut[0], rdm_Packet), Ip);
                                                    Thread.Sleep(system_sleep_time);
                                                }
                                                else if (sp.parameters[0] == 0x81 && sp.parameters[1] == 0x00 && b.manufacturer_Labels.Count == 0)
                                                {
                                                    rdm_Packet = rdmnode.rdm_parameter(rdmnode.rdm_properties.MANUFACTURER_LABEL, a, b, null, 32);
                                                    ipAddress = new System.Net.IPAddress(a.Ip);
                                                    Ip = ipAddress.ToString();
                                                    SendArtNetMessage(CreateArtRDM(49, a.SubH, a.Sub, a.SwOut[0], rdm_Packet), Ip);
                                                    Thread.Sleep(system_sleep_time);
                                                }
                                                else if (sp.parameters[0] == 0x82 && sp.parameters[1] == 0x00 && b.device_Labels.Count == 0)
                                                {
                                                    rdm_Packet = rdmnode.rdm_parameter(rdmnode.rdm_properties.DEVICE_LABEL, a, b, null, 32);
                                                    ipAddress = new System.Net.IPAddress(a.Ip);
                                                    Ip = ipAddress.ToString();
                                                    SendArtNetMessage(CreateArtRDM(49, a.SubH, a.Sub, a.SwOut[0], rdm_Packet), Ip);
                                                    Thread.Sleep(system_sleep_time);
                                                }
                                                else if (sp.parameters[0] == 0x01 && sp.parameters[1] == 0x80 &&
                                             b.outputthresholds.Count == 0)
                                                {
                                                    // Pairs with 0x80 in the second byte are requested
                                                    // only from devices that pass a vendor check. The
                                                    // UID is formatted as four uppercase hex digits, a
                                                    // colon and eight more, so bytes 12 34 56 78 9A BC
                                                    // give "1234:56789ABC". The check passes if that
                                                    // text starts with a fixed prefix or if the
                                                    // looked-up manufacturer name contains a fixed
                                                    // company string.
                                                    string displayString = $"{b.Uid1:X2}{b.Uid2:X2}:{b.Uid3:X2}{b.Uid4:X2}{b.Uid5:X2}{b.Uid6:X2}";
                                                    string manuname = GetEstaManufacturerName(displayString);
                                                    bool displayStringStartsWith = displayString.StartsWith("0934:");
                                                    // Contains is case-sensitive, so the returned name
                                                    // must match the fixed text's exact casing.
                                                    bool cyvorioname = manuname.Contains("Cyvorio Electronic Limited Company");

                                                    // Either test alone is enough. A device that fails
                                                    // both is never asked, so outputthresholds stays
                                                    // empty and this check reruns on every tick.
                                                    if (displayStringStartsWith || cyvorioname)
                                                    {
                                                        rdm_Packet = rdmnode.rdm_parameter(rdmnode.rdm_properties.OUTPUT_THRESHOLD, a, b, null, 32);
                                                        ipAddress = new System.Net.IPAddress(a.Ip);
                                                        Ip = ipAddress.ToString();
                                                        SendArtNetMessage(CreateArtRDM(49, a.SubH, a.Sub, a.SwOut[0], rdm_Packet), Ip);
                                                        Thread.Sleep(system_sleep_time);
                                                    }
                                                }
                                                else if (sp.parameters[0] == 0x02 && sp.parameters[1] == 0x80 &&
                                                         b.ch5_Pwms.Count == 0)
                                                {
                                                    // This is the same vendor check as for
                                                    // OUTPUT_THRESHOLD, recomputed for this branch.
                                                    string displayString = $"{b.Uid1:X2}{b.Uid2:X2}:{b.Uid3:X2}{b.Uid4:X2}{b.Uid5:X2}{b.Uid6:X2}";
                                                    string manuname = GetEstaManufacturerName(displayString);
                                                    bool displayStringStartsWith = displayString.StartsWith("0934:");
                                                    bool cyvorioname = manuname.Contains("Cyvorio Electronic Limited Company");

                                                    if (displayStringStartsWith || cyvorioname)
                                                    {
                                                        rdm_Packet = rdmnode.rdm_parameter(rdmnode.rdm_properties.CH5_PWM, a, b, null, 32);
                                                        ipAddress = new System.Net.IPAddress(a.Ip);
                                                        Ip = ipAddress.ToString();
                                                        SendArtNetMessage(CreateArtRDM(49, a.SubH, a.Sub, a.SwOut[0], rdm_Packet), Ip);
                                                        Thread.Sleep(system_sleep_time);
                                                    }
                                                }
                                                else if (sp.parameters[0] == 0x03 && sp.parameters[1] == 0x80 && (b.channelCounts == null || b.channelCounts.Count == 0))
                                                {
                                                    // Here and in the two branches after it, a null
                                                    // target list is treated the same as an empty one,
                                                    // meaning no reply has been stored yet.
                                                    string displayString = $"{b.Uid1:X2}{b.Uid2:X2}:{b.Uid3:X2}{b.Uid4:X2}{b.Uid5:X2}{b.Uid6:X2}";
                                                    string manuname = GetEstaManufacturerName(displayString);
                                                    bool displayStringStartsWith = displayString.StartsWith("0934:");
                                                    bool cyvorioname = manuname.Contains("Cyvorio Electronic Limited Company");

                                                    if (displayStringStartsWith || cyvorioname)
                                                    {
                                                        rdm_Packet = rdmnode.rdm_parameter(rdmnode.rdm_properties.CHANNEL_COUNT, a, b, null, 32);
                                                        ipAddress = new System.Net.IPAddress(a.Ip);
                                                        Ip = ipAddress.ToString();
                                                        SendArtNetMessage(CreateArtRDM(49, a.SubH, a.Sub, a.SwOut[0], rdm_Packet), Ip);
                                                        Thread.Sleep(system_sleep_time);
                                                    }
                                                }
                                                else if (sp.parameters[0] == 0x04 && sp.parameters[1] == 0x80 && (b.gammaCorrections == null || b.gammaCorrections.Count == 0))
                                                {
                                                    string displayString = $"{b.Uid1:X2}{b.Uid2:X2}:{b.Uid3:X2}{b.Uid4:X2}{b.Uid5:X2}{b.Uid6:X2}";
                                                    string manuname = GetEstaManufacturerName(displayString);
                                                    bool displayStringStartsWith = displayString.StartsWith("0934:");
                                                    bool cyvorioname = manuname.Contains("Cyvorio Electronic Limited Company");
                                                    if (displayStringStartsWith || cyvorioname)
                                                    {
                                                        rdm_Packet = rdmnode.rdm_parameter(rdmnode.rdm_properties.GAMMA_CORRECTION, a, b, null, 32);
                                                        ipAddress = new System.Net.IPAddress(a.Ip);
                                                        Ip = ipAddress.ToString();
                                                        SendArtNetMessage(CreateArtRDM(49, a.SubH, a.Sub, a.SwOut[0], rdm_Packet), Ip);
                                                        Thread.Sleep(system_sleep_time);
                                                    }
                                                }

                                                else if (sp.parameters[0] == 0x05 && sp.parameters[1] == 0x80 && (b.pwmFrequencies == null || b.pwmFrequencies.Count == 0))
                                                {
                                                    // This is the same check again; the null-or-empty
                                                    // test on pwmFrequencies lets the request repeat
                                                    // until a reply is stored.
                                                    string displayString = $"{b.Uid1:X2}{b.Uid2:X2}:{b.Uid3:X2}{b.Uid4:X2}{b.Uid5:X2}{b.Uid6:X2}";
                                                    string manuname = GetEstaManufacturerName(displayString);
                                                    bool displayStringStartsWith = displayString.StartsWith("0934:");
                                                    bool cyvorioname = manuname.Contains("Cyvorio Electronic Limited Company");
                                                    if (displayStringStartsWith || cyvorioname)
                                                    {
                                                        rdm_Packet = rdmnode.rdm_parameter(rdmnode.rdm_properties.PWM_FREQUENCY, a, b, null, 32);
                                                        ipAddress = new System.Net.IPAddress(a.Ip);
                                                        Ip = ipAddress.ToString();
                                                        SendArtNetMessage(CreateArtRDM(49, a.SubH, a.Sub, a.SwOut[0], rdm_Packet), Ip);
                                                        Thread.Sleep(system_sleep_time);
                                                    }
                                                }
                                            }

                                        }
                                    }




                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any exception inside the tick lands here, so one bad node or UID stops the rest
                // of that tick's pass. Processing restarts from the first node on the next tick.
                Console.WriteLine("timer1 error");
            }
        }


        private void feedBackToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://vendor.example/contact");
        }

        private void webSitesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://vendor.example/about-us");
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only one About window is kept. A new one is created only if none exists or the
            // previous one was closed and disposed; otherwise the open one is brought to focus.
            if (about == null || about.IsDisposed)
            {
                about = new CYVORIOEXPLORER.About();
                about.Show();
            }
            else
            {
                about.Focus();
            }
        }

        /// <summary>
        /// Sets IDENTIFY_DEVICE to 1 on every known UID and then reads the value back. There is no
        /// 30-second age filter here, so UIDs that timer1_Tick has stopped querying are included.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            // The empty catch swallows errors, so the first failure silently ends the loop over
            // the remaining nodes and UIDs.
            try
            {
                foreach (rdmnode.ArtnetReply a in rdmmasterlist.ToArray())
                {
                    if (a.UidList.Count != 0)
                    {
                        foreach (rdmnode.uid b in a.UidList.ToArray())
                        {
                            
                            {
                                // The single data byte 1 is sent with 48, and packet_len becomes
                                // 49 + 1 = 50 for this packet.
                                byteDizi = new byte[] { 1 };
                                rdm_Packet = rdmnode.rdm_parameter(rdmnode.rdm_properties.IDENTIFY_DEVICE, a, b, byteDizi, 48);
                                ipAddress = new System.Net.IPAddress(a.Ip);
                                Ip = ipAddress.ToString();
                                packet_len = 49 + byteDizi.Length;
                                SendArtNetMessage(CreateArtRDM(packet_len, a.SubH, a.Sub, a.SwOut[0], rdm_Packet), Ip);
                                // There are two sleeps after the set and two after the read-back,
                                // so each UID costs four system_sleep_time pauses; 10 UIDs mean 40
                                // pauses before the handler returns.
                                Thread.Sleep(system_sleep_time);
                                Thread.Sleep(system_sleep_time);
                                // The read-back uses null data, 32 and length 49, the same form as
                                // the discovery requests in timer1_Tick. Ip still holds this
                                // node's address from above.
                                rdm_Packet = rdmnode.rdm_parameter(rdmnode.rdm_properties.IDENTIFY_DEVICE, a, b, null, 32);
                                SendArtNetMessage(CreateArtRDM(49, a.SubH, a.Sub, a.SwOut[0], rdm_Packet), Ip);
                                Thread.Sleep(system_sleep_time);
                                Thread.Sleep(system_sleep_time);
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Runs the same sequence as button3_Click, but with data byte 0.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (rdmnode.ArtnetReply a in rdmmasterlist.ToArray())
                {
                    if (a.UidList.Count != 0)
                    {
                        foreach (rdmnode.uid b in a.UidList.ToArray())
                        {
                          
                            {
                                // The data value 0 instead of 1 is the only difference from
                                // button3_Click.
                                byteDizi = new byte[] { 0 };
                                rdm_Packet = rdmnode.rdm_parameter(rdmnode.rdm_properties.IDENTIFY_DEVICE, a, b, byteDizi, 48);
                                ipAddress = new System.Net.IPAddress(a.Ip);
                                Ip = ipAddress.ToString();
                                packet_len = 49 + byteDizi.Length;
                                SendArtNetMessage(CreateArtRDM(packet_len, a.SubH, a.Sub, a.SwOut[0], rdm_Packet), Ip);
                                Thread.Sleep(system_sleep_time);
                                Thread.Sleep(system_sleep_time);
                                rdm_Packet = rdmnode.rdm_parameter(rdmnode.rdm_properties.IDENTIFY_DEVICE, a, b, null, 32);
                                SendArtNetMessage(CreateArtRDM(49, a.SubH, a.Sub, a.SwOut[0], rdm_Packet), Ip);
                                Thread.Sleep(system_sleep_time);
                                Thread.Sleep(system_sleep_time);
                            }
                        }
                    }
                }
            }
            catch { }
        }

        private void quitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void discoverDevicesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Starting timer1 resumes the poll, TodRequest and RDM query cycle. count keeps its
            // value across stop and start, so the next ArtPoll and TodRequest continue the old
            // schedule.
            timer1.Start();
        }

        private void pauseMonitoringToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Stopping only halts new ticks; everything already collected in rdmmasterlist is
            // kept.
            timer1.Stop();
        }

        /// <summary>
        /// Sends the same identify-on sequence, line for line, as button3_Click.
        /// </summary>
        private void identifyAllDevicesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (rdmnode.ArtnetReply a in rdmmasterlist.ToArray())
                {
                    if (a.UidList.Count != 0)
                    {
                        foreach (rdmnode.uid b in a.UidList.ToArray())
                        {
                            
                            {
                                byteDizi = new byte[] { 1 };
                                rdm_Packet = rdmnode.rdm_parameter(rdmnode.rdm_properties.IDENTIFY_DEVICE, a, b, byteDizi, 48);
                                ipAddress = new System.Net.IPAddress(a.Ip);
                                Ip = ipAddress.ToString();
                                packet_len = 49 + byteDizi.Length;
                                SendArtNetMessage(CreateArtRDM(packet_len, a.SubH, a.Sub, a.SwOut[0], rdm_Packet), Ip);
                                Thread.Sleep(system_sleep_time);
                                Thread.Sleep(system_sleep_time);
                                rdm_Packet = rdmnode.rdm_parameter(rdmnode.rdm_properties.IDENTIFY_DEVICE, a, b, null, 32);
                                SendArtNetMessage(CreateArtRDM(49, a.SubH, a.Sub, a.SwOut[0], rdm_Packet), Ip);
                                Thread.Sleep(system_sleep_time);
                                Thread.Sleep(system_sleep_time);
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Sends the same identify-off sequence, line for line, as button4_Click.
        /// </summary>
        private void stopIdentifyAllDevicesSetIdentifyDeviceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (rdmnode.ArtnetReply a in rdmmasterlist.ToArray())
                {
                    if (a.UidList.Count != 0)
                    {
                        foreach (rdmnode.uid b in a.UidList.ToArray())
                        {
                     
                            {
                                byteDizi = new byte[] { 0 };
                                rdm_Packet = rdmnode.rdm_parameter(rdmnode.rdm_properties.IDENTIFY_DEVICE, a, b, byteDizi, 48);
                                ipAddress = new System.Net.IPAddress(a.Ip);
                                Ip = ipAddress.ToString();
                                packet_len = 49 + byteDizi.Length;
                                SendArtNetMessage(CreateArtRDM(packet_len, a.SubH, a.Sub, a.SwOut[0], rdm_Packet), Ip);
                                Thread.Sleep(system_sleep_time);
                                Thread.Sleep(system_sleep_time);
                                rdm_Packet = rdmnode.rdm_parameter(rdmnode.rdm_properties.IDENTIFY_DEVICE, a, b, null, 32);
                                SendArtNetMessage(CreateArtRDM(49, a.SubH, a.Sub, a.SwOut[0], rdm_Packet), Ip);
                                Thread.Sleep(system_sleep_time);
                                Thread.Sleep(system_sleep_time);
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// A row stays visible if any non-null cell's text contains the search text; both sides are
        /// lowered with ToLower, so "AB" matches "Lab". An empty search keeps every row that has at
        /// least one non-null cell, while a row whose cells are all null is hidden.
        /// </summary>
        private void textBox2_TextChanged(object sender, EventArgs e)
        {
            string searchText = textBox2.Text.ToLower();
            foreach (DataGridViewRow row in dataGridView2.Rows)
            {
                bool contains = false;
                foreach (DataGridViewCell cell in row.Cells)
                {
                    if (cell.Value != null && cell.Value.ToString().ToLower().Contains(searchText))
                    {
                        contains = true;
                        // One matching cell is enough to keep the row, so the remaining cells are
                        // not checked.
                        break;
                    }
                }
                row.Visible = contains;
            }
        }

        /// <summary>
        /// Applies the same filter as textBox2_TextChanged, but to dataGridView3 and driven by
        /// textBox3.
        /// </summary>
        private void textBox3_TextChanged(object sender, EventArgs e)
        {
            string searchText = textBox3.Text.ToLower();
            foreach (DataGridViewRow row in dataGridView3.Rows)
            {
                bool contains = false;
                foreach (DataGridViewCell cell in row.Cells)
                {
                    if (cell.Value != null && cell.Value.ToString().ToLower().Contains(searchText))
                    {
                        contains = true;
                        break;
                    }
                }
                row.Visible = contains;
            }
        }

        private void patchEditorToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // Follows the same single-window rule as the About window: reopen only if missing or
            // disposed, otherwise focus.
            if (patch == null || patch.IsDisposed)
            {
                patch = new CYVORIOEXPLORER.Patch();
                patch.Show();
            }
            else
            {
                patch.Focus();
            }

        }

       

        private void userManuelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UpdateUidListView();    
        }

        /// <summary>
        /// Copies each received device label into column 8 of the dataGridView2 row whose column 9
        /// holds the same UID text, formatted as in timer1_Tick.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            try
            {
                foreach (DataGridViewRow row in dataGridView2.Rows)
                {
                    // This loop runs once per grid row, so UpdateUidListColor is called for every
                    // UID once per row; 5 rows and 5 UIDs give 25 calls per tick. Unlike
                    // timer1_Tick, rdmmasterlist and UidList are enumerated directly, without
                    // ToArray.
                    foreach (rdmnode.ArtnetReply a in rdmmasterlist)
                    {
                        if (a.UidList.Count != 0)
                        {
                            foreach (rdmnode.uid b in a.UidList)
                            {
                                UpdateUidListColor(b);
                                concatenatedUid = $"{b.Uid1:X2}{b.Uid2:X2}:{b.Uid3:X2}{b.Uid4:X2}{b.Uid5:X2}{b.Uid6:X2}";
                                // A row whose column 9 is null throws here, and the empty catch
                                // then drops the rest of this pass until the next tick.
                                if (row.Cells[9].Value.ToString() == concatenatedUid )
                                {
                                    if (b.device_Labels != null && b.device_Labels.Count > 0)
                                    {
                                        if (b.device_Labels[0].label != null && row.Cells[8].Value != null)
                                        {
                                            // Only the first stored label is used, decoded as
                                            // ASCII over its full length. The cell is written only
                                            // when the text differs, so an unchanged label causes
                                            // no grid update.
                                            if (row.Cells[8].Value.ToString() != System.Text.Encoding.ASCII.GetString(b.device_Labels[0].label, 0, b.device_Labels[0].label.Length))
                                            {
                                                dataGridView2.Rows[row.Index].Cells[8].Value = System.Text.Encoding.ASCII.GetString(b.device_Labels[0].label, 0, b.device_Labels[0].label.Length);
                                            }
                                        }
                                        else if (b.device_Labels[0].label != null && row.Cells[8].Value == null)
                                        {
                                            // An empty cell is filled directly, since there is no
                                            // existing text to compare.
                                            dataGridView2.Rows[row.Index].Cells[8].Value = System.Text.Encoding.ASCII.GetString(b.device_Labels[0].label, 0, b.device_Labels[0].label.Length);
                                        }
                                    }

                                }
                            }
                        }
                    }

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Asks for a target path and writes the snapshot there as indented JSON; cancelling the
        /// dialog writes nothing.
        /// </summary>
        private void createSnapshotToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Dosya kaydetme dialog'unu oluştur
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "JSON Snapshot Files (*.json)|*.json|All Files (*.*)|*.*";
                saveFileDialog.Title = "Snapshot Kaydet";
                // The default name embeds the current local time in yyyyMMdd_HHmmss form, so
                // repeated saves get distinct names unless they fall within the same second.
                saveFileDialog.FileName = $"Cyvorio_Snapshot_{DateTime.Now:yyyyMMdd_HHmmss}.json";

                // WriteAllText replaces any existing file at the chosen path, so the dialog's
                // overwrite prompt is the only guard against losing an earlier snapshot.
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Snapshot verisini oluştur
                    WindowsFormsApp1.Models.SnapshotData snapshot = CreateSnapshot();

                    // JSON formatında serialize et
                    string jsonData = JsonConvert.SerializeObject(snapshot, Formatting.Indented);

                    // Dosyaya kaydet
                    System.IO.File.WriteAllText(saveFileDialog.FileName, jsonData);

                    MessageBox.Show($"Snapshot başarıyla kaydedildi:\n{saveFileDialog.FileName}",
                                  "Başarılı", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                // Any failure while building, serializing or writing the snapshot is shown to the
                // user with the exception's message.
                MessageBox.Show($"Snapshot kaydedilirken hata oluştu:\n{ex.Message}",
                              "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Hands the live rdmmasterlist to _snapshotService, so the snapshot reflects whatever the
        /// timers have collected at the moment of saving.
        /// </summary>
        private WindowsFormsApp1.Models.SnapshotData CreateSnapshot()
        {
            return _snapshotService.Create(rdmmasterlist);
        }
    }
}
