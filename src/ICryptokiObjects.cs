/*
 * Declares object management: create from an attribute template, destroy, and find up to maxCount
 * objects matching a template.
 */
using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	[Guid("EB1C011A-EDDB-448d-9A0A-F863EF32B0AD")]
	public interface ICryptokiObjects
	{
		CryptokiObject Create(CryptokiCollection attList);
		int Destroy(CryptokiObject obj);
		CryptokiCollection Find(CryptokiCollection attList, int maxCount);
	}
}
