/*
 * Represents an X9.42 Diffie-Hellman private key, inheriting every member from DSAPrivateKey
 * unchanged.
 */
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	[ComVisible(true)]
	public class  X942DHPrivateKey: DSAPrivateKey
	{
		internal X942DHPrivateKey(int session, int handle, INCryptokiMngd cryptoki):base(session, handle, cryptoki)
		{}
	}
}
