// Stand-in for Unity 4's engine (UnityEngine): WWW (a real HTTP GET on a background task; `yield return www` waits
// for it), AssetBundle (a placeholder holding nothing). texture is a placeholder Texture2D.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		readonly string m_url;
		volatile bool m_isDone;
		byte[] m_bytes = new byte[0];
		string m_error;
		AssetBundle m_assetBundle;
		Texture2D m_texture;

		public WWW(string url)
		{
			m_url = url;
			Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage r = await s_http.GetAsync(url).ConfigureAwait(false))
					{
						m_bytes = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						if ((int)r.StatusCode >= 400) m_error = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
				catch (Exception e) { m_error = e is TaskCanceledException ? "Timed out" : (e.InnerException ?? e).Message; }
				finally { m_isDone = true; }
			});
		}

		// The cache is not kept: it downloads each time.
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public bool isDone { get { return m_isDone; } }
		public string error { get { return m_isDone ? m_error : null; } }
		public string text
		{
			get
			{
				if (!m_isDone) { Debug.LogError("WWW is not ready downloading yet"); return ""; }
				int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
			}
		}
		public Texture2D texture { get { return m_texture ?? (m_texture = new Texture2D(8, 8) { name = m_url }); } }
		public AssetBundle assetBundle
		{
			get
			{
				if (!m_isDone || m_error != null) return null;
				return m_assetBundle ?? (m_assetBundle = new AssetBundle { name = m_url });
			}
		}
		public void Dispose() { }
	}

	public sealed class AssetBundle : Object
	{
		public Object Load(string name) { return null; }
		public void Unload(bool unloadAllLoadedObjects) { m_destroyed = true; }
	}
}
