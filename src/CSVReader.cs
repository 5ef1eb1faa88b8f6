/*
 * Loads a CSV text asset from Resources and returns one dictionary per non-empty line after the
 * header, keyed by header names with string values. Only the columns that both the row and the
 * header have are kept.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class CSVReader
{
    /// <summary>
    /// Splits only on commas followed by an even number of quotes, so commas inside quoted fields
    /// stay.
    /// </summary>
    static string SPLIT_RE = @",(?=(?:[^""]*""[^""]*"")*(?![^""]*""))";

    public static List<Dictionary<string, object>> Read(string file)
    {
        List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
        TextAsset data = Resources.Load(file) as TextAsset;

        string[] lines = data.text.Replace("\r", "").Split('\n');
        string[] header = Regex.Split(lines[0], SPLIT_RE);
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i] == "")
                continue;

            string[] values = Regex.Split(lines[i], SPLIT_RE);
            Dictionary<string, object> entry = new Dictionary<string, object>();
            for (int j = 0; j < header.Length && j < values.Length; j++)
            {
                // Strips the outer quotes and turns doubled quotes into single ones.
                entry[header[j]] = values[j].Trim('"').Replace("\"\"", "\"");
            }
            list.Add(entry);
        }
        return list;
    }
}
