/*
 * Declares the Diffie-Hellman private key fields: prime, base, key value and value bit length.
 */
using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	[Guid("A9CCECD9-F97D-424e-890D-3631020E93B7")]
	public interface IDHPrivateKey
	{
		byte[] Base {
			get;
		}
		byte[] Prime {
			get;
		}
		byte[] KeyValue {
			get;
		}
		int ValueBits {
			get;
		}
	}
}
