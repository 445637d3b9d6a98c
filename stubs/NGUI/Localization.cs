// Stand-in for NGUI (Localization): holds one language's texts, read from a TextAsset of `KEY = value` lines (lines
// starting with `//` are comments). Its Awake loads its first language; Get returns the value of a key, or the key itself
// where there is none.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization s_instance;

	// The scene's Localization.
	public static Localization instance
	{
		get
		{
			if (s_instance == null) s_instance = FindObjectOfType(typeof(Localization)) as Localization;
			return s_instance;
		}
	}

	public TextAsset[] languages;

	Dictionary<string, string> m_dicText = new Dictionary<string, string>();

	void Awake()
	{
		if (languages != null && languages.Length > 0) Load(languages[0]);
	}

	// Setting it loads the language of that name from `languages`.
	public string currentLanguage
	{
		set
		{
			foreach (TextAsset asset in languages)
				if (asset != null && asset.name == value) Load(asset);
		}
	}

	public void Load(TextAsset asset)
	{
		m_dicText.Clear();
		foreach (string line in asset.text.Split('\n'))
		{
			int eq = line.IndexOf('=');
			if (eq > 0 && !line.StartsWith("//")) m_dicText[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
		}
	}

	public string Get(string key)
	{
		string value;
		return key != null && m_dicText.TryGetValue(key, out value) ? value : key;
	}
}
