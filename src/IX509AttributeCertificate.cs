using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// X509AttributeCertificate interface.
	/// </summary>
	[GuidAttribute("3321CAA1-F936-479f-AD58-F7084C4A030C")]
	public interface IX509AttributeCertificate
	{
		/// <summary>
		/// ACIssuer
		/// </summary>
		byte[] ACIssuer
		{
			get;
		}

		/// <summary>
		/// AttributeTypes
		/// </summary>
		byte[] AttributeTypes
		{
			// This is a DER-encoded list of attribute type identifiers; Owner and ACIssuer are
			// DER-encoded too.
			get;
		}

		/// <summary>
		/// Owner
		/// </summary>
		byte[] Owner
		{
			get;
		}
	}
}
