// Stand-in for the native iOS-device layer (Module1). It plays the phones: a phone is a folder
// <IOS_DEVICES>/<UDID>/ with device.ini (DeviceInfo fields as Key=Value, plus Unlocked, Status
// and FindMyiPhone), Media/, Books/, Photos/, Apps/ and Library/ (what a backup carries).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

public delegate void DeviceStateCallback(int deviceHandle, DeviceState state);

/// <summary>
/// Told the percentage done; returning false cancels the operation.
/// </summary>
public delegate bool ProgressCallback(double percent);

public static unsafe class Module1
{
    static readonly string[] MusicExtensions = { ".mp3", ".m4a", ".aac", ".wav" };
    static readonly string[] VideoExtensions = { ".mp4", ".m4v", ".mov" };
    /// <summary>
    /// The phone folders seen so far; a phone's handle is its index plus one.
    /// </summary>
    static readonly List<string> phones = new List<string>();

    /// <summary>
    /// 0 when the folder named by IOS_DEVICES exists.
    /// </summary>
    public static int IOSInit()
    {
        return Directory.Exists(Environment.GetEnvironmentVariable("IOS_DEVICES")) ? 0 : 1;
    }

    /// <summary>
    /// Reports each phone folder present now as connected, and later ones as they come and go.
    /// </summary>
    public static IConnectListener* CreateConnectListener(DeviceStateCallback callback)
    {
        string root = Environment.GetEnvironmentVariable("IOS_DEVICES");
        if (!Directory.Exists(root)) return null;
        new Thread(() => Watch(root, callback)) { IsBackground = true }.Start();
        return (IConnectListener*)LowMemory.Alloc((uint)sizeof(IConnectListener));
    }

    static void Watch(string root, DeviceStateCallback callback)
    {
        List<string> present = new List<string>();
        while (true)
        {
            string[] now = Directory.Exists(root) ? Directory.GetDirectories(root) : new string[0];
            Array.Sort(now, StringComparer.Ordinal);
            foreach (string phone in now.Except(present).ToList())
            {
                present.Add(phone);
                callback(Handle(phone), DeviceState.ENUM_DEVICE_STATE_CONNECTED);
            }
            foreach (string phone in present.Except(now).ToList())
            {
                present.Remove(phone);
                callback(Handle(phone), DeviceState.ENUM_DEVICE_STATE_DISCONNECTED);
            }
            Thread.Sleep(200);
        }
    }

    static int Handle(string phone)
    {
        lock (phones)
        {
            if (!phones.Contains(phone)) phones.Add(phone);
            return phones.IndexOf(phone) + 1;
        }
    }

    static string Phone(int deviceHandle)
    {
        lock (phones)
        {
            return deviceHandle > 0 && deviceHandle <= phones.Count ? phones[deviceHandle - 1] : null;
        }
    }

    static Dictionary<string, string> Ini(int deviceHandle)
    {
        Dictionary<string, string> values = new Dictionary<string, string>();
        string file = Path.Combine(Phone(deviceHandle) ?? "", "device.ini");
        if (Phone(deviceHandle) == null || !File.Exists(file)) return values;
        foreach (string line in File.ReadAllLines(file))
        {
            int equals = line.IndexOf('=');
            if (equals > 0) values[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
        }
        return values;
    }

    static string Setting(int deviceHandle, string key)
    {
        string value;
        return Ini(deviceHandle).TryGetValue(key, out value) ? value : "";
    }

    /// <summary>
    /// A 232-byte record freed with delete; null for a handle no phone has had.
    /// </summary>
    public static DeviceInfo* GetDeviceInfo(int deviceHandle)
    {
        if (Phone(deviceHandle) == null) return null;
        DeviceInfo* info = (DeviceInfo*)LowMemory.Alloc((uint)sizeof(DeviceInfo));
        Dictionary<string, string> values = Ini(deviceHandle);
        values["UniqueDeviceID"] = Path.GetFileName(Phone(deviceHandle));
        foreach (KeyValuePair<string, string> pair in values)
        {
            FieldInfo field = typeof(DeviceInfo).GetField(pair.Key);
            if (field == null) continue;
            byte* slot = (byte*)info + (int)Marshal.OffsetOf(typeof(DeviceInfo), pair.Key);
            if (field.FieldType == typeof(uint)) *(uint*)slot = LowMemory.String(pair.Value, Encoding.UTF8);
            else if (field.FieldType == typeof(int)) *(int*)slot = int.Parse(pair.Value);
            else *(long*)slot = long.Parse(pair.Value);
        }
        return info;
    }

    public static void delete(void* block, uint size)
    {
        LowMemory.Free(block, size);
    }

    /// <summary>
    /// 1 when the phone is unlocked.
    /// </summary>
    public static int WiredConnEx(int deviceHandle)
    {
        return Setting(deviceHandle, "Unlocked") == "1" ? 1 : 0;
    }

    public static int WiredConnGetStatus(int deviceHandle)
    {
        int status;
        return int.TryParse(Setting(deviceHandle, "Status"), out status) ? status : 0;
    }

    public static bool IsOpeniCloudEx(int deviceHandle)
    {
        return Setting(deviceHandle, "FindMyiPhone") == "1";
    }

    /// <summary>
    /// Any manager handle: the phone it works on is its first field.
    /// </summary>
    public static T* CreateManager<T>(int deviceHandle) where T : unmanaged
    {
        T* manager = (T*)LowMemory.Alloc((uint)sizeof(T));
        *(int*)manager = deviceHandle;
        return manager;
    }

    static FileInfo[] Files(int deviceHandle, string folder, params string[] extensions)
    {
        string path = Path.Combine(Phone(deviceHandle) ?? "", folder);
        if (Phone(deviceHandle) == null || !Directory.Exists(path)) return new FileInfo[0];
        return new DirectoryInfo(path).GetFiles()
            .Where(f => extensions.Length == 0 || extensions.Contains(f.Extension.ToLowerInvariant()))
            .OrderBy(f => f.Name, StringComparer.Ordinal).ToArray();
    }

    static uint Utf8(string text)
    {
        return LowMemory.String(text, Encoding.UTF8);
    }

    static void Inline(byte* buffer, string text, int size)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        int length = Math.Min(bytes.Length, size - 1);
        Marshal.Copy(bytes, 0, (IntPtr)buffer, length);
        buffer[length] = 0;
    }

