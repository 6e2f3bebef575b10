using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// Slot interface.
	/// </summary>
	[GuidAttribute("D5DE893F-30B5-46b8-9036-DEC2747D90AB")]
	public interface ISlot
	{
		/// <summary>
		/// Closes all the sessions opened in this slot.
		/// </summary>
		/// <returns></returns>
		int CloseAllSessions();

		/// <summary>
		/// Info
		/// </summary>
		SlotInfo Info
		{
			get;
		}

		/// <summary>
		/// Is token Available.
		/// </summary>
		Boolean IsTokenPresent
		{
			get;
		}

		/// <summary>
		/// SlotID
		/// </summary>
		int SlotID
		{
			get;
		}

		/// <summary>
		/// Contains Token object.
		/// </summary>
		Token Token
		{
			// Check IsTokenPresent first; a slot can exist with no token in it, as with an empty
			// reader.
			get;
		}
	}
}
