using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// HardwareFeature interface.
	/// </summary>
	[GuidAttribute("C5281094-510B-4d38-8BFC-7E0E866830EE")]
	public interface IHardwareFeature
	{
		/// <summary>
		/// FeatureType
		/// </summary>
		int FeatureType
		{
			get;
		}

		/// <summary>
		/// FeatureValue
		/// </summary>
		byte[] FeatureValue
		{
			// The layout of these bytes depends on FeatureType, so read that first.
			get;
		}
	}
}