    static long UnixTime(FileInfo file)
    {
        return (long)(file.LastWriteTimeUtc - new DateTime(1970, 1, 1)).TotalSeconds;
    }

    /// <summary>
    /// The music and videos in Media/, sorted by name.
    /// </summary>
    public static tractInfo* GetMediaList(IMediaManager* manager, out int count)
    {
        FileInfo[] files = Files(manager->deviceHandle, "Media", MusicExtensions.Concat(VideoExtensions).ToArray());
        tractInfo* list = (tractInfo*)LowMemory.Alloc((uint)(sizeof(tractInfo) * files.Length));
        for (int i = 0; i < files.Length; i++)
        {
            string extension = files[i].Extension.ToLowerInvariant();
            list[i].m_name = Utf8(Path.GetFileNameWithoutExtension(files[i].Name));
            list[i].m_remotePath = Utf8("Media/" + files[i].Name);
            list[i].m_fileType = Utf8(extension.Substring(1).ToUpperInvariant());
            list[i].m_url = Utf8(extension);
            list[i].m_nMediaType = VideoExtensions.Contains(extension) ? 2 : 1;
            list[i].m_nSize = files[i].Length;
        }
        count = files.Length;
        return list;
    }

    /// <summary>
    /// The books in Books/: the file name is the book's name, the type 1 for epub and 2 for pdf.
    /// </summary>
    public static iBookInfo* GetBookList(IBookManager* manager, out int count)
    {
        FileInfo[] files = Files(manager->deviceHandle, "Books", ".epub", ".pdf");
        iBookInfo* list = (iBookInfo*)LowMemory.Alloc((uint)(sizeof(iBookInfo) * files.Length));
        for (int i = 0; i < files.Length; i++)
        {
            Inline(list[i].bookName, files[i].Name, 200);
            list[i].bookType = files[i].Extension.ToLowerInvariant() == ".pdf" ? 2 : 1;
            list[i].bookSize = files[i].Length;
            Inline(list[i].deviceBookName, Path.GetFileNameWithoutExtension(files[i].Name), 200);
            list[i].bookExistFlag = 1;
            Inline(list[i].deviceBookPath, "Books/" + files[i].Name, 200);
            list[i].timeStamp = UnixTime(files[i]);
        }
        count = files.Length;
        return list;
    }

    /// <summary>
    /// The photos in Photos/, all in the camera roll.
    /// </summary>
    public static Photos* GetPhotoList(IIPhotoManager* manager, out int count)
    {
        FileInfo[] files = Files(manager->deviceHandle, "Photos");
        Photos* list = (Photos*)LowMemory.Alloc((uint)(sizeof(Photos) * files.Length));
        for (int i = 0; i < files.Length; i++)
        {
            list[i].photoId = i + 1;
            list[i].nAlbumType = (int)IPhotoAlbumType.CameraRoll;
            list[i].remotePath = Utf8("Photos/" + files[i].Name);
            list[i].dateCreated = UnixTime(files[i]);
            list[i].imageSize = files[i].Length;
        }
        count = files.Length;
        return list;
    }

