using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// Slot Info interface.
	/// </summary>
	[GuidAttribute("B672DA8A-B8BC-425a-9DE4-4D48B09B6FB4")]
	public interface ISlotInfo
	{
		/// <summary>
		/// Description
		/// </summary>
		String Description
		{
			get;
			set;
		}

		/// <summary>
		/// FirmwareVersion
		/// </summary>
		String FirmwareVersion
		{
			get;
			set;
		}

		/// <summary>
		/// Flags
		/// </summary>
		int Flags
		{
			get;
			set;
		}

		/// <summary>
		/// HardwareVersion
		/// </summary>
		String HardwareVersion
		{
			get;
			set;
		}

		/// <summary>
		/// Is slot containing a hardware slot.
		/// </summary>
		Boolean IsHardwareSlot
		{
			// These three are read-only; in Cryptoki they correspond to bits of the slot flags.
			get;
		}

		/// <summary>
		/// Is a removable device.
		/// </summary>
		Boolean IsRemovableDevice
		{
			get;
		}

		/// <summary>
		/// Is token available in the slot.
		/// </summary>
		Boolean IsTokenPresent
		{
			get;
		}

		/// <summary>
		/// ManufacturerID
		/// </summary>
		String ManufacturerID
		{
			get;
			set;
		}
	}
}
