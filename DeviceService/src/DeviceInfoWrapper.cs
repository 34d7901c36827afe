/*
 * Exposes the fields of one native device-information block as managed strings, 64-bit numbers and
 * one flag. A caller attaches the block through the deviceInfo setter and then reads the
 * properties. Every getter copies the pointer into a local, tests it, and then reads a single
 * field. Text getters decode the field again on each call, so the result always reflects the
 * block's current contents. Dispose hands the block to destroyDeviceInfo, which deletes it and
 * clears the pointer, so any later read takes the empty branch.
 */
using System;
using System.Runtime.InteropServices; 

namespace DeviceService
{
	/// <summary>
	/// Wraps a native DeviceInfo block. Every getter returns "" or 0 when no block is attached, so
	/// callers never have to check for null.
	/// </summary>
	public class DeviceInfoWrapper : IDisposable
	{
	
		/// <summary>
		/// Owned by this wrapper once assigned; destroyDeviceInfo frees it with a fixed size of 232
		/// bytes.
		/// </summary>
		private unsafe DeviceInfo* m_pDeviceInfo;

		public unsafe string DeviceClass
		{
			// Each call builds a new string, so a caller that reads the same property many times
			// should cache the result.
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				// Decodes a null-terminated 8-bit string using the system default code page, not
				// UTF-8 as contact fields are.
				return ((device == null) ? "" : new string((sbyte *)device->DeviceClass));
			}
		}

		public unsafe string ProductType
		{
			get
			{
				// The pointer is read once into a local, so the null test and the field access use
				// the same value.
				DeviceInfo* device = m_pDeviceInfo;
				// Like every text getter, this reads up to the first zero byte, so each text field
				// must end with a terminator inside the block.
				return ((device == null) ? "" : new string((sbyte *)device->ProductType));
			}
		}

