using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// ECPrivateKey interface.
	/// </summary>
	[GuidAttribute("3E9744BE-0F63-42cd-85FC-C94BD5DA6CCC")]
	public interface IECPrivateKey
	{
		/// <summary>
		/// ECParameters
		/// </summary>
		byte[] ECParameters
		{
			// These are the DER-encoded curve parameters; KeyValue is the private scalar as a
			// big-endian byte string.
			get;
		}

		/// <summary>
		/// KeyValue
		/// </summary>
		byte[] KeyValue
		{
			get;
		}
	}

}
