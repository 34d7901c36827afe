using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Threading;
using DeviceService;

namespace iTransGo.Models
{
    public delegate void TransferChangedHandler(double progress, string message, TransferStatus status);

    /// <summary>
    /// A transfer from one phone to another: a preparing stage where one is needed, then the
    /// transfer of the chosen data. Progress runs from 0 to 100; every change, and the end, is
    /// reported through the handler, from any thread.
    /// </summary>
    public abstract class Transfer
    {
        protected ConnectedDeviceInfo SourceDevice;
        protected ConnectedDeviceInfo DestinationDevice;
        protected DeviceTransfer deviceTransfer;
        protected string BackUpFolder;
        protected string CopyDataFileFolder;
        protected Dictionary<string, long> DataTodoNameList;
        protected Task PrePareTask;
        protected Task TransferTask;
        protected bool IsStopped;
        protected bool canNotStop;
        protected double progress;
        protected string message = "";
        protected TransferStatus Status = TransferStatus.Transferring;
        readonly TransferChangedHandler onTransferChanged;
        readonly bool needPrepare;
        /// <summary>
        /// The thread that made this transfer, where its timers run.
        /// </summary>
        readonly Dispatcher dispatcher = Dispatcher.CurrentDispatcher;

        protected Transfer(ConnectedDeviceInfo pSourceDevice, ConnectedDeviceInfo pDestinationDevice, TransferChangedHandler pOnTransferChanged, bool pNeedPrepare)
        {
            SourceDevice = pSourceDevice;
            DestinationDevice = pDestinationDevice;
            onTransferChanged = pOnTransferChanged;
            needPrepare = pNeedPrepare;
            deviceTransfer = new DeviceTransfer(pSourceDevice.Manager, pDestinationDevice.Manager);
        }

        protected abstract bool BeginPrepareData();

        protected abstract bool BeginTransfer();

        /// <summary>
        /// The keys of the data to transfer, with their sizes.
        /// </summary>
        protected abstract Dictionary<string, long> GetDataNameList();

        /// <summary>
        /// Starts the transfer on the dispatcher thread; a transfer that cannot begin ends failed.
        /// </summary>
        public void Start()
        {
            DataTodoNameList = GetDataNameList();
            if (!(needPrepare ? BeginPrepareData() : BeginTransfer()))
            {
                TransferFinished(false);
            }
        }

        /// <summary>
        /// Asks the running stage to stop; a stage that cannot stop says so and goes on.
        /// </summary>
        public void Stop()
        {
            IsStopped = true;
        }

        protected void TransferChanged()
        {
            onTransferChanged?.Invoke(progress, message, Status);
        }

        /// <summary>
        /// Ends the preparing stage: the transfer then begins on the dispatcher thread, or fails.
        /// </summary>
        protected void PrepareFinished(bool succeeded)
        {
            dispatcher.BeginInvoke(new Action(() =>
            {
                if (!succeeded || !BeginTransfer())
                {
                    TransferFinished(false);
                }
            }));
        }

        /// <summary>
        /// Reports the end once; later calls are ignored.
        /// </summary>
        protected void TransferFinished(bool succeeded)
        {
            if (Status != TransferStatus.Transferring) return;
            Status = succeeded ? TransferStatus.TransferSucceed : TransferStatus.TransferFailed;
            if (succeeded) progress = 100;
            TransferChanged();
        }

        /// <summary>
        /// Copies one category of the tree through DeviceTransfer; false for a key it cannot copy.
        /// </summary>
        protected bool TransferDataByName(string dataFilePath, string nameKey)
        {
            deviceTransfer.SetDataFilePath(dataFilePath);
            switch (nameKey)
            {
                case "datatree_mediadata_musics":
                    return deviceTransfer.TransferMusic();
                case "datatree_mediadata_videos":
                    return deviceTransfer.TransferVideo();
                case "datatree_mediadata_ibooks":
                    return deviceTransfer.TransferiBook();
                default:
                    return false;
            }
        }

        /// <summary>
        /// Stops the copy of a category that DeviceTransfer copies; false for any other key.
        /// </summary>
        protected bool StopDataByName(string nameKey)
        {
            switch (nameKey)
            {
                case "datatree_mediadata_musics":
                case "datatree_mediadata_videos":
                case "datatree_mediadata_ibooks":
                    deviceTransfer.Stop();
                    return true;
                default:
                    return false;
            }
        }
    }
}
