using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// A smart list of object attributes.
	/// </summary>
	[Guid("6D31AD92-1C81-4606-A3FB-C71D60272A82")]
	public interface IAttributeDictionary
	{
		/// <summary>
		/// Lookup is by attribute type code, not by position in the list.
		/// </summary>
		ObjectAttribute this[int type] {
			get;
		}
	}
}