    /// <summary>
    /// The apps in Apps/, one file each, its size the app's size.
    /// </summary>
    public static AppListInfo_t* GetAppList(IAppManager* manager, out int count)
    {
        FileInfo[] files = Files(manager->deviceHandle, "Apps");
        AppListInfo_t* list = (AppListInfo_t*)LowMemory.Alloc((uint)(sizeof(AppListInfo_t) * files.Length));
        for (int i = 0; i < files.Length; i++)
        {
            list[i].appSize = files[i].Length;
        }
        count = files.Length;
        return list;
    }

    static string Remote(int deviceHandle, string remotePath)
    {
        return Phone(deviceHandle) == null ? null : Path.Combine(Phone(deviceHandle), remotePath);
    }

    /// <summary>
    /// The size of a file on the phone, 0 when it has none.
    /// </summary>
    public static long GetFileSize(IFileManager* manager, string remotePath)
    {
        string file = Remote(manager->deviceHandle, remotePath);
        return file != null && File.Exists(file) ? new FileInfo(file).Length : 0;
    }

    static int Copy(string from, string to)
    {
        if (from == null || to == null || !File.Exists(from)) return 0;
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(to)));
        File.Copy(from, to, true);
        return 1;
    }

    /// <summary>
    /// Copies a phone file to a local file; 1 on success, 0 on failure.
    /// </summary>
    public static int DownloadFile(IFileManager* manager, string remotePath, string localPath)
    {
        return Copy(Remote(manager->deviceHandle, remotePath), localPath);
    }

    /// <summary>
    /// Copies a local file onto the phone; 1 on success, 0 on failure.
    /// </summary>
    public static int UploadFile(IFileManager* manager, string localPath, string remotePath)
    {
        return Copy(localPath, Remote(manager->deviceHandle, remotePath));
    }

    public static int DownloadBook(IBookManager* manager, iBookInfo* book, string localPath)
    {
        return Copy(Remote(manager->deviceHandle, LowMemory.Read(book->deviceBookPath, Encoding.UTF8)), localPath);
    }

    public static int UploadBook(IBookManager* manager, string localPath)
    {
        return Copy(localPath, Remote(manager->deviceHandle, Path.Combine("Books", Path.GetFileName(localPath))));
    }

    /// <summary>
    /// Copies the phone's Library/ to folder/uuid/; 0 on success, 2 when cancelled. The stand-in
    /// always backs up everything.
    /// </summary>
    public static int BackupData(IToolManager* manager, string folder, string uuid, uint options, ProgressCallback progress)
    {
        string phone = Phone(manager->deviceHandle);
        if (phone == null) return 1;
        return CopyTree(Path.Combine(phone, "Library"), Path.Combine(folder, uuid), progress);
    }

    /// <summary>
    /// Copies the backup folder/uuid/ into the phone's Library/; 1 when there is no such backup.
    /// The stand-in's backups carry no password.
    /// </summary>
    public static int RestoreData(IToolManager* manager, string folder, string uuid, string password, int options, ProgressCallback progress)
    {
        string phone = Phone(manager->deviceHandle);
        string backup = Path.Combine(folder, uuid);
        if (phone == null || !Directory.Exists(backup)) return 1;
        return CopyTree(backup, Path.Combine(phone, "Library"), progress);
    }

    static int CopyTree(string from, string to, ProgressCallback progress)
    {
        string[] files = Directory.Exists(from) ? Directory.GetFiles(from, "*", SearchOption.AllDirectories) : new string[0];
        long total = files.Sum(f => new FileInfo(f).Length);
        long done = 0;
        byte[] buffer = new byte[1 << 20];
        Directory.CreateDirectory(to);
        foreach (string file in files)
        {
            string target = Path.Combine(to, file.Substring(from.Length + 1));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            using (FileStream input = File.OpenRead(file))
            using (FileStream output = File.Create(target))
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    output.Write(buffer, 0, read);
                    done += read;
                    if (!progress(done * 100.0 / total)) return 2;
                }
            }
        }
        progress(100);
        return 0;
    }

    public static string FromUtf8ToString(uint text)
    {
        return LowMemory.Read((byte*)text, Encoding.UTF8);
    }

    public static string FromUtf8ToString(sbyte* text)
    {
        return LowMemory.Read((byte*)text, Encoding.UTF8);
    }

    public static string FromAnsiToString(uint text)
    {
        return LowMemory.Read((byte*)text, Encoding.Default);
    }

    public static uint FromStringHandleToAnsi(string text)
    {
        return LowMemory.String(text, Encoding.Default);
    }
}
