/*
 * Represents one slot by its ID and hands out cached SlotInfo and Token objects that share the
 * same managed interface.
 */
using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("85A08ACA-6EAE-48f1-9DC4-35089ABCDECD")]
	public class Slot: ISlot
	{
		INCryptokiMngd m_cryptoki ;
		
		int m_slotID;
		SlotInfo m_slotInfo;
		Token m_token;
		
		public Slot(int slotID, INCryptokiMngd cryptokimngd)
		{
			m_slotID = slotID;
			m_cryptoki = cryptokimngd;
		}
		
		#region ISlot Members
		public int SlotID
		{
			get { return m_slotID; }
		}
		
		/// <summary>
		/// The first read builds SlotInfo and later reads refresh that same object, so references
		/// taken earlier also see the new values.
		/// </summary>
		public SlotInfo Info
		{
			get {
				if (m_slotInfo == null) {
					m_slotInfo = new SlotInfo(m_slotID, m_cryptoki);
				} else {
					m_slotInfo.LoadProperties();
				}
				return m_slotInfo;
			}
		}
		
		/// <summary>
		/// Checks token presence on every read, which queries slot info again; the Token is created
		/// once and then reused.
		/// </summary>
		public Token Token
		{
			get {
				if (!this.IsTokenPresent) {
					throw new CryptokiException(CryptokiException.CKR_TOKEN_NOT_PRESENT);
				}
				
				if (m_token == null) {
					m_token = new Token(m_slotID, m_cryptoki);
				}
				return m_token;
			}
		}
		
		public bool IsTokenPresent
		{
			get { return this.Info.IsTokenPresent; }
		}
		
		/// <summary>
		/// Session objects opened on this slot are not informed, so their IsOpen stays true.
		/// </summary>
		public int CloseAllSessions()
		{
			return m_cryptoki.C_CloseAllSessions(m_slotID);
		}
		
		#endregion
	}
}
