// Stand-in for NGUI's Localization: the table is the TextAsset "Localization" (the game's
// Resources/Localization.csv: a header "KEY,<language codes...>", then one key a line, CSV with
// "quoted, fields" and "" escapes), read once. Get gives the text of the current language ("\n" in a
// text is a new line), where that is empty the text of the first language column that has one, or
// the key itself when the table has no text for it, as NGUI does.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	private static string[] languages;
	private static Dictionary<string, string[]> table;
	private static string mLanguage;

	/// <summary>The language code in use; the table's first language until one is set.</summary>
	public static string language
	{
		get
		{
			if (mLanguage == null && Load())
			{
				mLanguage = languages.Length > 0 ? languages[0] : string.Empty;
			}
			return mLanguage ?? string.Empty;
		}
		set { mLanguage = value; }
	}

	public static string Get(string key)
	{
		if (key == null || !Load())
		{
			return key;
		}
		int column = Array.IndexOf(languages, language);
		if (column >= 0 && table.TryGetValue(key, out string[] texts))
		{
			string text = column < texts.Length && texts[column].Length > 0 ? texts[column] : Array.Find(texts, t => t.Length > 0);
			return text == null ? key : text.Replace("\\n", "\n");
		}
		return key;
	}

	private static bool Load()
	{
		if (table != null)
		{
			return true;
		}
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset == null)
		{
			return false;
		}
		List<List<string>> rows = ReadCsv(asset.text.TrimStart('\uFEFF'));
		if (rows.Count == 0)
		{
			return false;
		}
		languages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
		table = new Dictionary<string, string[]>();
		for (int i = 1; i < rows.Count; i++)
		{
			if (rows[i].Count > 1 || rows[i][0].Length > 0)
			{
				table[rows[i][0]] = rows[i].GetRange(1, rows[i].Count - 1).ToArray();
			}
		}
		return true;
	}

	private static List<List<string>> ReadCsv(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
				{
					field.Append('"');
					i++;
				}
				else if (c == '"')
				{
					quoted = false;
				}
				else
				{
					field.Append(c);
				}
			}
			else if (c == '"' && field.Length == 0)
			{
				quoted = true;
			}
			else if (c == ',')
			{
				row.Add(field.ToString());
				field.Clear();
			}
			else if (c == '\n' || c == '\r')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
				{
					i++;
				}
				row.Add(field.ToString());
				field.Clear();
				rows.Add(row);
				row = new List<string>();
			}
			else
			{
				field.Append(c);
			}
		}
		if (field.Length > 0 || row.Count > 0)
		{
			row.Add(field.ToString());
			rows.Add(row);
		}
		return rows;
	}
}
