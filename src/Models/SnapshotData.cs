/*
 * Defines a saved snapshot: a dated, versioned list of node replies, each carrying its discovered
 * UIDs and the RDM data gathered for them. SnapshotService fills these types from live ArtnetReply
 * objects and turns them back, matching every field by name, so a property added here needs a
 * matching line in both of its methods. Bytes and byte arrays keep raw values and are never parsed
 * or combined here.
 */
namespace WindowsFormsApp1.Models
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Root object of a snapshot; ArtnetReplies has no initializer, so it is null on a fresh
    /// instance until set, and SnapshotService.Restore enumerates it without a null check.
    /// </summary>
    public class SnapshotData
    {
        public DateTime SnapshotDate { get; set; }
        public List<ArtnetReplySnapshot> ArtnetReplies { get; set; }
        /// <summary>
        /// The initializer runs before Newtonsoft.Json fills properties, so a file without a
        /// Version key still reads back as 1.0, while a file that has one overwrites it.
        /// </summary>
        public string Version { get; set; } = "1.0";
    }

    /// <summary>
    /// Field-for-field mirror of ArtnetReply; Create and Restore copy each property across under
    /// the same name.
    /// </summary>
    public class ArtnetReplySnapshot
    {
        /// <summary>
        /// Newtonsoft.Json writes every byte[] property here as a Base64 string and a null array as
        /// null.
        /// </summary>
        public byte[] Id { get; set; }
        public ushort OpCode { get; set; }
        public byte[] Ip { get; set; }
        public ushort Port { get; set; }
        public byte VerH { get; set; }
        public byte Ver { get; set; }
        public byte SubH { get; set; }
        public byte Sub { get; set; }
        public byte OemH { get; set; }
        public byte Oem { get; set; }
        public byte Ubea { get; set; }
        public byte Status { get; set; }
        // Snapshot dosyalarında alanın adı "Etsaman" olarak kalır.
        [Newtonsoft.Json.JsonProperty("Etsaman")]
        public byte[] EstaMan { get; set; }
        public byte[] ShortName { get; set; }
        public byte[] LongName { get; set; }
        public byte[] NodeReport { get; set; }
        public byte NumbportsH { get; set; }
        public byte Numbports { get; set; }
        public byte[] PortTypes { get; set; }
        public byte[] GoodInput { get; set; }
        public byte[] GoodOutput { get; set; }
        public byte[] SwIn { get; set; }
        public byte[] SwOut { get; set; }
        public byte SwVideo { get; set; }
        public byte SwMacro { get; set; }
        public byte SwRemote { get; set; }
        public byte Sp1 { get; set; }
        public byte Sp2 { get; set; }
        public byte Sp3 { get; set; }
        public byte Style { get; set; }
        public byte[] Mac { get; set; }
        public byte[] BindIp { get; set; }
        public byte BindIndex { get; set; }
        public byte Status2 { get; set; }
        public byte GoodOutputB { get; set; }
        public byte Status3 { get; set; }
        public byte[] Filler { get; set; }
        /// <summary>
        /// Create always assigns a list here, even for a node with no UIDs; Restore enumerates it
        /// directly, so a file must carry it.
        /// </summary>
        public List<UidSnapshot> UidList { get; set; }
        public byte RdmPort { get; set; }
    }

    public class UidSnapshot
    {
        public byte Uid1 { get; set; }
        public byte Uid2 { get; set; }
        public byte Uid3 { get; set; }
        public byte Uid4 { get; set; }
        public byte Uid5 { get; set; }
        public byte Uid6 { get; set; }
        /// <summary>
        /// Create copies Time and Status into new lists, so later entries on the live UID stay out
        /// of the snapshot.
        /// </summary>
        public List<DateTime> Time { get; set; }
        public List<bool> Status { get; set; }
        public List<DeviceInfoSnapshot> DeviceInfo { get; set; }
        public List<SoftVerLabelSnapshot> SoftVerLabel { get; set; }
        public List<IdentifyStatusSnapshot> IdentifyStatus { get; set; }
        public List<SupportedParameterSnapshot> SupportedParameters { get; set; }
        public List<CommsStatusSnapshot> CommsStatus { get; set; }
        public List<ManufacturerLabelSnapshot> ManufacturerLabels { get; set; }
        public List<DeviceLabelSnapshot> DeviceLabels { get; set; }
        public List<DmxStartAddressSnapshot> DmxStartAddresses { get; set; }
        public List<OutputThresholdSnapshot> OutputThresholds { get; set; }
        /// <summary>
        /// Ch5Pwms, SensorDefinitions and SensorValues are the only lists Restore treats as
        /// optional, turning a null one into an empty list; every other list here must be present
        /// when restoring.
        /// </summary>
        public List<SensorDefinitionSnapshot> SensorDefinitions { get; set; }
        public List<SensorValueSnapshot> SensorValues { get; set; }
        public List<Ch5PwmSnapshot> Ch5Pwms { get; set; }
    }

    /// <summary>
    /// Each H and L pair is stored as two separate bytes exactly as received; neither this type nor
    /// SnapshotService joins them into a number.
    /// </summary>
    public class DeviceInfoSnapshot
    {
        public byte RDM_Protocol_VersionH { get; set; }
        public byte RDM_Protocol_VersionL { get; set; }
        public byte Device_Model_IDH { get; set; }
        public byte Device_Model_IDL { get; set; }
        public byte Product_CategoryH { get; set; }
        public byte Product_CategoryL { get; set; }
        public byte[] Software_Version_ID { get; set; }
        public byte DMX512_FootprintH { get; set; }
        public byte DMX512_FootprintL { get; set; }
        public byte DMX512_PersonalityH { get; set; }
        public byte DMX512_PersonalityL { get; set; }
        public byte DMX512_Start_AddressH { get; set; }
        public byte DMX512_Start_AddressL { get; set; }
        public byte Sub_Device_CountH { get; set; }
        public byte Sub_Device_CountL { get; set; }
        public byte Sensor_CountH { get; set; }
        public byte Sensor_CountL { get; set; }
    }

    public class SoftVerLabelSnapshot { public byte[] Textbyte { get; set; } }
    public class IdentifyStatusSnapshot { public byte Identify { get; set; } }
    public class SupportedParameterSnapshot { public byte[] Parametersname { get; set; } public byte[] Parameters { get; set; } }
    public class CommsStatusSnapshot { public byte[] Short_Message { get; set; } public byte[] Length_Mismatch { get; set; } public byte[] Checksum_Fail { get; set; } }
    public class ManufacturerLabelSnapshot { public byte[] Label { get; set; } }
    public class DeviceLabelSnapshot { public byte[] Label { get; set; } }
    public class DmxStartAddressSnapshot { public byte[] Address { get; set; } }
    public class OutputThresholdSnapshot { public byte Port { get; set; } public byte Min { get; set; } public byte Max { get; set; } }
    /// <summary>
    /// These lowercase property names match the source fields one to one and also become the JSON
    /// keys, so renaming one changes the key a saved file must contain.
    /// </summary>
    public class SensorDefinitionSnapshot
    {
        public byte sensor_number { get; set; }
        public byte unit { get; set; }
        public byte prefix { get; set; }
        public byte sensor_type { get; set; }
        public byte[] range_min { get; set; }
        public byte[] normal_min { get; set; }
        public byte[] normal_max { get; set; }
        public byte[] range_max { get; set; }
    }
    public class SensorValueSnapshot
    {
        public byte sensor_number { get; set; }
        public byte[] lowest_value { get; set; }
        public byte[] present_value { get; set; }
        public byte[] highest_value { get; set; }
        public byte[] recorded_value { get; set; }
    }
    /// <summary>
    /// One PWM byte per entry; a UID may hold none, and a null list is read back as empty.
    /// </summary>
    public class Ch5PwmSnapshot { public byte pwm { get; set; } }
}
