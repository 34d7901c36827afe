// Stand-in for the native iOS-device layer: its records, enums and manager handles, in the
// 4-byte pointer layout of the 32-bit build (pointers in uint slots). Records that the library
// reads by byte offset carry only their size.
using System.Runtime.InteropServices;

/// <summary>
/// Declares the native layer's records as this stub lays them out. Texts and pointers sit in 4-byte
/// uint slots, and several records carry only a fixed Size with no fields. Photos overlays two sets
/// of field names on the same offsets. Each manager struct holds only the phone's device handle;
/// Module1.CreateManager writes it into the first four bytes, and the list and file calls read it
/// back through manager-&gt;deviceHandle.
/// </summary>
public enum DeviceState
{
    ENUM_DEVICE_STATE_NONE,
    ENUM_DEVICE_STATE_CONNECTED,
    ENUM_DEVICE_STATE_DISCONNECTED,
    ENUM_DEVICE_STATE_DFU,
    ENUM_DEVICE_STATE_NOT_DFU,
    ENUM_DEVICE_STATE_RECOVERY,
    ENUM_DEVICE_STATE_NOT_RECOVERY
}

public enum IPhotoAlbumType
{
    CameraRoll = 1
}

/// <summary>
/// Media type 1 is music, 2 video; the extension is kept in m_url.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct tractInfo
{
    public uint m_name;
    public uint m_artist;
    public uint m_album;
    public uint m_remotePath;
    public uint m_fileType;
    public uint m_url;
    public int m_nMediaType;
    public int m_nTimelen;
    public long m_nSize;
    public long m_nSyncID;
}

/// <summary>
/// One photo record, named one way by Photo and another by PhotoInfoWrapper.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 56)]
public struct Photos
{
    [FieldOffset(0)] public int photoId;
    [FieldOffset(0)] public int nPhotoID;
    [FieldOffset(4)] public int nAlbumType;
    [FieldOffset(8)] public uint albumUUID;
    [FieldOffset(12)] public uint remotePath;
    [FieldOffset(16)] public long dateCreated;
    [FieldOffset(16)] public long nDateCreated;
    [FieldOffset(24)] public long imageSize;
    [FieldOffset(24)] public long nImageSize;
    [FieldOffset(32)] public double duration;
    [FieldOffset(40)] public int dataSize;
    [FieldOffset(40)] public int nThumbnailSize;
    [FieldOffset(44)] public uint pThumbnailData;
}

public struct PhotoAlbum
{
}

/// <summary>
/// Named Notes where the library uses it (a C# struct cannot hold a field of its own name).
/// </summary>
public unsafe struct Notes_tag
{
    public int NoteCount;
    public ZpNote* Notes;
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct ZpNote
{
    public uint m_subject;
    public uint m_content;
    public uint m_createdTime;
    public uint m_modifiedTime;
    public uint m_type;
}

/// <summary>
/// Inline UTF-8 texts: name at 0, device name at 212, author at 412, path at 613.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 821)]
public unsafe struct iBookInfo
{
    [FieldOffset(0)] public fixed byte bookName[200];
    [FieldOffset(200)] public int bookType;
    [FieldOffset(204)] public long bookSize;
    [FieldOffset(212)] public fixed byte deviceBookName[200];
    [FieldOffset(412)] public fixed byte deviceBookAuthor[200];
    [FieldOffset(612)] public byte bookExistFlag;
    [FieldOffset(613)] public fixed byte deviceBookPath[200];
    [FieldOffset(813)] public long timeStamp;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct Bookmarks
{
}

[StructLayout(LayoutKind.Sequential, Size = 29)]
public struct ZpBookmark
{
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
public struct Calendarks
{
}

[StructLayout(LayoutKind.Sequential, Size = 20)]
public struct ZpCalendark
{
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
public struct ZpEvent
{
}

[StructLayout(LayoutKind.Sequential)]
public struct Addressbook_tag
{
    public int num;
    public uint data;
}

[StructLayout(LayoutKind.Sequential, Size = 128)]
public struct ZpContact
{
}

[StructLayout(LayoutKind.Sequential, Size = 32)]
public struct ZpContactAddress
{
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct ZpPhoneNumber
{
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct ZpEmail
{
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct ZpUrl
{
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct ZpDate
{
}

[StructLayout(LayoutKind.Sequential, Size = 12)]
public struct ZpRelatedName
{
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
public struct ZpIM
{
}

/// <summary>
/// 232 bytes: the texts as pointers to NUL-terminated strings, then the numbers.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 232)]
public struct DeviceInfo
{
    public uint DeviceClass;
    public uint ProductType;
    public uint ProductVersion;
    public uint SerialNumber;
    public uint UniqueDeviceID;
    public uint ModelNumber;
    public uint BuildVersion;
    public uint HardwareModel;
    public uint DeviceColor;
    public uint RegionInfo;
    public uint CPUArchitecture;
    public uint WifiAddress;
    public uint BluetoothAddress;
    public uint PartitionType;
    public uint FirmwareVersion;
    public uint ActivationState;
    public uint ActivationStateAcknowledged;
    public uint BasebandVersion;
    public uint BasebandBootloaderVersion;
    public uint BasebandChipId;
    public uint BasebandGoldCertId;
    public uint IntegratedCircuitCardIdentity;
    public uint InternationalMobileEquipmentIdentity;
    public uint InternationalMobileSubscriberIdentity;
    public uint MLBSerialNumber;
    public uint MobileSubscriberCountryCode;
    public uint MobileSubscriberNetworkCode;
    public uint PasswordProtected;
    public uint PhoneNumber;
    public uint ProductionSOC;
    public uint ProtocolVersion;
    public uint SDIOProductInfo;
    public uint SIMStatus;
    public uint SoftwareBundleVersion;
    public uint SupportedDeviceFamilies;
    public uint SomebodySetTimeZone;
    public uint TimeIntervalSince1970;
    public uint TimeZone;
    public uint TimeZoneOffsetFromUTC;
    public uint UniqueChipID;
    public uint Uses24HourClock;
    public uint iTunesHasConnected;
    public int CurrentBatteryCapacity;
    public int FullChargeCapacity;
    public int DesignChargeCapacity;
    public int BatteryIsCharging;
    public long TotalDiskCapacity;
    public long TotalDataCapacity;
    public long TotalDataAvailable;
    public long TotalSystemCapacity;
    public long TotalSystemAvailable;
}

[StructLayout(LayoutKind.Sequential)]
public struct AppListInfo_t
{
    public long appSize;
    public long documentSize;
    public int iconDataSize;
    public uint iconData;
}

[StructLayout(LayoutKind.Sequential)]
public struct DiskInfo_tag
{
    public long userDataSize;
    public long restUserDataSize;
    public long systemSize;
    public long restSystemSize;
    public long musicSize;
    public long soundSize;
    public long recordSize;
    public long videoSize;
    public long photoSize;
    public long ibookSize;
    public long appSize;
    public long mobileSize;
}

/// <summary>
/// The manager handles: each names the phone it works on.
/// </summary>
public struct IIanyManager { public int deviceHandle; }
public struct IInfoManager { public int deviceHandle; }
public struct IToolManager { public int deviceHandle; }
public struct IIPhotoManager { public int deviceHandle; }
public struct IMediaManager { public int deviceHandle; }
public struct IFileManager { public int deviceHandle; }
public struct IAppManager { public int deviceHandle; }
public struct IBookManager { public int deviceHandle; }
public struct IConnectListener { }
