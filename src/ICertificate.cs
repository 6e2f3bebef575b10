/*
 * Declares the fields shared by certificate objects: serial number, certificate type and raw value
 * bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	[Guid("8172FF74-01D7-4116-A557-8D73544E6195")]
	public interface ICertificate
	{
		byte[] SerialNumber {
			get;
		}
		int CertificateType {
			get;
		}
		byte[] CertificateValue {
			get;
		}
	}
}
