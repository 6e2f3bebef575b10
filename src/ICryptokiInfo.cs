/*
 * Declares library information (flags, description, manufacturer and version strings), with
 * setters so it can be filled one field at a time.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	[Guid("1070B984-3B13-4351-A69F-12A7268F707A")]
	public interface ICryptokiInfo
	{
		int Flags {
			get;
			set;
		}
		string LibDescription {
			get;
			set;
		}
		string LibVersion {
			get;
			set;
		}
		string ManufacturerID {
			get;
			set;
		}
		string Version {
			get;
			set;
		}
	}
}
