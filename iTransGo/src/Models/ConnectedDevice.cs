/*
 * Describes an attached device by its class and connection status, and builds a device record from
 * a mode-change event. That record binds a DeviceManager and its data tree only when the manager
 * initializes. Transfer outcomes are enumerated alongside.
 */
using Microsoft.Win32;
using DeviceService;
using iTransGo.Helpers;
using iTransGo.Views.Dialogs;
using iTransGo.ViewModels;

namespace iTransGo.Models
{
    public enum ConnectedDeviceClass
    {
        /// <summary>
        /// Numbering starts at 1, so iPad is 2, iPhone5 is 3 and iphonex is 4; zero matches no
        /// member.
        /// </summary>
        iPhone = 1,
        iPad,
        iPhone5,
        iphonex
    }

    public enum ConnectedDeviceStatus
    {
        /// <summary>
        /// Values are explicit and run downward from InitDevice at 6 to prepared at 1.
        /// </summary>
        InitDevice = 6,
        DisConnected = 5,
        ConnectedFailed = 4,
        NeedTrust = 3,
        NeedUnLock = 2,
        prepared = 1,
    }

    /// <summary>
    /// A connected phone: its DeviceManager, bound when the native layer allows (else null), and
    /// the selection tree of its data.
    /// </summary>
    public class ConnectedDeviceInfo
    {
        public DeviceManager Manager;
        public string UUID;
        public string Name;
        public DataTreeNode DeviceDataTree;

        public ConnectedDeviceInfo(DeviceModeChangedArgs arg)
        {
            UUID = arg.DeviceUUID;
            // Name takes the product type reported by the device, not a name the user chose.
            Name = arg.Device.ProductType;
            DeviceManager manager = new DeviceManager();
            // Both fields are set together here, so a null Manager also means no data tree; test
            // Manager before using either.
            if (manager.Init((int)arg.DeviceHandle))
            {
                Manager = manager;
                DeviceDataTree = new iToiDataTreeNode("datatree_root", manager);
            }
        }
    }

    public enum TransferStatus
    {
        Transferring,
        TransferFailed,
        TransferSucceed
    }
}
