using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// PublicKey interface.
	/// </summary>
	[GuidAttribute("58D2CD96-DFDD-471f-BC37-EB22CFB2FD7A")]
	public interface IPublicKey
	{
		/// <summary>
		/// Encrypt
		/// </summary>
		Boolean Encrypt
		{
			// These flags are usage permissions; the token refuses any operation whose flag is
			// false.
			get;
		}

		/// <summary>
		/// Subject
		/// </summary>
		byte[] Subject
		{
			get;
		}

		/// <summary>
		/// Verify
		/// </summary>
		Boolean Verify
		{
			get;
		}

		/// <summary>
		/// VerifyRecover
		/// </summary>
		Boolean VerifyRecover
		{
			get;
		}

		/// <summary>
		/// Wrap
		/// </summary>
		Boolean Wrap
		{
			// Wrap allows this key to encrypt other keys.
			get;
		}
	}
}
