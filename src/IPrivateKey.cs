using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// PrivateKey interface.
	/// </summary>
	[GuidAttribute("51402EEF-4A5B-4f58-B699-B96094030999")]
	public interface IPrivateKey
	{
		/// <summary>
		/// AlwaysSensitive
		/// </summary>
		Boolean AlwaysSensitive
		{
			get;
		}

		/// <summary>
		/// Decrypt
		/// </summary>
		Boolean Decrypt
		{
			get;
		}

		/// <summary>
		/// Extractable
		/// </summary>
		Boolean Extractable
		{
			get;
		}

		/// <summary>
		/// NeverExtractable
		/// </summary>
		Boolean NeverExtractable
		{
			// True if Extractable was never true; AlwaysSensitive likewise means Sensitive has
			// always been true.
			get;
		}

		/// <summary>
		/// Sensitive
		/// </summary>
		Boolean Sensitive
		{
			// The secret values of a sensitive key cannot be read out in plain form.
			get;
		}

		/// <summary>
		/// Sign
		/// </summary>
		Boolean Sign
		{
			get;
		}

		/// <summary>
		/// SignRecover
		/// </summary>
		Boolean SignRecover
		{
			get;
		}

		/// <summary>
		/// Subject
		/// </summary>
		byte[] Subject
		{
			// This is the DER-encoded subject name.
			get;
		}

		/// <summary>
		/// Unwrap
		/// </summary>
		Boolean Unwrap
		{
			get;
		}
	}
}
