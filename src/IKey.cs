using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// Key interface.
	/// </summary>
	[GuidAttribute("57DC3943-90DD-4d70-8429-DA6FCF59F65E")]
	public interface IKey
	{
		/// <summary>
		/// Derive
		/// </summary>
		Boolean Derive
		{
			// When true, the key may serve as the base of a key derivation.
			get;
		}

		/// <summary>
		/// EndDate
		/// </summary>
		String EndDate
		{
			get;
		}

		/// <summary>
		/// ID
		/// </summary>
		byte[] ID
		{
			get;
		}

		/// <summary>
		/// KeyGenMechanism
		/// </summary>
		int KeyGenMechanismType
		{
			get;
		}

		/// <summary>
		/// KeyGenMechanismTypeName
		/// </summary>
		String KeyGenMechanismTypeName
		{
			get;
		}

		/// <summary>
		/// KeyTypeName
		/// </summary>
		String KeyTypeName
		{
			get;
		}

		/// <summary>
		/// Local
		/// </summary>
		Boolean Local
		{
			// True only when the key was generated on the token rather than imported;
			// KeyGenMechanismType is meaningful only then.
			get;
		}

		/// <summary>
		/// StartDate
		/// </summary>
		String StartDate
		{
			get;
		}

		/// <summary>
		/// Returns the Key Type
		/// </summary>
		int KeyType
		{
			get;
		}
	}
}
