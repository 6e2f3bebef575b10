using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// X509Certificate interface.
	/// </summary>
	[GuidAttribute("6761A1A6-2798-427a-882A-35C1D7006F2D")]
	public interface IX509Certificate
	{
		/// <summary>
		/// ID
		/// </summary>
		byte[] ID
		{
			// By Cryptoki convention this matches the ID of the key pair that belongs to this
			// certificate.
			get;
		}

		/// <summary>
		/// Issuer
		/// </summary>
		byte[] Issuer
		{
			// This is the DER-encoded issuer name; Subject is encoded the same way.
			get;
		}

		/// <summary>
		/// Subject
		/// </summary>
		byte[] Subject
		{
			get;
		}
	}

}
