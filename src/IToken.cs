using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	/// <summary>
	/// Token interface.
	/// </summary>
	[GuidAttribute("2D4D771B-328C-4243-A4E6-DD81A86FF6F9")]
	public interface IToken
	{
		/// <summary>
		/// Info
		/// </summary>
		TokenInfo Info
		{
			get;
		}

		/// <summary>
		/// MechanismList
		/// </summary>
		MechanismList MechanismList
		{
			// OpenSession flags follow Cryptoki: the serial-session bit must be set, and creating
			// or changing token objects needs the read/write bit.
			get;
		}
		
		/// <summary>
		/// Opens a session over a specified token.
		/// </summary>
		/// <param name="flags">Contains control flags for the session.</param>
		/// <returns></returns>
		Session OpenSession(int flags);
	}
}
