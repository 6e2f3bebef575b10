using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// ECPublicKey interface.
	/// </summary>
	[GuidAttribute("B88834D9-C9E5-440e-B9EA-DF59825F0D83")]
	public interface IECPublicKey
	{
		/// <summary>
		/// ECParameters
		/// </summary>
		byte[] ECParameters
		{
			get;
		}

		/// <summary>
		/// ECPoint
		/// </summary>
		byte[] ECPoint
		{
			// This is the DER-encoded public point on the curve given by ECParameters.
			get;
		}
	}

}
