/*
 * Holds a slot's description, flags, versions and manufacturer, filled through the setters by
 * C_GetSlotInfo at construction and again on each LoadProperties call.
 */
using System;
using System.Runtime.InteropServices;
namespace Jaldelio.NCryptoki
{
	[Guid("FAA58450-02BD-4f2e-B220-996559547CD8")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class SlotInfo:ISlotInfo
	{
		public const int CKF_TOKEN_PRESENT      = 0x00000001; 
		public const int CKF_REMOVABLE_DEVICE   = 0x00000002; 
		public const int CKF_HW_SLOT            = 0x00000004;
		
		INCryptokiMngd m_cryptoki;
		int m_slotID;
		string m_slotDescription;
		int m_flags;
		string m_hardwareVersion;
		/// <summary>
		/// Public field that backs FirmwareVersion, so writing either one changes the other.
		/// </summary>
		public string _firmwareVersion;
		string m_manufacturerID;
		
		
		internal SlotInfo(int slotId, INCryptokiMngd cryptoki)
		{
			m_slotID = slotId;
			m_cryptoki = cryptoki;
			LoadProperties();
		}
		
		#region ISlotInfo Members
		public string Description
		{
			get { return m_slotDescription; }
			set { m_slotDescription = value; }
		}
		
		public int Flags
		{
			get { return m_flags; }
			set { m_flags = value; }
		}
		
		/// <summary>
		/// Each Is property tests one bit of Flags; for example Flags = 0x5 means token present and
		/// hardware slot, but not removable.
		/// </summary>
		public bool IsTokenPresent
		{
			get { return (m_flags & CKF_TOKEN_PRESENT)>0 ; }
		}
		
		public bool IsRemovableDevice
		{
			get { return (m_flags & CKF_REMOVABLE_DEVICE)>0 ; }
		}
		
		public bool IsHardwareSlot
		{
			get { return (m_flags & CKF_HW_SLOT)>0 ; }
		}
		
		public string HardwareVersion
		{
			get { return m_hardwareVersion; }
			set { m_hardwareVersion = value; }
		}
		
		public string FirmwareVersion
		{
			get { return _firmwareVersion; }
			set { _firmwareVersion = value; }
		}
		
		public string ManufacturerID
		{
			get { return m_manufacturerID; }
			set { m_manufacturerID = value; }
		}
		#endregion
		
		
		/// <summary>
		/// Throws CryptokiException on a non-zero return; exceptions raised inside the call itself
		/// pass through unwrapped.
		/// </summary>
		internal void LoadProperties()
		{
			long rv = m_cryptoki.C_GetSlotInfo(m_slotID, this);
			if (rv != 0) {
				throw new CryptokiException(rv);
			}
		}
		
	}
}
