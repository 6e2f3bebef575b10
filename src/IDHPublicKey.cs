/*
 * Declares the Diffie-Hellman public key fields: prime, base and key value.
 */
using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	[Guid("4CA6E25E-D906-4faa-B0AE-2BBB4A9A9931")]
	public interface IDHPublicKey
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
	}
}
