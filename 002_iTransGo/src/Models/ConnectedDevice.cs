using iTransGo.Views.Pages;
using Microsoft.Win32;
using Peldabex.MobileInfoInterface;
using Peldabex.Function;
using Peldabex.MConnection;
using iTransGo.Log;
using ios_device;
using iTransGo.Resources;
using iTransGo.Helpers;
using iTransGo.Views.Dialogs;
using Peldabex.iOS.ErrorDetail;
using iTransGo.ViewModels;

namespace iTransGo.Models
{
    public enum ConnectedDeviceClass
    {
        iPhone = 1,
        iPad,
        iPhone5,
        iphonex
    }

    /// <summary>
    /// Explicit values 1 to 6; a default-initialized status is 0, which names no member.
    /// </summary>
    public enum ConnectedDeviceStatus
    {
        InitDevice = 6,
        DisConnected = 5,
        ConnectedFailed = 4,
        NeedTrust = 3,
        NeedUnLock = 2,
        prepared = 1,
    }

    /// <summary>
    /// Transferring is 0, the default value.
    /// </summary>
    public enum TransferStatus
    {
        Transferring,
        TransferFailed,
        TransferSucceed
    }
}
