using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// MechanismInfo interface.
	/// </summary>
	[GuidAttribute("29EF8FB3-B1CB-4d41-B655-E5822E520396")]
	public interface IMechanismInfo
	{
		/// <summary>
		/// Flags
		/// </summary>
		int Flags
		{
			// This is a bit set of what the mechanism supports, such as encrypt, sign or key
			// generation.
			get;
			set;
		}

		/// <summary>
		/// MaxKeySize
		/// </summary>
		int MaxKeySize
		{
			// Key sizes are in bits or in bytes, depending on the mechanism.
			get;
			set;
		}

		/// <summary>
		/// MinKeySize
		/// </summary>
		int MinKeySize
		{
			get;
			set;
		}

		/// <summary>
		/// MechanismType
		/// </summary>
		int MechanismType
		{
			get;
			set;
		}

		/// <summary>
		/// MechanismName
		/// </summary>
		String MechanismName
		{
			get;
		}
	}
}
