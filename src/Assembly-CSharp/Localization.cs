/*
 * Looks up display text by key for the current language. It falls back to the English table, then
 * to the key itself. Each language's table is read from a Resources text asset on first use and
 * cached for good.
 */
using System.Collections.Generic;
using UnityEngine;

public class Localization
{
	private static Localization s_Instance = null;
	public static Localization instance
	{
		get
		{
			if (s_Instance == null)
				s_Instance = new Localization();
			return s_Instance;
		}
	}

	// one table a language, read once from Resources/Localization/<Language>.txt ("key<TAB>text" a line)
	private Dictionary<Language, Dictionary<string, string>> tables = new Dictionary<Language, Dictionary<string, string>>();

	public string Get(string key)
	{
		if (string.IsNullOrEmpty(key))
			return key;

		// When there is no AManager, the current language is English.
		Language language = (AManager.instance != null) ? AManager.instance.currentLanguage : Language.English;
		string text;
		// A key found in neither table is returned as it is. A null or empty key is returned
		// without any lookup.
		if (GetTable(language).TryGetValue(key, out text) || GetTable(Language.English).TryGetValue(key, out text))
			return text;
		return key;
	}

	private Dictionary<string, string> GetTable(Language language)
	{
		Dictionary<string, string> table;
		if (tables.TryGetValue(language, out table))
			return table;

		table = new Dictionary<string, string>();
		TextAsset asset = Resources.Load("Localization/" + language.ToString(), typeof(TextAsset)) as TextAsset;
		if (asset != null)
		{
			foreach (string line in asset.text.Split('\n'))
			{
				int tab = line.IndexOf('\t');
				// tab > 0 skips lines with no tab or an empty key. A later duplicate key
				// overwrites the earlier one. The trailing "\r" of CRLF files is cut, and a
				// literal backslash-n becomes a newline.
				if (tab > 0)
					table[line.Substring(0, tab)] = line.Substring(tab + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}
		// A missing asset caches an empty table, so it is not loaded again.
		tables[language] = table;
		return table;
	}
}
