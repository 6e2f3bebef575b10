/*
 * Gives KEA public keys their own type, with all behaviour inherited from DSAPublicKey.
 */
using System;
using System.Runtime.InteropServices;


namespace Jaldelio.NCryptoki
{
	[ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("8B588B67-2547-4789-8C84-D71FE1235200")]
	public class KEAPublicKey : DSAPublicKey
	{
		internal KEAPublicKey(int s, int h, INCryptokiMngd imng)
			: base(s, h, imng)
		{
		}
	}
}
