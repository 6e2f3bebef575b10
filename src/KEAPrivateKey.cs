/*
 * Gives KEA private keys their own type, with all behaviour inherited from DSAPrivateKey.
 */
using System;
using System.Runtime.InteropServices;


namespace Jaldelio.NCryptoki
{
	[ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("505B1F81-1089-4227-8F91-6776790D1526")]
	public class KEAPrivateKey : DSAPrivateKey
	{
		internal KEAPrivateKey(int s, int h, INCryptokiMngd imng)
			: base(s, h, imng)
		{
		}
	}
}