		public unsafe string ProductVersion
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->ProductVersion));
			}
		}

		public unsafe string SerialNumber
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->SerialNumber));
			}
		}

		public unsafe string UniqueDeviceID
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				// An unattached wrapper returns "" here, so an empty identifier can mean either a
				// missing block or a device that reported no value.
				return ((device == null) ? "" : new string((sbyte *)device->UniqueDeviceID));
			}
		}

		public unsafe string ModelNumber
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->ModelNumber));
			}
		}

		public unsafe string BuildVersion
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->BuildVersion));
			}
		}

		public unsafe string HardwareModel
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->HardwareModel));
			}
		}

		public unsafe string DeviceColor
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->DeviceColor));
			}
		}

		public unsafe string RegionInfo
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->RegionInfo));
			}
		}

		public unsafe string CPUArchitecture
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->CPUArchitecture));
			}
		}

		public unsafe string WiFiAddress
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				// The property is spelled WiFiAddress, but the native field it reads is spelled
				// WifiAddress.
				return ((device == null) ? "" : new string((sbyte *)device->WifiAddress));
			}
		}

		public unsafe string BluetoothAddress
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->BluetoothAddress));
			}
		}

		public unsafe string PartitionType
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->PartitionType));
			}
		}

		public unsafe string FirmwareVersion
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->FirmwareVersion));
			}
		}

		public unsafe string ActivationState
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->ActivationState));
			}
		}

		public unsafe string ActivationStateAcknowledged
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->ActivationStateAcknowledged));
			}
		}

		public unsafe string BasebandVersion
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->BasebandVersion));
			}
		}

		public unsafe string BasebandBootloaderVersion
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->BasebandBootloaderVersion));
			}
		}

		public unsafe string BasebandChipId
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->BasebandChipId));
			}
		}

		public unsafe string BasebandGoldCertId
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->BasebandGoldCertId));
			}
		}

		public unsafe string IntegratedCircuitCardIdentity
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->IntegratedCircuitCardIdentity));
			}
		}

		public unsafe string InternationalMobileEquipmentIdentity
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->InternationalMobileEquipmentIdentity));
			}
		}

		public unsafe string InternationalMobileSubscriberIdentity
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->InternationalMobileSubscriberIdentity));
			}
		}

		public unsafe string MLBSerialNumber
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->MLBSerialNumber));
			}
		}

		public unsafe string MobileSubscriberCountryCode
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->MobileSubscriberCountryCode));
			}
		}

		public unsafe string MobileSubscriberNetworkCode
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->MobileSubscriberNetworkCode));
			}
		}

		public unsafe string PasswordProtected
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				// The value is returned as text rather than bool, so callers compare the returned
				// string rather than testing a flag.
				return ((device == null) ? "" : new string((sbyte *)device->PasswordProtected));
			}
		}

		public unsafe string PhoneNumber
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->PhoneNumber));
			}
		}

		public unsafe string ProductionSOC
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->ProductionSOC));
			}
		}

		public unsafe string ProtocolVersion
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->ProtocolVersion));
			}
		}

		public unsafe string SDIOProductInfo
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->SDIOProductInfo));
			}
		}

		public unsafe string SIMStatus
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->SIMStatus));
			}
		}

		public unsafe string SoftwareBundleVersion
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->SoftwareBundleVersion));
			}
		}

		public unsafe string SupportedDeviceFamilies
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->SupportedDeviceFamilies));
			}
		}

		public unsafe string SomebodySetTimeZone
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->SomebodySetTimeZone));
			}
		}

		public unsafe string TimeIntervalSince1970
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				// The value is text even though its name describes a number. A caller that parses
				// it must first handle the "" returned when no block is attached.
				return ((device == null) ? "" : new string((sbyte *)device->TimeIntervalSince1970));
			}
		}

		public unsafe string TimeZone
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->TimeZone));
			}
		}

		public unsafe string TimeZoneOffsetFromUTC
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				// Like TimeZone, this is returned as raw text and is not converted to a TimeSpan
				// or a number.
				return ((device == null) ? "" : new string((sbyte *)device->TimeZoneOffsetFromUTC));
			}
		}

		public unsafe string UniqueChipID
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? "" : new string((sbyte *)device->UniqueChipID));
			}
		}

		public unsafe string Uses24HourClock
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				// This is another yes/no setting that is kept as text, the same as
				// PasswordProtected.
				return ((device == null) ? "" : new string((sbyte *)device->Uses24HourClock));
			}
		}

		public unsafe string iTunesHasConnected
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				// This is also a yes/no value returned as text.
				return ((device == null) ? "" : new string((sbyte *)device->iTunesHasConnected));
			}
		}

		public unsafe long CurrentBatteryCapacity
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				// The conditional widens the int literal 0 to long, so this returns the same value
				// as the 0L used in the disk getters.
				return ((device == null) ? 0 : device->CurrentBatteryCapacity);
			}
		}

		/// <summary>
		/// A missing block reads as 0 capacity, so a caller dividing by this or by
		/// DesignChargeCapacity must check for zero first.
		/// </summary>
		public unsafe long FullChargeCapacity
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? 0 : device->FullChargeCapacity);
			}
		}

		public unsafe long DesignChargeCapacity
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? 0 : device->DesignChargeCapacity);
			}
		}

		public unsafe long TotalDiskCapacity
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				// The block stores disk sizes as 64-bit values, and they are returned without any
				// unit conversion.
				return ((device == null) ? 0L : device->TotalDiskCapacity);
			}
		}

		public unsafe long TotalDataCapacity
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? 0L : device->TotalDataCapacity);
			}
		}

		public unsafe long TotalDataAvailable
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				// A caller computing used space as TotalDataCapacity minus TotalDataAvailable gets
				// 0 - 0 = 0 when no block is attached, not an error.
				return ((device == null) ? 0L : device->TotalDataAvailable);
			}
		}

		public unsafe long TotalSystemAvailable
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? 0L : device->TotalSystemAvailable);
			}
		}

		public unsafe long TotalSystemCapacity
		{
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				return ((device == null) ? 0L : device->TotalSystemCapacity);
			}
		}

		/// <summary>
		/// Any nonzero native flag counts as charging, and a missing block reports not charging.
		/// </summary>
		public unsafe bool BatteryIsCharging
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				DeviceInfo* device = m_pDeviceInfo;
				bool result;
				// The && short-circuits, so the field is read only after the null test has passed.
				if (device != null && device->BatteryIsCharging != 0)
				{
					result = true;
				}
				else
				{
					// If the block is missing, this returns the same false as a block that reports
					// zero.
					result = false;
				}
				return result;
			}
		}

		/// <summary>
		/// The setter replaces the pointer without freeing the previous block, and the new block
		/// becomes the one freed on Dispose.
		/// </summary>
		public unsafe DeviceInfo* deviceInfo
		{
			get
			{
				// This returns the raw pointer, which stays valid only until Dispose. Copies held
				// elsewhere then point at freed memory.
				return m_pDeviceInfo;
			}
			set
			{
				// There is no null check, so assigning null detaches the block without deleting
				// it. Dispose then has nothing to free.
				m_pDeviceInfo = value;
			}
		}

		/// <summary>
		/// The pointer is reset after deletion, so calling Dispose twice deletes the block once and
		/// the getters then give empty values.
		/// </summary>
		private unsafe void destroyDeviceInfo()
		{
			if (this.m_pDeviceInfo != null)
			{
				// The size passed here must match how the block was allocated, because this
				// wrapper never checks where the block came from.
				Module1.delete(this.m_pDeviceInfo, 232u);
				this.m_pDeviceInfo = null;
			}
		}

		/// <summary>
		/// The native block is released only on explicit Dispose; no finalizer is declared, so an
		/// undisposed wrapper never frees it.
		/// </summary>
		protected unsafe virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// When disposing is false nothing is released, so a derived finalizer that calls
			// Dispose(false) leaves the block allocated.
			if (disposing)
			{
				this.destroyDeviceInfo();
			}
		}

		/// <summary>
		/// After this call the object can still be used, and every getter then returns "" or 0.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			// This tells the runtime not to run a finalizer for this object, including one that a
			// derived class might declare.
			GC.SuppressFinalize(this);
		}
	}
}
