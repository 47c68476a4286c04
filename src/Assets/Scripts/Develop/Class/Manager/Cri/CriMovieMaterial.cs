/*
 * Calls to these empty methods are dropped at build time unless the calling code defines DEBUG_ROM
 * or RELEASE_ROM, and even then they do nothing.
 */
using System;
using System.Diagnostics;

namespace CYSAREX
{
	public static class Pref
	{
		[Conditional("DEBUG_ROM")]
		[Conditional("RELEASE_ROM")]
		public static void StartTimer()
		{
		}

		[Conditional("DEBUG_ROM")]
		[Conditional("RELEASE_ROM")]
		public static void EndTimer(string caption, string detail = "")
		{
		}

		[Conditional("DEBUG_ROM")]
		[Conditional("RELEASE_ROM")]
		public static void Message(String caption, String detail)
		{
		}
	}
}
