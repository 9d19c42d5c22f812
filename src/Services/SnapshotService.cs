/*
 * Converts between the live node model and the serializable snapshot model in both directions.
 * Create walks each reply, then each of its UIDs, then each per-UID RDM list, building a new
 * snapshot object for every item; Restore walks the same tree back and builds fresh model objects.
 * Scalars are copied by value, byte arrays by reference, and the Time and Status lists into new
 * lists. Only the Ch5 PWM and the two sensor lists may be null; every other collection is
 * enumerated directly and must be present.
 */
namespace WindowsFormsApp1.Services
{
    using System.Collections.Generic;
    using System.Linq;
    using WindowsFormsApp1.Models;
    using static WindowsFormsApp1.rdmnode;

    /// <summary>
    /// Holds no fields, so one instance can serve any number of Create and Restore calls in any
    /// order.
    /// </summary>
    public class SnapshotService
    {
        /// <summary>
        /// Produces a snapshot of masters in the order given; an empty list yields a snapshot with
        /// an empty ArtnetReplies list, and a null one throws on enumeration.
        /// </summary>
        public SnapshotData Create(IList<ArtnetReply> masters)
        {
            // SnapshotDate takes local time from DateTime.Now, not UTC.
            var d = new SnapshotData { SnapshotDate = System.DateTime.Now, ArtnetReplies = new List<ArtnetReplySnapshot>() };
            foreach (var m in masters)
            {
                // Array properties such as Mac, Ip and ShortName are assigned, not cloned, so the
                // snapshot and the live reply share the same arrays; changing a byte in one shows
                // up in the other.
                var p = new ArtnetReplySnapshot { Id=m.Id, OpCode=m.OpCode, Ip=m.Ip, Port=m.Port, VerH=m.VerH, Ver=m.Ver, SubH=m.SubH, Sub=m.Sub, OemH=m.OemH, Oem=m.Oem, Ubea=m.Ubea, Status=m.Status, EstaMan=m.EstaMan, ShortName=m.ShortName, LongName=m.LongName, NodeReport=m.NodeReport, NumbportsH=m.NumbportsH, Numbports=m.Numbports, PortTypes=m.PortTypes, GoodInput=m.GoodInput, GoodOutput=m.GoodOutput, SwIn=m.SwIn, SwOut=m.SwOut, SwVideo=m.SwVideo, SwMacro=m.SwMacro, SwRemote=m.SwRemote, Sp1=m.Sp1, Sp2=m.Sp2, Sp3=m.Sp3, Style=m.Style, Mac=m.Mac, BindIp=m.BindIp, BindIndex=m.BindIndex, Status2=m.Status2, GoodOutputB=m.GoodOutputB, Status3=m.Status3, Filler=m.Filler, RdmPort=m.RdmPort, UidList=new List<UidSnapshot>() };
                // UidList is enumerated without a null check, so every reply passed in must have
                // one, even if empty.
                foreach (var u in m.UidList)
                {
                    // new List<T>(source) copies Time and Status, so entries added to the live UID
                    // after this call stay out of the snapshot; a null time or status list throws
                    // ArgumentNullException here. All other lists start empty and are filled
                    // below.
                    var us = new UidSnapshot { Uid1=u.Uid1, Uid2=u.Uid2, Uid3=u.Uid3, Uid4=u.Uid4, Uid5=u.Uid5, Uid6=u.Uid6, Time=new List<System.DateTime>(u.time), Status=new List<bool>(u.status), DeviceInfo=new List<DeviceInfoSnapshot>(), SoftVerLabel=new List<SoftVerLabelSnapshot>(), IdentifyStatus=new List<IdentifyStatusSnapshot>(), SupportedParameters=new List<SupportedParameterSnapshot>(), CommsStatus=new List<CommsStatusSnapshot>(), ManufacturerLabels=new List<ManufacturerLabelSnapshot>(), DeviceLabels=new List<DeviceLabelSnapshot>(), DmxStartAddresses=new List<DmxStartAddressSnapshot>(), OutputThresholds=new List<OutputThresholdSnapshot>(), Ch5Pwms=new List<Ch5PwmSnapshot>(), SensorDefinitions=new List<SensorDefinitionSnapshot>(), SensorValues=new List<SensorValueSnapshot>() };
                    // Each device info entry becomes a new snapshot object with all seventeen
                    // fields copied, in list order, so index positions match the source.
                    foreach (var v in u.Device_Info) { us.DeviceInfo.Add(new DeviceInfoSnapshot { RDM_Protocol_VersionH=v.RDM_Protocol_VersionH, RDM_Protocol_VersionL=v.RDM_Protocol_VersionL, Device_Model_IDH=v.Device_Model_IDH, Device_Model_IDL=v.Device_Model_IDL, Product_CategoryH=v.Product_CategoryH, Product_CategoryL=v.Product_CategoryL, Software_Version_ID=v.Software_Version_ID, DMX512_FootprintH=v.DMX512_FootprintH, DMX512_FootprintL=v.DMX512_FootprintL, DMX512_PersonalityH=v.DMX512_PersonalityH, DMX512_PersonalityL=v.DMX512_PersonalityL, DMX512_Start_AddressH=v.DMX512_Start_AddressH, DMX512_Start_AddressL=v.DMX512_Start_AddressL, Sub_Device_CountH=v.Sub_Device_CountH, Sub_Device_CountL=v.Sub_Device_CountL, Sensor_CountH=v.Sensor_CountH, Sensor_CountL=v.Sensor_CountL }); }
                    foreach (var v in u.Soft_ver_label) { us.SoftVerLabel.Add(new SoftVerLabelSnapshot { Textbyte=v.textbyte }); }
                    foreach (var v in u.Identifystatus) { us.IdentifyStatus.Add(new IdentifyStatusSnapshot { Identify=v.identify }); }
                    foreach (var v in u.Supportedparameters) { us.SupportedParameters.Add(new SupportedParameterSnapshot { Parametersname=v.parametersname, Parameters=v.parameters }); }
                    foreach (var v in u.Commsstatus) { us.CommsStatus.Add(new CommsStatusSnapshot { Short_Message=v.Short_Message, Length_Mismatch=v.Length_Mismatch, Checksum_Fail=v.Checksum_Fail }); }
                    foreach (var v in u.manufacturer_Labels) { us.ManufacturerLabels.Add(new ManufacturerLabelSnapshot { Label=v.label }); }
                    foreach (var v in u.device_Labels) { us.DeviceLabels.Add(new DeviceLabelSnapshot { Label=v.label }); }
                    foreach (var v in u.dmxstartaddresses) { us.DmxStartAddresses.Add(new DmxStartAddressSnapshot { Address=v.address }); }
                    foreach (var v in u.outputthresholds) { us.OutputThresholds.Add(new OutputThresholdSnapshot { Port=v.port, Min=v.min, Max=v.max }); }
                    // Ch5 PWM and the two sensor lists are guarded against null on the source;
                    // when null, the snapshot keeps its empty list, so a missing list and an empty
                    // one serialize the same.
                    if (u.ch5_Pwms != null) { foreach (var v in u.ch5_Pwms) { us.Ch5Pwms.Add(new Ch5PwmSnapshot { pwm=v.pwm }); } }
                    if (u.Sensor_Definitions != null) { foreach (var v in u.Sensor_Definitions) { us.SensorDefinitions.Add(new SensorDefinitionSnapshot { sensor_number=v.sensor_number, unit=v.unit, prefix=v.prefix, sensor_type=v.sensor_type, range_min=v.range_min, normal_min=v.normal_min, normal_max=v.normal_max, range_max=v.range_max }); } }
                    if (u.Sensor_Values != null) { foreach (var v in u.Sensor_Values) { us.SensorValues.Add(new SensorValueSnapshot { sensor_number=v.sensor_number, lowest_value=v.lowest_value, present_value=v.present_value, highest_value=v.highest_value, recorded_value=v.recorded_value }); } }
                    p.UidList.Add(us);
                }
                d.ArtnetReplies.Add(p);
            }
            return d;
        }

