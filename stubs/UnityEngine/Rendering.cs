// Stand-in for Unity 4's engine (UnityEngine): Renderer (MeshRenderer, SkinnedMeshRenderer), Material, Texture,
// Texture2D, RenderSettings. They hold their values; nothing is drawn. A texture a material is asked for and does not
// have is a blank placeholder named after the property (missing art).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			foreach (var kv in source.m_Colors) m_Colors[kv.Key] = kv.Value;
			foreach (var kv in source.m_Textures) m_Textures[kv.Key] = kv.Value;
			foreach (var kv in source.m_Offsets) m_Offsets[kv.Key] = kv.Value;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; return m_Colors.TryGetValue(propertyName, out c) ? c : Color.white; }

		public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName)
		{
			Texture t;
			if (!m_Textures.TryGetValue(propertyName, out t))
			{
				t = new Texture2D(1, 1);
				t.name = propertyName;
				m_Textures[propertyName] = t;
			}
			return t;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { m_Offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return m_Offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
	}

	public class Renderer : Component
	{
		Material m_Shared;
		Material m_Instance;

		public bool enabled { get; set; } = true;

		// Unity: the renderer's own copy of its shared material, made on first use (not on a prefab asset, so that
		// Instantiate's copy of the properties leaves each clone its own copy). A renderer no prefab gave a material
		// gets a blank one (missing art).
		public Material material
		{
			get
			{
				if (m_Instance == null && !(gameObject != null && gameObject.m_isAsset))
				{
					if (m_Shared == null) m_Shared = new Material { name = "Default-Diffuse" };
					m_Instance = new Material(m_Shared);
					m_Instance.name = m_Shared.name + " (Instance)";
				}
				return m_Instance ?? m_Shared;
			}
			set
			{
				if (ReferenceEquals(value, m_Shared) && m_Instance == null) return;
				m_Shared = value; m_Instance = value;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public static class RenderSettings
	{
		public static Material skybox { get; set; }
	}
}
