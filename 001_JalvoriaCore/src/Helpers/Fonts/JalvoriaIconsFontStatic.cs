/*
 * Looks up an icon string by reading the public field with the given name on JalvoriaIconsFont
 * through reflection.
 */
using System;
using System.Collections.Generic;

namespace Jalvoria.Core.Helpers.Fonts
{
	/// <summary>
	/// JalvoriaIcons codes
	/// https://fontello.com/#66f85138468e4bf88808cff9bcffa397
	/// </summary>
	public static class JalvoriaIconsFontStatic
	{
		public static string GetIcon(string iconName)
		{
			JalvoriaIconsFont jalvoriaIconsFont = new JalvoriaIconsFont();
			string val = string.Empty;

			// For example, "pow-icon-heart-rate" becomes "heart_rate" and then "HeartRate".
			if (iconName.Contains("pow-icon"))
			{
				iconName = iconName.Replace("pow-icon-", "");
				iconName = iconName.Replace("-", "_");
				string[] names = iconName.Split('_');
				iconName = string.Empty;
				foreach (string n in names)
				{
					iconName += n[0].ToString().ToUpper() + n.Remove(0, 1);
				}
			}

			try
			{
				// An unknown name makes GetField return null; the exception is swallowed and an
				// empty string is returned.
				val = jalvoriaIconsFont.GetType().GetField(iconName).GetValue(jalvoriaIconsFont) as string;
			}
			catch (Exception)
			{

			}

			return val;
		}
	}
}
