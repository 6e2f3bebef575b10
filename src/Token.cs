/*
 * Represents the token in one slot and provides its mechanism list, cached token info, and new
 * sessions opened on that slot.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	[Guid("214625F1-5550-4875-989D-F36FED265879")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class Token: IToken
	{
		INCryptokiMngd m_cryptoki;
		int m_slotID;
		TokenInfo m_tokenInfo;
		
		internal Token(int slotID, INCryptokiMngd cryptoki)
		{
			m_slotID = slotID;
			m_cryptoki = cryptoki;
		}
		
		#region IToken Members
		
		/// <summary>
		/// Rebuilt on every read: C_GetMechanismList fills the type list, then each type becomes a
		/// MechanismInfo for this slot.
		/// </summary>
		public MechanismList MechanismList
		{
			get {
				MechanismList mechList = new MechanismList();
				List <int> mechanisms = new List<int>();
				int rv = m_cryptoki.C_GetMechanismList(m_slotID, mechanisms);
				if (rv != 0) {
					throw new CryptokiException(rv);
				}
				foreach (int type in mechanisms) {
					mechList.AddMechanism(new MechanismInfo(m_slotID, type, m_cryptoki));
				}
				return mechList;
			}
			
		}
		
		/// <summary>
		/// Created on first read and refreshed in place afterwards.
		/// </summary>
		public TokenInfo Info
		{
			get {
				if (m_tokenInfo == null) {
					m_tokenInfo = new TokenInfo(m_slotID, m_cryptoki);
				} else {
					m_tokenInfo.LoadProperties();
				}
				return m_tokenInfo;
			}
		}
		
		
		public Session OpenSession(int flags)
		{
			return new Session(m_slotID, flags, null, null, m_cryptoki);
		}
		
		/// <summary>
		/// Hidden from COM clients; the single-argument overload passes null for app and notify.
		/// </summary>
		[ComVisible(false)]
		public Session OpenSession(int flags,object app, Delegate notify)
		{
			return new Session(m_slotID, flags, app, notify, m_cryptoki);
		}
		
		#endregion
	}
}
