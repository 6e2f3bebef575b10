using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// TokenInfo Interface.
	/// </summary>
	[GuidAttribute("A4C486E3-E221-4416-B152-8943BDDBFC3C")]
	public interface ITokenInfo
	{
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
		/// FreePrivateMemory
		/// </summary>
		int FreePrivateMemory
		{
			// Each free memory figure is at most the matching total memory figure.
			get;
			set;
		}

		/// <summary>
		/// FreePublicMemory
		/// </summary>
		int FreePublicMemory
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
		/// Label
		/// </summary>
		String Label
		{
			get;
			set;
		}

		/// <summary>
		/// ManufacturerID
		/// </summary>
		String ManufacturerID
		{
			get;
			set;
		}

		/// <summary>
		/// MaxPINLen
		/// </summary>
		int MaxPINLen
		{
			// PINs passed to Login, InitPIN or SetPIN must have a length between MinPINLen and
			// MaxPINLen.
			get;
			set;
		}

		/// <summary>
		/// MaxRWSessionCount
		/// </summary>
		int MaxRWSessionCount
		{
			get;
			set;
		}

		/// <summary>
		/// MaxSessionCount
		/// </summary>
		int MaxSessionCount
		{
			get;
			set;
		}

		/// <summary>
		/// MinPINLen
		/// </summary>
		int MinPINLen
		{
			get;
			set;
		}

		/// <summary>
		/// Model
		/// </summary>
		String Model
		{
			get;
			set;
		}

		/// <summary>
		/// RWSessionCount
		/// </summary>
		int RWSessionCount
		{
			// This counts only read/write sessions, so it is at most SessionCount; likewise
			// MaxRWSessionCount is at most MaxSessionCount.
			get;
			set;
		}

		/// <summary>
		/// SerialNumber
		/// </summary>
		String SerialNumber
		{
			get;
			set;
		}

		/// <summary>
		/// SessionCount
		/// </summary>
		int SessionCount
		{
			get;
			set;
		}

		/// <summary>
		/// TotalPrivateMemory
		/// </summary>
		int TotalPrivateMemory
		{
			get;
			set;
		}

		/// <summary>
		/// TotalPublicMemory
		/// </summary>
		int TotalPublicMemory
		{
			get;
			set;
		}

		/// <summary>
		/// UTCTime returns time in GMT.
		/// </summary>
		String UTCTime
		{
			get;
			set;
		}
	}
}
