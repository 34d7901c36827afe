/*
 * Event payload for device mode changes, carrying the new mode, the device UUID, a handle and the
 * device's info wrapper, all settable by whoever raises the event.
 */
using System;

namespace DeviceService
{
	public delegate void DeviceModeChangedEventHander(object sender, DeviceModeChangedArgs args);

	public class DeviceModeChangedArgs : EventArgs
	{
		private Enum mode;

		private string uuid;

		private DeviceInfoWrapper device;

		/// <summary>
		/// Stored as ValueType, so any struct or primitive handle is boxed when assigned.
		/// </summary>
		private ValueType handle;

		public Enum Mode
		{
			get
			{
				return this.mode;
			}
			set
			{
				this.mode = value;
			}
		}

		public ValueType DeviceHandle
		{
			get
			{
				return this.handle;
			}
			set
			{
				this.handle = value;
			}
		}

		public string DeviceUUID
		{
			get
			{
				return this.uuid;
			}
			set
			{
				this.uuid = value;
			}
		}

		public DeviceInfoWrapper Device
		{
			get
			{
				return this.device;
			}
			set
			{
				this.device = value;
			}
		}

		public DeviceModeChangedArgs()
		{
			// The defaults are an empty UUID and ENUM_DEVICE_STATE_NONE; the handle and device
			// stay null until set.
			this.uuid = "";
			this.mode = DeviceState.ENUM_DEVICE_STATE_NONE;
		}
	}
}
