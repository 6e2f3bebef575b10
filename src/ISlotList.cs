using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// SlotList interface.
	/// </summary>
	[GuidAttribute("214B1436-900E-43f4-A418-771C38E102B0")]
	public interface ISlotList 
	{
		/// <summary>
		/// Supports only in C#. It will return a slot instance from the slotlist cache.
		/// </summary>
		/// <param name="slotID">Specify the ID of the slot to be returned.</param>
		/// <returns>Slot instance</returns>
		Slot GetSlot(int slotID);
		
		/// <summary>
		/// Supports only in C#. Gets a slot instance from the slotlist cache.
		/// </summary>
		/// <param name="idx">Index of the slot in the slotlist array</param>
		/// <returns>Slot instance</returns>
		Slot this[int idx]
		{
			// The index is a position in the list, not a slot ID; use GetSlot to look a slot up by
			// its ID.
			get;
		}
	}
}
