/*
 * Wraps a Cryptoki hardware-feature object. The constructor marks the object class as
 * CKO_HW_FEATURE, the constants name the feature types, and the two properties read the feature
 * type and raw value through the inherited attribute lookup.
 */
using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	[ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual)]
	[Guid("07CCE8FF-9118-4ed1-B42D-B901FE109807")]
	public class HardwareFeature : CryptokiObject, IHardwareFeature
	{
		public const uint CKH_MONOTONIC_COUNTER = 0x1;
		public const uint CKH_CLOCK = 0x2;
		public const uint CKH_USER_INTERFACE = 0x3;

		internal HardwareFeature(Int32 session, Int32 handle, INCryptokiMngd manager)
			: base(session, handle, manager)
		{
			m_class = CryptokiObject.CKO_HW_FEATURE;
		}

		public  int  FeatureType
		{
			// The unboxing cast needs the stored attribute to be an int, so it is compared as int
			// against the uint CKH_ constants.
			get { return  (int)this.Attributes[ObjectAttribute.CKA_HW_FEATURE_TYPE].AttributeValue; }
		}

		public  byte [] FeatureValue
		{
			get { return  (byte [])this.Attributes[ObjectAttribute.CKA_VALUE].AttributeValue; }
		}

	}
}
