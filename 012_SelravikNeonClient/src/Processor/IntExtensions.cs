/*
 * Converts a megabyte count to bytes: 2 gives 2,097,152. Negative input throws.
 */
using System;

namespace Selravik.Neon.Client.Processor;

internal static class IntExtensions
{
	public static UInt64 ToBytes(this int megaByte)
	{
		return Convert.ToUInt64((long)megaByte * 1024 * 1024);
	}
}
