using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// Data interface.
	/// </summary>
	[GuidAttribute("3CA2B0CB-FB4E-482f-849D-9775478ADDBD")]
	public interface IData
	{
		/// <summary>
		/// DataValue
		/// </summary>
		byte[] DataValue
		{
			// These are the data object's bytes as stored; no structure is imposed on them.
			get;
		}
	}
}
