/*
 * Loads translation word lists from CSV files in the folder held by LanguagePath, one "key,value"
 * pair per line, and lists the two-letter languages found there. File paths are built by plain
 * concatenation (LanguagePath + code + ".csv"), so a subclass must set LanguagePath, with its
 * trailing separator, before any call. A missing locale file falls back in turn to its two-letter
 * language, then default.csv, then en.csv.
 */
using SelectBusiness.ViewModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SelectBusiness.Concrete
{
    public class LanguageDataProviderBase
    {
        protected string LanguagePath { get; set; }

        /// <summary>
        /// Parses one line into wordList; lines with no comma, or of two characters or fewer, are
        /// ignored, and a repeated key overwrites the earlier value.
        /// </summary>
        protected void ParseLine(ref Dictionary<string, string> wordList, string line)
        {
            // strip trailing commas
            while (line.EndsWith(",") && line.Length > 2) line = line.Substring(0, line.Length - 1);

            // strip leading commas
            while (line.StartsWith(",") && line.Length > 2) line = line.Substring(1, line.Length - 1);

            // Only the first comma splits key from value, so later commas stay in the value.
            if (line.Contains(",") && !line.StartsWith(",") && !line.EndsWith(",") && line.Length > 2)
            {
                string key = line.Substring(0, line.IndexOf(","));
                // Takes everything after the first comma, e.g. Save,"Save, now" gives key Save and
                // value "Save, now" (quotes included at this point).
                string val = line.Substring(line.IndexOf(",") + 1, line.Length - (key.Length + 1));
                // Surrounding double quotes are removed only when the value is longer than two
                // characters, so "Save, now" becomes Save, now.
                if (val.Length > 2 && val.StartsWith("\"") && val.EndsWith("\""))
                {
                    val = val.Substring(1, val.Length - 2);
                }
                wordList[key.Trim()] = val.Trim();
            }
        }

        /// <summary>
        /// Returns an empty dictionary when no candidate file exists or any step throws, so callers
        /// never get a partly filled list.
        /// </summary>
        protected Dictionary<string, string> GetLanguageDataFromLanguagePath(string language)
        {
            var wordList = new Dictionary<string, string>();

            try
            {
                string path = LanguagePath + language + ".csv";
                if (!File.Exists(path))
                {
                    // maybe it was a more specific locale - look for a language file
                    if (language.Length > 2)
                    {
                        language = language.Substring(0, 2);
                        path = LanguagePath + language + ".csv";
                    }
                    if (!File.Exists(path))
                    {
                        path = LanguagePath + "default.csv";
                    }
                    if (!File.Exists(path))
                    {
                        path = LanguagePath + "en.csv";
                    }
                }

                if (File.Exists(path))
                {
                    // Encoding.Default is used unless the file starts with a byte order mark,
                    // which then decides the encoding.
                    StreamReader sr = new StreamReader(path, Encoding.Default, true);
                    string text = sr.ReadToEnd();
                    sr.Close();
                    sr.Dispose();
                    var r = new StringReader(text);
                    while (r.Peek() != -1)
                    {
                        var line = r.ReadLine().Trim();
                        ParseLine(ref wordList, line);
                    }
                    r.Close();
                    r.Dispose();
                }
            }
            catch (Exception ex)
            {
                ex.ToDebugLog();
                wordList = new Dictionary<string, string>();
            }
            return wordList;
        }

        public List<LanguageViewModel> GetAvailableLanguagesFromFiles()
        {
            var languages = new List<LanguageViewModel>();

            foreach (string file in Directory.GetFiles(LanguagePath))
            {
                if (file.EndsWith(".csv") && !file.StartsWith("default"))
                {
                    try
                    {
                        var language = new LanguageViewModel();
                        // The file name without ".csv" is the bare code.
                        language.Code = Path.GetFileNameWithoutExtension(file);
                        // Only two-letter codes are listed, which also drops default.csv; an
                        // unknown code makes CultureInfo throw, and that file is logged and
                        // skipped.
                        if (language.Code.Length == 2)
                        {
                            var culture = new CultureInfo(language.Code);
                            // Title-cases the language's own name, e.g. français becomes Français.
                            language.DisplayName = culture.TextInfo.ToTitleCase(culture.NativeName);
                            languages.Add(language);
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.ToDebugLog();
                    }
                }
            }
            return languages;
        }
    }
}
