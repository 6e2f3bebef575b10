/*
 * Declares what a token object offers: handle, class and class name, size, attributes, and copying
 * with an attribute template.
 */
using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	[Guid("612973DE-BCE4-49da-819E-6A8B6A1664CE")]
	public interface ICryptokiObject
	{
		AttributeDictionary Attributes {
			get;
		}
		int Class {
			get;
		}
		CryptokiObject Copy(CryptokiCollection attList);
		int Handle {
			get;
		}
		int Size {
			get;
		}
		string ClassName {
			get;
		}
	}
}
