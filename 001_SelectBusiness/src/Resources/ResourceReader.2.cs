using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace SelectBusiness.Resources
{
    public static class ResourceReader
    {
        public static List<String[]> GetCurrencyData()
        {
            var data = new List<String[]>();
            // Read this resource as a category stream because its just a simple text file
            string contents = null;
            // A missing resource yields a null stream, which leaves contents null so the method
            // returns an empty list rather than throwing.
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("SelectBusiness.Resources.Currencies.txt"))
            {
                if (stream != null)
                {
                    using (var reader = new StreamReader(stream))
                    {
                        contents = reader.ReadToEnd();
                    }
                }
            }

            // Split the string into lines and then process it
            if (contents != null)
            {
                var reader = new StringReader(contents);
                // Peek returns -1 only at the end of the text, so blank lines are still read and
                // then dropped by the length check below.
                while (reader.Peek() != -1)
                {
                    var line = reader.ReadLine();
                    if (line != null)
                    {
                        // Split the results over two items
                        var split = line.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                        // Lines with more or fewer than two fields are skipped, so each entry
                        // always holds exactly two strings.
                        if (split.Length == 2)
                        {
                            data.Add(split);
                        }
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// Keys are the second field and values the first, so the map runs from the later field of
        /// each line back to the earlier one.
        /// </summary>
        public static Dictionary<string, string> GetLegacyCountryData()
        {
            var data = new Dictionary<string, string>();
            // Read this resource as a category stream because its just a simple text file
            string contents = null;
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("SelectBusiness.Resources.old-country-names.txt"))
            {
                if (stream != null)
                {
                    using (var reader = new StreamReader(stream))
                    {
                        contents = reader.ReadToEnd();
                    }
                }
            }

            // Split the string into lines and then process it
            if (contents != null)
            {
                var reader = new StringReader(contents);
                while (reader.Peek() != -1)
                {
                    var line = reader.ReadLine();
                    if (line != null)
                    {
                        // Split the results over two items
                        var split = line.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                        if (split.Length == 2)
                        {
                            // Indexer assignment lets a repeated key overwrite the earlier line
                            // instead of throwing, so the last line wins.
                            data[split[1]] = split[0];
                        }
                    }
                }
            }
            return data;
        }
    }
}
