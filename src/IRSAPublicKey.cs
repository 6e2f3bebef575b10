using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// RSAPublicKey interface.
	/// </summary>
	[GuidAttribute("C6FE6DC3-D402-43dd-8A50-3212B6D2F6FF")]
	public interface IRSAPublicKey
	{
		/// <summary>
		/// Modulus
		/// </summary>
		byte[] Modulus
		{
			get;
		}

		/// <summary>
		/// ModulusBit
		/// </summary>
		int ModulusBit
		{
			// This is the bit length of Modulus; a 256-byte modulus with its top bit set gives
			// 2048.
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
