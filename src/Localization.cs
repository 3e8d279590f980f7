using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Texts by key in the current language, read from Localization.txt (shipped inside the game's
/// assembly): a header line "KEY", language names, then one key a line, columns split by tabs.
/// </summary>
public static class Localization
{
    static Dictionary<string, string> table;

    internal static void Load(string language)
    {
        table = new Dictionary<string, string>();
        using (var reader = new StreamReader(typeof(Localization).Assembly.GetManifestResourceStream("Localization.txt")))
        {
            string[] header = reader.ReadLine().Split('\t');
            // Before any switch the first language is used.
            int column = language == null ? 1 : Array.IndexOf(header, language);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                string[] cells = line.Split('\t');
                table[cells[0]] = cells[column];
            }
        }
    }

    /// <summary>
    /// A key missing from the table comes back as itself.
    /// </summary>
    public static string Get(string key)
    {
        if (table == null)
        {
            Load(null);
        }
        string value;
        return table.TryGetValue(key, out value) ? value : key;
    }
}
