// Stand-in for NGUI 3 (Localization, UILocalize): the singleton holds one language's dictionary, read from a TextAsset
// of `KEY = value` lines (`//` comments; the value may hold '='; `\n` in it becomes a new line); Get returns the value
// (on Android a "KEY Mobile" entry first) or the key itself. Setting currentLanguage loads the TextAsset of that
// name from `languages`, else Resources.Load(name); the choice is kept in PlayerPrefs "Language" as NGUI does.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInstance;

	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = UnityEngine.Object.FindObjectOfType(typeof(Localization)) as Localization;
				if (mInstance == null)
				{
					GameObject go = new GameObject("_Localization");
					DontDestroyOnLoad(go);
					mInstance = go.AddComponent<Localization>();
				}
			}
			return mInstance;
		}
	}

	public string startingLanguage = "English";
	public TextAsset[] languages;

	Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	string mLanguage;

	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			if (mLanguage == value) return;
			startingLanguage = value;

			if (!string.IsNullOrEmpty(value))
			{
				if (languages != null)
				{
					foreach (TextAsset asset in languages)
						if (asset != null && asset.name == value) { Load(asset); return; }
				}
				TextAsset txt = Resources.Load(value, typeof(TextAsset)) as TextAsset;
				if (txt != null) { Load(txt); return; }
			}
			mDictionary.Clear();
			PlayerPrefs.DeleteKey("Language");
		}
	}

	void Awake()
	{
		if (mInstance == null)
		{
			mInstance = this;
			DontDestroyOnLoad(gameObject);
			currentLanguage = PlayerPrefs.GetString("Language", startingLanguage);
			if (string.IsNullOrEmpty(mLanguage) && languages != null && languages.Length > 0 && languages[0] != null)
				currentLanguage = languages[0].name;
		}
		else if (mInstance != this) Destroy(gameObject);
	}

	void OnDestroy() { if (mInstance == this) mInstance = null; }

	public void Load(TextAsset asset)
	{
		mLanguage = asset.name;
		PlayerPrefs.SetString("Language", mLanguage);
		mDictionary = ReadDictionary(asset.text);
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(UILocalize)))
			((UILocalize)o).SendMessage("OnLocalize", this, SendMessageOptions.DontRequireReceiver);
	}

	public string Get(string key)
	{
		string val;
		if (key == null) return null;
		if (mDictionary.TryGetValue(key + " Mobile", out val)) return val;
		return mDictionary.TryGetValue(key, out val) ? val : key;
	}

	// NGUI's ByteReader.ReadDictionary.
	static Dictionary<string, string> ReadDictionary(string text)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		if (string.IsNullOrEmpty(text)) return dict;
		char[] separator = { '=' };
		foreach (string raw in text.TrimStart('\uFEFF').Split('\n', '\r'))
		{
			string line = raw.TrimStart(' ', '\t');
			if (line.Length == 0 || line.StartsWith("//")) continue;
			string[] split = line.Split(separator, 2, StringSplitOptions.RemoveEmptyEntries);
			if (split.Length == 2)
			{
				string key = split[0].Trim();
				string val = split[1].Trim().Replace("\\n", "\n");
				dict[key] = val;
			}
		}
		return dict;
	}
}

// A label (or sprite) whose text is the localized value of `key`, set on enable and when the language changes.
public class UILocalize : MonoBehaviour
{
	public string key;
	string mLanguage;
	bool mStarted = false;

	void OnLocalize(Localization loc)
	{
		if (mLanguage != loc.currentLanguage) Localize();
	}

	void OnEnable() { if (mStarted) Localize(); }
	void Start() { mStarted = true; Localize(); }

	public void Localize()
	{
		Localization loc = Localization.instance;
		UILabel lbl = GetComponent<UILabel>();
		UISprite sp = GetComponent<UISprite>();
		if (string.IsNullOrEmpty(key) && lbl != null) key = lbl.text;
		string val = string.IsNullOrEmpty(key) ? "" : loc.Get(key);
		if (lbl != null) lbl.text = val;
		else if (sp != null) sp.spriteName = val;
		mLanguage = loc.currentLanguage;
	}
}
