using System;

using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// ObjAttribute interface.
	/// </summary>
	[GuidAttribute("D492711C-B896-4ebf-BA14-24095157A4B0")]
	public interface IObjectAttribute
	{
		/// <summary>
		/// RawValue
		/// </summary>
		byte[] RawValue
		{
			// There is no setter; change the value through AttributeValue or through Set, which
			// assigns type and value together.
			get;
		}

		/// <summary>
		/// AttributeType
		/// </summary>
		int AttributeType
		{
			get;
			set;
		}

		/// <summary>
		/// AttributeValue
		/// </summary>
		object AttributeValue
		{
			// The runtime type of this object depends on AttributeType.
			get;
			set;
		}

		/// <summary>
		/// Sets the Attribute instance data.
		/// </summary>
		/// <param name="type">Attribute type</param>
		/// <param name="value">Value of Attribute</param>
		void Set(int type, object value);

		/// <summary>
		/// AttributeName
		/// </summary>
		String AttributeName
		{
			get;
		}
	}
}
