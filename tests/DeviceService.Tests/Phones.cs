using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DeviceService;
using Xunit;

namespace DeviceService.Tests
{
    [CollectionDefinition("phones")]
    public class PhonesCollection : ICollectionFixture<Phones>
    {
    }

    /// <summary>
    /// One IOS_DEVICES folder for the whole run, the iOS layer started on it and the listener on.
    /// A phone is made beside it and moved in whole, as a phone is plugged in.
    /// </summary>
    public class Phones : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "phones-" + Guid.NewGuid().ToString("N"));
        public readonly List<DeviceModeChangedArgs> Events = new List<DeviceModeChangedArgs>();

        public Phones()
        {
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("IOS_DEVICES", Root);
            Assert.Equal(0, DeviceManager.IOSInit());
            DevicesListenerService.GetInstance().DeviceModeChangedEvent += (sender, arg) =>
            {
                lock (Events) Events.Add(arg);
            };
            Assert.True(DevicesListenerService.GetInstance().StartListen());
        }

        /// <summary>
        /// Plugs in a phone holding the given files (path relative to the phone, content) and
        /// returns its handle once the listener has reported it.
        /// </summary>
        public int Connect(string udid, params string[] pathsAndContents)
        {
            string staging = Root + "-" + udid;
            for (int i = 0; i < pathsAndContents.Length; i += 2)
            {
                string file = Path.Combine(staging, pathsAndContents[i]);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, pathsAndContents[i + 1]);
            }
            Directory.CreateDirectory(staging);
            Directory.Move(staging, Path.Combine(Root, udid));
            return (int)WaitFor(udid, DeviceState.ENUM_DEVICE_STATE_CONNECTED).DeviceHandle;
        }

        public DeviceManager Bind(string udid, params string[] pathsAndContents)
        {
            DeviceManager manager = new DeviceManager();
            Assert.True(manager.Init(Connect(udid, pathsAndContents)));
            return manager;
        }

        public DeviceModeChangedArgs WaitFor(string udid, DeviceState mode)
        {
            for (int i = 0; i < 200; i++)
            {
                lock (Events)
                {
                    DeviceModeChangedArgs found = Events.FirstOrDefault(e => e.DeviceUUID == udid && mode.Equals(e.Mode));
                    if (found != null) return found;
                }
                Thread.Sleep(50);
            }
            throw new TimeoutException(udid + " never reported " + mode);
        }

        public string Folder(string name)
        {
            return Path.Combine(Root + "-work", name);
        }

        public void Dispose()
        {
            Directory.Delete(Root, true);
            if (Directory.Exists(Root + "-work")) Directory.Delete(Root + "-work", true);
        }
    }
}
