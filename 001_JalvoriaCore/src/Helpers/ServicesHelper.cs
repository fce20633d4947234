/*
 * Keeps a regex matching four dot-joined groups of one to three digits.
 */
using System.Text.RegularExpressions;

namespace Jalvoria.Core.Helpers
{
	public static class ServicesHelper
	{
		private static Regex IpRegex = new Regex (@"\b\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}\b");
	}
}
