/*
 * Keeps the connected phones in arrival order, treating the first as source and the second as
 * destination, and refreshes the names, the source's data tree and the Start button after each
 * listener event. Listener events are marshalled onto the UI thread before the list is touched.
 * Start runs a MixTransfer between the two phones. Its callback, which may come from any thread,
 * is also dispatched, and the first end status clears the transfer, refreshes the view and shows
 * the result.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DeviceService;
using iTransGo.Helpers;
using iTransGo.Models;
using iTransGo.Views.Dialogs;
using Peldabex.UI.Windows.Controls;

namespace iTransGo.Views
{
    /// <summary>
    /// Binds each phone as it connects: the first is the source, whose data tree is shown, the
    /// second the destination. Runs a MixTransfer between them and reports its end.
    /// </summary>
    public partial class MainWindow : ModernWindow
    {
        readonly List<ConnectedDeviceInfo> devices = new List<ConnectedDeviceInfo>();
        MixTransfer transfer;

        public MainWindow()
        {
            InitializeComponent();
            ShowDevices();
            // The handler is attached before listening starts, so events raised as soon as
            // listening begins reach it.
            DevicesListenerService.GetInstance().DeviceModeChangedEvent += (sender, arg) => Dispatcher.BeginInvoke(new Action(() => OnDeviceModeChanged(arg)));
            DevicesListenerService.GetInstance().StartListen();
        }

        private void OnDeviceModeChanged(DeviceModeChangedArgs arg)
        {
            // Removing by UUID first keeps a phone from appearing twice when it reports again, and
            // a phone reporting any mode other than connected simply drops out.
            devices.RemoveAll(d => d.UUID == arg.DeviceUUID);
            if (DeviceState.ENUM_DEVICE_STATE_CONNECTED.Equals(arg.Mode))
            {
                devices.Add(new ConnectedDeviceInfo(arg));
            }
            ShowDevices();
        }

        private void ShowDevices()
        {
            // Roles follow list order, so when the source disconnects the former destination
            // becomes the source.
            ConnectedDeviceInfo source = devices.Count > 0 ? devices[0] : null;
            ConnectedDeviceInfo destination = devices.Count > 1 ? devices[1] : null;
            SourceName.Text = source != null ? source.Name : LanguageHelper.GetInstance().GetString("mainwindow_nophone");
            DestinationName.Text = destination != null ? destination.Name : LanguageHelper.GetInstance().GetString("mainwindow_nophone");
            // Without a source tree, the tree is bound to the children of a new "datatree_root"
            // node.
            DataTree.ItemsSource = (source != null && source.DeviceDataTree != null ? source.DeviceDataTree : new iToiDataTreeNode("datatree_root", "")).children;
            // Start is enabled only when there is a destination and no transfer is running.
            StartButton.IsEnabled = destination != null && transfer == null;
        }

        private void Start_Click(object sender, RoutedEventArgs e)
        {
            // devices[1] exists here because the button is enabled only when ShowDevices found a
            // destination.
            transfer = new MixTransfer(devices[0], devices[1], OnTransferChanged);
            StartButton.IsEnabled = false;
            StopButton.IsEnabled = true;
            transfer.Start();
        }

        private void Stop_Click(object sender, RoutedEventArgs e)
        {
            transfer.Stop();
        }

        private void OnTransferChanged(double progress, string message, TransferStatus status)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                Progress.Value = progress;
                Message.Text = message;
                // Progress reports only update the bar and text; the first end status does the
                // rest, and the null check ignores any report that follows it.
                if (status == TransferStatus.Transferring || transfer == null) return;
                transfer = null;
                StopButton.IsEnabled = false;
                // ShowDevices runs after transfer is cleared, so it can enable Start again when a
                // destination remains.
                ShowDevices();
                bool succeeded = status == TransferStatus.TransferSucceed;
                MessageDialog.ShowMessage(LanguageHelper.GetInstance().GetString(succeeded ? "mainwindow_transfersucceed" : "mainwindow_transferfailed"), this, succeeded ? MessageDialogType.InformationWithOKTemplate : MessageDialogType.ErrorWithOKTemplate);
            }));
        }
    }
}
