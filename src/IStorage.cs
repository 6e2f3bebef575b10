using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// Storage interface.
	/// </summary>
	[GuidAttribute("0D33A576-F484-4ec1-96CA-84197C1F9650")]
	public interface IStorage
	{
		/// <summary>
		/// Label
		/// </summary>
		String Label
		{
			get;
		}

		/// <summary>
		/// Modifiable
		/// </summary>
		Boolean Modifiable
		{
			get;
		}

		/// <summary>
		/// Private
		/// </summary>
		Boolean Private
		{
			// Private objects are accessible only after Login.
			get;
		}

		/// <summary>
		/// Token
		/// </summary>
		Boolean Token
		{
			// True means a persistent token object; false means a session object that is destroyed
			// when its session closes.
			get;
		}
	}
}
