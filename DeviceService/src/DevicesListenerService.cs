/*
 * A process-wide singleton that turns native device state callbacks into the managed
 * DeviceModeChangedEvent. StartListen hands the native layer a delegate that wraps each callback
 * in DeviceModeChangedArgs and passes it to OnDeviceModeChanged. That method drops the none, DFU
 * and recovery states. For any other state it attaches the device's info from a per-handle cache,
 * guarded by _deviceInfoMutex, and then invokes the subscribers. Subscribing and unsubscribing are
 * synchronized on the instance.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.CompilerServices;

namespace DeviceService
{
    unsafe public partial class DevicesListenerService : IDisposable
    {
        /// <summary>
        /// Guards only the creation of the singleton in GetInstance.
        /// </summary>
        static Mutex _mut = new Mutex();
        static DevicesListenerService m_instance = null;
        /// <summary>
        /// Guards DeviceInfoDictionary.
        /// </summary>
        static Mutex _deviceInfoMutex = new Mutex();
        /// <summary>
        /// Backing delegate for DeviceModeChangedEvent. The add and remove accessors replace it
        /// under a lock on this instance.
        /// </summary>
        DeviceModeChangedEventHander m_deviceModeChanged;
        /// <summary>
        /// Stays null until StartListen gets a listener from the native layer.
        /// </summary>
        unsafe IConnectListener* m_iConnectLister;
        /// <summary>
        /// Cache keyed by native device handle. GetDeviceInfo reads and fills it while holding
        /// _deviceInfoMutex.
        /// </summary>
        Dictionary<Int32, DeviceInfoWrapper> DeviceInfoDictionary;
        bool islisten;
        /// <summary>
        /// Holding the delegate in a field keeps it reachable for as long as this instance exists,
        /// so the garbage collector cannot collect it while the native listener can still call it.
        /// </summary>
        DeviceStateCallback m_nativeCallback;

        /// <summary>
        /// Private, so the only way to get an instance is GetInstance.
        /// </summary>
        private DevicesListenerService()
        {
            DeviceInfoDictionary = new Dictionary<int, DeviceInfoWrapper>();
            m_iConnectLister = null;
        }

        // static public members
        static public DevicesListenerService GetInstance()
        {
            // The outer check skips the mutex once the instance exists. The inner check stops a
            // second thread that waited on the mutex from creating another instance.
            if (m_instance == null)
            {
                _mut.WaitOne();
                if (m_instance == null)
                {
                    m_instance = new DevicesListenerService();
                };
                _mut.ReleaseMutex();
            };
            return m_instance;
        }

        public event DeviceModeChangedEventHander DeviceModeChangedEvent
        {
            // Synchronized makes an instance accessor lock on this object, so concurrent add and
            // remove calls cannot lose each other's changes.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.m_deviceModeChanged = (DeviceModeChangedEventHander)Delegate.Combine(this.m_deviceModeChanged, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.m_deviceModeChanged = (DeviceModeChangedEventHander)Delegate.Remove(this.m_deviceModeChanged, value);
            }
        }

        [CompilerGenerated]
        protected void raise_DeviceModeChangedEvent(object sender, DeviceModeChangedArgs args)
        {
            // Copying the delegate to a local first means a remove that runs between the null
            // check and the invoke cannot lead to a null call.
            DeviceModeChangedEventHander onDeviceModeChanged = this.m_deviceModeChanged;
            if (onDeviceModeChanged != null)
            {
                onDeviceModeChanged.Invoke(sender, args);
            }
        }

        //! function OnDeviceModeChanged
        /*!
                使设备连接状态发生改变的时候的回调函数。
        */
        public void OnDeviceModeChanged(object sender, EventArgs arg)
        {

            // The cast throws InvalidCastException if arg is any other EventArgs type.
            DeviceModeChangedArgs cmd_Arg = (DeviceModeChangedArgs)arg;
            int deviceHandle = (int)cmd_Arg.DeviceHandle;
            // Handlers receive a new args object that carries the converted enum mode and the
            // device info, not the one built in the native callback.
            DeviceModeChangedArgs devArg = new DeviceModeChangedArgs();
            devArg.DeviceHandle = deviceHandle;
            // Enum.ToObject also accepts numbers that DeviceState does not define. Such values
            // pass the filter below and are raised like any other state.
            DeviceState mode = (DeviceState)System.Enum.ToObject(typeof(DeviceState), cmd_Arg.Mode);
            devArg.Mode = mode;

            // For the none, DFU and recovery states nothing happens: no device info is read and no
            // event is raised.
            if (mode != DeviceState.ENUM_DEVICE_STATE_NONE &&
                mode != DeviceState.ENUM_DEVICE_STATE_DFU &&
                mode != DeviceState.ENUM_DEVICE_STATE_NOT_DFU &&
                mode != DeviceState.ENUM_DEVICE_STATE_NOT_RECOVERY &&
                mode != DeviceState.ENUM_DEVICE_STATE_RECOVERY)
            {
                // The first event for a handle reads the info from the native layer; later events
                // reuse the cached object.
                devArg.Device = GetDeviceInfo(deviceHandle);
                devArg.DeviceUUID = devArg.Device.UniqueDeviceID;
                Logger.GetInstance().logMessage(string.Format("DeviceStateChanged: State:{0},UUID:{1},handle:{2}", devArg.Mode, devArg.DeviceUUID, devArg.DeviceHandle));
                DeviceModeChangedEventHander handler = m_deviceModeChanged;
                if (handler != null)
                {
                    handler(sender, devArg);
                }
            }
        }

        public bool isListen()
        {
            return islisten;
        }

        /// <summary>
        /// Creates the native listener, whose every state change goes through OnDeviceModeChanged;
        /// false when the native layer cannot listen.
        /// </summary>
        public bool StartListen()
        {
            // A second call returns true without creating another listener. After a failure
            // islisten stays false, so the call can be retried.
            if (islisten) return true;
            m_nativeCallback = (deviceHandle, state) =>
            {
                DeviceModeChangedArgs arg = new DeviceModeChangedArgs();
                arg.DeviceHandle = deviceHandle;
                arg.Mode = state;
                OnDeviceModeChanged(this, arg);
            };
            m_iConnectLister = Module1.CreateConnectListener(m_nativeCallback);
            islisten = m_iConnectLister != null;
            return islisten;
        }

        /// <summary>
        /// The device's info, read from the native layer once and kept by handle.
        /// </summary>
        public DeviceInfoWrapper GetDeviceInfo(int deviceHandle)
        {
            // The first call for a handle asks the native layer and stores a new wrapper. Later
            // calls return that same object. The native call runs while the mutex is held, so
            // concurrent callers wait even when they ask about a different handle.
            DeviceInfoWrapper info;
            _deviceInfoMutex.WaitOne();
            if (!DeviceInfoDictionary.TryGetValue(deviceHandle, out info))
            {
                info = new DeviceInfoWrapper();
                info.deviceInfo = Module1.GetDeviceInfo(deviceHandle);
                DeviceInfoDictionary[deviceHandle] = info;
            }
            _deviceInfoMutex.ReleaseMutex();
            return info;
        }

        /// <summary>
        /// Clears only the flag. m_iConnectLister keeps its value, and a later StartListen creates
        /// a new native listener.
        /// </summary>
        private void _Dispose()
        {
            islisten = false;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this._Dispose();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
