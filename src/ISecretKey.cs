using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// SecretKey interface.
	/// </summary>
	[GuidAttribute("A4832A61-471A-43f6-B39A-CD49984637E9")]
	public interface ISecretKey
	{
		/// <summary>
		/// Encrypt
		/// </summary>
		Boolean Encrypt
		{
			get;
		}

		/// <summary>
		/// KeyValue
		/// </summary>
		byte[] KeyValue
		{
			// Readable only for a key that is extractable and not sensitive.
			get;
		}
	}
}
