using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// Session Info interface.
	/// </summary>
	[GuidAttribute("E784DCF1-C882-4133-A19D-A58DFD30AD79")]
	public interface ISessionInfo
	{
		/// <summary>
		/// DeviceError
		/// </summary>
		int DeviceError
		{
			// This is a device-specific error code whose meaning is defined by the token, not by
			// Cryptoki.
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
		/// Return true if session with a user login.
		/// </summary>
		Boolean IsLoggedIn
		{
			// There is no setter; this reflects the logged-in state rather than being assigned.
			get;
		}

		/// <summary>
		/// SlotID
		/// </summary>
		int SlotID
		{
			get;
			set;
		}

		/// <summary>
		/// State
		/// </summary>
		int State
		{
			get;
			set;
		}
	}
}
