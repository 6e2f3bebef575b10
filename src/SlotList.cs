/*
 * Keeps an ordered list of Slot objects copied from the given collection at construction, with
 * lookup by position or by slot ID and enumeration over the list.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;
namespace Jaldelio.NCryptoki
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("77C3891F-BFAA-4b08-A8E9-79CEAB4A2CDA")]
	public class SlotList: IEnumerable<Slot>, IEnumerable, ISlotList
	{
		List<Slot> m_slots = new List<Slot>();
		internal SlotList(ICollection<Slot> slots)
		{
			m_slots.AddRange(slots);
		}
		
		/// <summary>
		/// Linear search by SlotID; returns the first match, or null if none matches.
		/// </summary>
		public Slot GetSlot(int slotID)
		{
			foreach(var slot in m_slots) {
				if (slot.SlotID == slotID) {
					return slot;
				}
			}
			return null;
		}
		#region ISlotList Members
		
		/// <summary>
		/// Indexes by position, not by slot ID; an index outside 0..Count-1 throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public Slot this[int idx]
		{
			get { return m_slots[idx]; }
		}
		
		internal void Add(Slot slot) {
			m_slots.Add(slot);
		}

		public int Count
		{
			get { return m_slots.Count; }
		}
		#endregion
		
		#region IEnumerable<Slot> Members
		
		IEnumerator<Slot> IEnumerable<Slot>.GetEnumerator()
		{
			return m_slots.GetEnumerator();
		}
		#endregion
		#region IEnumerable Members
		public IEnumerator GetEnumerator()
		{
			return m_slots.GetEnumerator();
		}
		#endregion
	}
}
