using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// DSAPublicKey interface.
	/// </summary>
	[GuidAttribute("284E27EE-F4DD-4a9E-93FE-AC0807048953")]
	public interface IDSAPublicKey
	{
		/// <summary>
		/// Base
		/// </summary>
		byte[] Base
		{
			// These are the same p, q and g as in the private key; KeyValue is the public y, equal
			// to g^x mod p.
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
		/// Subprime
		/// </summary>
		byte[] SubPrime
		{
			get;
		}

		/// <summary>
		/// Value
		/// </summary>
		byte[] KeyValue
		{
			get;
		}
	}
}
