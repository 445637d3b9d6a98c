// Stand-in for JSONObject: the JSON helper LoginManager.cs uses on the load balancer's answer (new JSONObject(text),
// GetString(key, default), GetInt32(key, default)); no first-commit class is it under another name. It parses the
// text for real through Newtonsoft.Json; bad or missing input leaves an empty object, so each getter gives its default.
using System;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject
{
	readonly JObject m_obj;

	public JSONObject(string text)
	{
		try { m_obj = string.IsNullOrWhiteSpace(text) ? new JObject() : (JToken.Parse(text) as JObject ?? new JObject()); }
		catch (JsonException) { m_obj = new JObject(); }
	}

	public string GetString(string key, string defaultValue)
	{
		JToken t;
		if (!m_obj.TryGetValue(key, out t) || t.Type == JTokenType.Null) return defaultValue;
		return t.Type == JTokenType.String ? (string)t : t.ToString(Formatting.None);
	}

	public int GetInt32(string key, int defaultValue)
	{
		JToken t;
		if (!m_obj.TryGetValue(key, out t)) return defaultValue;
		if (t.Type == JTokenType.Integer || t.Type == JTokenType.Float) return (int)t;
		int v;
		if (t.Type == JTokenType.String && int.TryParse((string)t, NumberStyles.Integer, CultureInfo.InvariantCulture, out v)) return v;
		return defaultValue;
	}
}
