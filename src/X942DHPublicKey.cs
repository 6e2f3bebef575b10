/*
 * Represents an X9.42 Diffie-Hellman public key, inheriting every member from DSAPublicKey
 * unchanged.
 */
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	[ComVisible(true)]
	public class  X942DHPublicKey:DSAPublicKey
	{
		internal X942DHPublicKey(int session, int handle, INCryptokiMngd cryptoki):base(session, handle, cryptoki)
		{}
	}
}
