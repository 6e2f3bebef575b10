using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// DSAPrivateKey interface.
	/// </summary>
	[GuidAttribute("64AEB39E-8316-4b2e-A963-F8C888747307")]
	public interface IDSAPrivateKey
	{
		/// <summary>
		/// Base
		/// </summary>
		byte[] Base
		{
			// Prime is p, SubPrime is q and Base is g; KeyValue holds the private value x.
			get;
		}

		/// <summary>
		/// Prime
		/// </summary>
		byte[] Prime
		{
			get;
		}

		/// <summary>
		/// Subprime
		/// </summary>
		byte[] SubPrime
		{
			get;
		}

		/// <summary>
		/// Value
		/// </summary>
		byte[] KeyValue
		{
			get;
		}
	}
}
