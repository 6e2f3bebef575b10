using System;

using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// IMechanismList interface.
	/// </summary>
	[GuidAttribute("CCA4CCFC-E5C9-401a-9D91-64652144B173")]
	public interface IMechanismList
	{
		/// <summary>
		/// Checks if a mechanism with specified ID/type exists in the mechanism list.
		/// </summary>
		/// <param name="type">Specifies the mechanism TypeID</param>
		/// <returns>true if mechanism type exists, otherwise false</returns>
		Boolean Contains(int type);
		
		/// <summary>
		/// Gets the count of MechanismInfos in the MechanismList.
		/// </summary>
		int Count
		{
			// FindMechanism returns null when the type is absent, so check Contains first or test
			// the result for null. From COM, use Contains and Count, since FindMechanism is for C#
			// only.
			get;
		}

		/// <summary>
		/// Supports only in C#. Searches and returns the mechanism specified by the MechanismType. 
		/// If not found it returns null
		/// </summary>
		/// <param name="type">Mechanism Type to be searched in the MechanismList</param>
		/// <returns>Returns the MechanismInfo object if specified mechanism exists, otherwise null</returns>
		MechanismInfo FindMechanism(int type);
	}
}
