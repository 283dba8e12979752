/*
 * Reads two pipe-delimited text resources embedded in the assembly and parses their lines into
 * pairs. Both methods return an empty collection if the resource is missing, and skip any line
 * that does not split into exactly two non-empty parts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace SelectBusiness.Resources
{
	public static class ResourceReader
	{
		public static List<string[]> GetCurrencyData()
		{
			List<string[]> ret = new List<string[]>();

			string currencies = null;
			using (Stream resFilestream = Assembly.GetExecutingAssembly().GetManifestResourceStream("SelectBusiness.Resources.Currencies.txt"))
			{
				if (resFilestream != null)
				{
					using (StreamReader st = new StreamReader(resFilestream))
					{
						currencies = st.ReadToEnd();
					}
				}
			}

			if (currencies != null)
			{
				StringReader sr = new StringReader(currencies);
				while (sr.Peek() != -1)
				{
					string line = sr.ReadLine();
					if (line != null)
					{
						// RemoveEmptyEntries drops blank fields, so "a||b" still yields two parts,
						// while "a|b|c" or a blank line is skipped.
						var split = line.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
						if (split.Length == 2)
						{
							// Pairs keep file order, and duplicate lines are all kept.
							ret.Add(split);
						}
					}
				}
			}

			return ret;
		}

		public static Dictionary<string, string> GetLegacyCountryData()
		{
			Dictionary<string, string> legacyCountryCodes = new Dictionary<string, string>();

			string countryNames = null;
			using (Stream resFilestream = Assembly.GetExecutingAssembly().GetManifestResourceStream("SelectBusiness.Resources.old-country-names.txt"))
			{
				if (resFilestream != null)
				{
					using (StreamReader st = new StreamReader(resFilestream))
					{
						countryNames = st.ReadToEnd();
					}
				}
			}

			if (countryNames != null)
			{
				StringReader sr = new StringReader(countryNames);
				while (sr.Peek() != -1)
				{
					string line = sr.ReadLine();
					if (line != null)
					{
						var split = line.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
						if (split.Length == 2)
						{
							// The second field becomes the key and the first the value; a repeated
							// key keeps the last line's value rather than throwing.
							legacyCountryCodes[split[1]] = split[0];
						}
					}
				}
			}

			return legacyCountryCodes;
		}
	}
}
