using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// Mechanism interface.
	/// </summary>
	[GuidAttribute("10873015-EDB5-48f8-B2B2-7DEB0FBA84AC")]
	public interface IMechanism
	{
		/// <summary>
		/// Parameter
		/// </summary>
		byte[] Parameter
		{
			// The layout of these bytes depends on MechanismType; some mechanisms take no
			// parameter at all.
			get;
			set;
		}

		/// <summary>
		/// MechanismType
		/// </summary>
		int MechanismType
		{
			// Set assigns type and parameter together; prefer it to the separate setters so the
			// two stay matched.
			get;
			set;
		}

		/// <summary>
		/// Sets the mechanism instance data.
		/// </summary>
		/// <param name="type">Mechanism type</param>
		/// <param name="param">Mechanism parameter</param>
		void Set(int type, [In, MarshalAs(UnmanagedType.LPArray, ArraySubType = System.Runtime.InteropServices.UnmanagedType.U1
		)] byte[] param);

		/// <summary>
		/// MechanismName
		/// </summary>
		String MechanismName
		{
			get;
		}
	}
}
