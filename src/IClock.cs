/*
 * Declares a clock object that exposes its current value as raw bytes.
 */
using System;
using System.Runtime.InteropServices;

namespace Jaldelio.NCryptoki
{
	[Guid("682A1EC0-4CE6-4029-AE18-3CD8C93C147C")]
	public interface IClock
	{
		byte[] ClockValue {
			get;
		}
	}
}
