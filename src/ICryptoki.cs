/*
 * Declares the library contract: attach by path, initialize, finalize, detach, read info, list
 * slots and wait for slot events.
 */
using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	[Guid("40F27E05-6F57-4345-A841-3A7389E5650F")]
	public interface ICryptoki
	{
		SlotList ActiveSlots {
			get;
		}
		int Attach(string cryptokilib);
		int Detach();
		int Finalize(IntPtr ptr);
		CryptokiInfo Info {
			get;
		}
		int Initialize();
		SlotList Slots {
			get;
		}
		Slot WaitForSlotEvent(int flags);
	}
}
