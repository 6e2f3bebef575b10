using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// DomainParameters interface.
	/// </summary>
	[GuidAttribute("D10053A5-68B8-4d7a-A268-293D818B4D61")]
	public interface IDomainParameters
	{
		/// <summary>
		/// Base
		/// </summary>
		byte[] Base
		{
			get;
		}

		/// <summary>
		/// KeyType
		/// </summary>
		int KeyType
		{
			get;
		}

		/// <summary>
		/// Local
		/// </summary>
		Boolean Local
		{
			// True when the parameters were generated on the token.
			get;
		}

		/// <summary>
		/// Prime
		/// </summary>
		byte[] Prime
		{
			get;
		}

		/// <summary>
		/// PrimeBits
		/// </summary>
		int PrimeBits
		{
			// This is the bit length of Prime; a 128-byte prime whose top bit is set gives 1024.
			get;
		}
	}

}