        /// <summary>
        /// Rebuilds model replies from a snapshot; the returned objects share byte arrays with the
        /// snapshot, so changing those arrays afterwards also changes the restored replies.
        /// </summary>
        public List<ArtnetReply> Restore(SnapshotData snapshot)
        {
            var result = new List<ArtnetReply>();
            // ArtnetReplies must be non-null; a SnapshotData whose ArtnetReplies was never set
            // throws here.
            foreach (var m in snapshot.ArtnetReplies)
            {
                var r = new ArtnetReply { Id=m.Id, OpCode=m.OpCode, Ip=m.Ip, Port=m.Port, VerH=m.VerH, Ver=m.Ver, SubH=m.SubH, Sub=m.Sub, OemH=m.OemH, Oem=m.Oem, Ubea=m.Ubea, Status=m.Status, EstaMan=m.EstaMan, ShortName=m.ShortName, LongName=m.LongName, NodeReport=m.NodeReport, NumbportsH=m.NumbportsH, Numbports=m.Numbports, PortTypes=m.PortTypes, GoodInput=m.GoodInput, GoodOutput=m.GoodOutput, SwIn=m.SwIn, SwOut=m.SwOut, SwVideo=m.SwVideo, SwMacro=m.SwMacro, SwRemote=m.SwRemote, Sp1=m.Sp1, Sp2=m.Sp2, Sp3=m.Sp3, Style=m.Style, Mac=m.Mac, BindIp=m.BindIp, BindIndex=m.BindIndex, Status2=m.Status2, GoodOutputB=m.GoodOutputB, Status3=m.Status3, Filler=m.Filler, RdmPort=m.RdmPort, UidList=new List<uid>() };
                foreach (var u in m.UidList)
                {
                    // Time and Status are copied into new lists; a file without those keys leaves
                    // them null, which throws ArgumentNullException here. The three optional lists
                    // start empty, so callers never see null for them.
                    var uid = new uid { Uid1=u.Uid1, Uid2=u.Uid2, Uid3=u.Uid3, Uid4=u.Uid4, Uid5=u.Uid5, Uid6=u.Uid6, time=new List<System.DateTime>(u.Time), status=new List<bool>(u.Status), Device_Info=new List<device_info>(), Soft_ver_label=new List<soft_ver_label>(), Identifystatus=new List<identifystatus>(), Supportedparameters=new List<supportedparameter>(), Commsstatus=new List<comms_status>(), manufacturer_Labels=new List<manufacturer_label>(), device_Labels=new List<device_label>(), dmxstartaddresses=new List<dmxstartaddress>(), outputthresholds=new List<outputthreshold>(), ch5_Pwms=new List<ch5_pwm>(), Sensor_Definitions=new List<sensor_definition>(), Sensor_Values=new List<sensor_value>() };
                    foreach (var v in u.DeviceInfo) { uid.Device_Info.Add(new device_info { RDM_Protocol_VersionH=v.RDM_Protocol_VersionH, RDM_Protocol_VersionL=v.RDM_Protocol_VersionL, Device_Model_IDH=v.Device_Model_IDH, Device_Model_IDL=v.Device_Model_IDL, Product_CategoryH=v.Product_CategoryH, Product_CategoryL=v.Product_CategoryL, Software_Version_ID=v.Software_Version_ID, DMX512_FootprintH=v.DMX512_FootprintH, DMX512_FootprintL=v.DMX512_FootprintL, DMX512_PersonalityH=v.DMX512_PersonalityH, DMX512_PersonalityL=v.DMX512_PersonalityL, DMX512_Start_AddressH=v.DMX512_Start_AddressH, DMX512_Start_AddressL=v.DMX512_Start_AddressL, Sub_Device_CountH=v.Sub_Device_CountH, Sub_Device_CountL=v.Sub_Device_CountL, Sensor_CountH=v.Sensor_CountH, Sensor_CountL=v.Sensor_CountL }); }
                    // Filling ch5_Pwms before the other lists has no effect on the result, since
                    // each list is separate; the null guard turns a missing Ch5Pwms into an empty
                    // list.
                    if (u.Ch5Pwms != null) { foreach (var v in u.Ch5Pwms) { uid.ch5_Pwms.Add(new ch5_pwm { pwm=v.pwm }); } }
                    foreach (var v in u.SoftVerLabel) { uid.Soft_ver_label.Add(new soft_ver_label { textbyte=v.Textbyte }); }
                    foreach (var v in u.IdentifyStatus) { uid.Identifystatus.Add(new identifystatus { identify=v.Identify }); }
                    foreach (var v in u.SupportedParameters) { uid.Supportedparameters.Add(new supportedparameter { parametersname=v.Parametersname, parameters=v.Parameters }); }
                    foreach (var v in u.CommsStatus) { uid.Commsstatus.Add(new comms_status { Short_Message=v.Short_Message, Length_Mismatch=v.Length_Mismatch, Checksum_Fail=v.Checksum_Fail }); }
                    foreach (var v in u.ManufacturerLabels) { uid.manufacturer_Labels.Add(new manufacturer_label { label=v.Label }); }
                    foreach (var v in u.DeviceLabels) { uid.device_Labels.Add(new device_label { label=v.Label }); }
                    foreach (var v in u.DmxStartAddresses) { uid.dmxstartaddresses.Add(new dmxstartaddress { address=v.Address }); }
                    foreach (var v in u.OutputThresholds) { uid.outputthresholds.Add(new outputthreshold { port=v.Port, min=v.Min, max=v.Max }); }
                    // Same null guard as in Create: absent sensor lists in the snapshot become
                    // empty lists on the restored UID.
                    if (u.SensorDefinitions != null) { foreach (var v in u.SensorDefinitions) { uid.Sensor_Definitions.Add(new sensor_definition { sensor_number=v.sensor_number, unit=v.unit, prefix=v.prefix, sensor_type=v.sensor_type, range_min=v.range_min, normal_min=v.normal_min, normal_max=v.normal_max, range_max=v.range_max }); } }
                    if (u.SensorValues != null) { foreach (var v in u.SensorValues) { uid.Sensor_Values.Add(new sensor_value { sensor_number=v.sensor_number, lowest_value=v.lowest_value, present_value=v.present_value, highest_value=v.highest_value, recorded_value=v.recorded_value }); } }
                    r.UidList.Add(uid);
                }
                // Replies are appended in snapshot order, so Create followed by Restore keeps node
                // and UID order unchanged.
                result.Add(r);
            }
            return result;
        }
    }
}
