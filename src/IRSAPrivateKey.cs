using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// RSAPrivateKey interface.
	/// </summary>
	[GuidAttribute("37DA6198-4728-457f-A0C1-51BC5C6FD2F5")]
	public interface IRSAPrivateKey
	{
		/// <summary>
		/// Coefficient
		/// </summary>
		byte[] Coefficient
		{
			get;
		}

		/// <summary>
		/// Exponent1
		/// </summary>
		byte[] Exponent1
		{
			// Exponent1 is d mod (p-1); with p=61, q=53 and d=2753 it is 53, Exponent2 is 49, and
			// Coefficient (q^-1 mod p) is 38.
			get;
		}

		/// <summary>
		/// Exponent2
		/// </summary>
		byte[] Exponent2
		{
			get;
		}

		/// <summary>
		/// Modulus
		/// </summary>
		byte[] Modulus
		{
			get;
		}

		/// <summary>
		/// Prime1
		/// </summary>
		byte[] Prime1
		{
			get;
		}

		/// <summary>
		/// Prime2
		/// </summary>
		byte[] Prime2
		{
			get;
		}

		/// <summary>
		/// PrivateExponent
		/// </summary>
		byte[] PrivateExponent
		{
			get;
		}

		/// <summary>
		/// PublicExponent
		/// </summary>
		byte[] PublicExponent
		{
			get;
		}
	}
}
