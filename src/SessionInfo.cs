/*
 * Holds one snapshot of a session's state, flags, device error and slot, filled in the constructor
 * by C_GetSessionInfo writing through the public setters. Any exception from that call is replaced
 * by CryptokiException with CKR_GENERAL_ERROR, and a non-zero return is thrown as
 * CryptokiException with its own code.
 */
using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	[Guid("53E1EFCF-1D7F-4ed9-BA91-896CFD19DD82")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ComVisible(true)]
	public class SessionInfo: ISessionInfo
	{
		/// <summary>
		/// Session states as stored in State; IsLoggedIn compares against them.
		/// </summary>
		public const int CKS_RO_PUBLIC_SESSION              = 0;
		public const int CKS_RO_USER_FUNCTIONS              = 1;
		public const int CKS_RW_PUBLIC_SESSION              = 2;
		public const int CKS_RW_USER_FUNCTIONS              = 3;
		public const int CKS_RW_SO_FUNCTIONS                = 4;
		
		public const int CKF_RW_SESSION                     = 2;
		public const int CKF_SERIAL_SESSION                 = 4;
		
		private int m_state;
		private int m_flags;
		private int m_deviceError;
		private int m_slotID;
		
		internal SessionInfo(int hSession,INCryptokiMngd cryptoki)
		{
			long rv;
			try {
				rv = cryptoki.C_GetSessionInfo(hSession, this);
			} catch(Exception) {
				throw new CryptokiException(CryptokiException.CKR_GENERAL_ERROR);
			}
			if (rv != 0) {
				throw new CryptokiException(rv);
			}
		}
		
		#region ISessionInfo Members
		
		public int  State
		{
			get { return m_state; }
			set { m_state = value; }
		}
		
		public int Flags
		{
			get { return m_flags; }
			set { m_flags = value; }
		}
		
		public int DeviceError
		{
			get { return m_deviceError; }
			set { m_deviceError = value; }
		}
		
		public int SlotID
		{
			get { return m_slotID; }
			set { m_slotID = value; }
		}
		
		/// <summary>
		/// States 1, 3 and 4 count as logged in; for example state 2, a read-write public session,
		/// gives false.
		/// </summary>
		public bool IsLoggedIn
		{
			get {
				return m_state == CKS_RO_USER_FUNCTIONS
					|| m_state == CKS_RW_USER_FUNCTIONS
					|| m_state == CKS_RW_SO_FUNCTIONS;
			}
		}
		#endregion
	}
}
