// Stand-in for Unity 4's engine (UnityEngine): prefab files and Instantiate. A prefab file (<ResourcesRoot>/<path>.prefab.json)
// becomes a GameObject hierarchy kept out of the scene (no callbacks, not found by Find). A file holds one object:
//   { "name": "TitlePanel", "tag": "Player", "layer": "UI" (or its number), "active": false,
//     "position": [x, y, z], "rotation": [x, y, z] (Euler degrees), "scale": [x, y, z],
//     "components": [ { "type": "TweenAlpha", "from": 0, "to": 1, "enabled": false }, ... ],
//     "children": [ { ...an object... }, { "prefab": "UI/Prefabs/SomeItem", "name": "Item1" } ] }
// A component's other keys set its serialized fields (public or [SerializeField]) or public settable properties (see
// ToValue for the value forms). A node with "prefab" is a copy of that prefab that its own keys change; a second entry of
// one component type is a second component. Instantiate clones a hierarchy into the scene: new component instances (field initializers run), serialized
// fields (public or [SerializeField]) copied, built-in components' public settable properties copied, references into
// the cloned hierarchy pointing at the clone; then Awake/OnEnable run for active objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	internal static class Prefabs
	{
		const BindingFlags kInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		#region Instantiate
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
			if (srcRoot == null)
			{
				Object copy = original.EngineShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject clone = Clone(srcRoot, false);
			clone.name = srcRoot.name + "(Clone)";
			if (srcRoot.m_transform.m_parent != null) { clone.m_transform.position = srcRoot.m_transform.position; clone.m_transform.rotation = srcRoot.m_transform.rotation; }
			if (position.HasValue) clone.m_transform.position = position.Value;
			if (rotation.HasValue) clone.m_transform.rotation = rotation.Value;
			if (clone.activeInHierarchy) Engine.OnHierarchyActiveChanged(clone, true);
			if (original is Component c) return s_lastMap.TryGetValue(c, out Object mapped) ? mapped : null;
			return clone;
		}

		static Dictionary<Object, Object> s_lastMap = new Dictionary<Object, Object>();

		// A copy of the hierarchy (no callbacks); asAsset: kept out of the scene.
		internal static GameObject Clone(GameObject src, bool asAsset)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<(Component src, Component dst)> pairs = new List<(Component, Component)>();
			GameObject root = CloneTree(src, null, asAsset, map, pairs);
			Func<Object, Object> remap = o => (object)o != null && map.TryGetValue(o, out Object m) ? m : o;
			foreach ((Component s, Component d) in pairs) CopyComponent(s, d, remap);
			s_lastMap = map;
			return root;
		}

		static GameObject CloneTree(GameObject src, Transform parent, bool asAsset, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			GameObject go = new GameObject(src.name, asAsset);
			go.m_activeSelf = src.m_activeSelf;
			go.tag = src.tag;
			go.layer = src.layer;
			Transform t = go.m_transform, st = src.m_transform;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			if (parent != null) { t.m_parent = parent; parent.m_children.Add(t); }
			map[src] = go; map[st] = t;
			foreach (Component sc in src.m_components)
			{
				if (sc is Transform || sc.m_destroyed) continue;
				Component dc = (Component)Activator.CreateInstance(sc.GetType(), true);
				go.AttachComponent(dc);
				map[sc] = dc;
				pairs.Add((sc, dc));
			}
			foreach (Transform child in st.m_children)
				if (!child.m_gameObject.m_destroyed) CloneTree(child.m_gameObject, t, asAsset, map, pairs);
			return go;
		}

		static void CopyComponent(Component src, Component dst, Func<Object, Object> remap)
		{
			if (src is Behaviour sb) ((Behaviour)dst).enabledRaw = sb.enabledRaw;
			bool builtIn = !(src is MonoBehaviour) && src.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = src.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(kInstance))
					if (IsSerialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, remap));
			}
			if (!builtIn) return;
			for (Type t = src.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != null; t = t.BaseType)
				foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (!p.CanRead || !p.CanWrite || p.GetIndexParameters().Length > 0 || p.SetMethod == null || !p.SetMethod.IsPublic) continue;
					try { p.SetValue(dst, CopyValue(p.GetValue(src), p.PropertyType, remap)); }
					catch (TargetInvocationException) { }
				}
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
			return IsSerializableType(f.FieldType);
		}

		static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			// An array or List whose element is itself an array or List passes this check, so
			// int[][] and List<List<int>> count as serialized here; Unity serializes neither
			// jagged arrays nor nested lists.
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
			if (t.IsValueType) return t.Namespace == "UnityEngine" || (t.IsSerializable && !(t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal));
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType) return false;
			return t.IsSerializable && !(t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal);   // the script's own [Serializable] classes
		}

		static object CopyValue(object value, Type declared, Func<Object, Object> remap)
		{
			// A null stays null in the clone even for a field of a [Serializable] class type;
			// Unity's serializer gives such a field a new instance instead.
			if (value == null) return null;
			if (value is Object o) return remap(o);
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string) return value;
			if (value is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), t.GetElementType(), remap), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)value) list.Add(CopyValue(e, t.GetGenericArguments()[0], remap));
				return list;
			}
			if (t.IsValueType && t.Namespace == "UnityEngine") return value;
			if (!t.IsSerializable) return value;
			object obj = t.IsValueType ? value : Activator.CreateInstance(t, true);
			for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(kInstance))
					if (IsSerialized(f)) f.SetValue(obj, CopyValue(f.GetValue(value), f.FieldType, remap));
			return obj;
		}
		#endregion

		#region Prefab files
		// Path -> the prefab asset. Cached by Resources.Load.
		static readonly Dictionary<string, GameObject> s_assets = new Dictionary<string, GameObject>();
		internal static void ClearCache() { lock (s_assets) s_assets.Clear(); }

		internal static GameObject LoadAsset(string path)
		{
			lock (s_assets)
			{
				if (s_assets.TryGetValue(path, out GameObject cached)) return cached;
				GameObject asset = ReadAsset(path);
				if (asset != null) s_assets[path] = asset;
				return asset;
			}
		}

		static GameObject ReadAsset(string path)
		{
			string file = Path.Combine(Engine.ResourcesRoot, path + ".prefab.json");
			if (!File.Exists(file)) return null;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
			{
				List<(Component, JsonElement, string)> pending = new List<(Component, JsonElement, string)>();
				GameObject root = BuildNode(doc.RootElement, null, Resources.LastPart(path), pending, path);
				foreach ((Component c, JsonElement e, string where) in pending) SetFields(c, e, root, where);
				return root;
			}
		}

		static GameObject BuildNode(JsonElement node, Transform parent, string defaultName, List<(Component, JsonElement, string)> pending, string file)
		{
			GameObject go;
			if (node.TryGetProperty("prefab", out JsonElement nested))
			{
				GameObject src = Resources.Load(nested.GetString(), typeof(GameObject)) as GameObject;
				if (src == null) throw new FileNotFoundException("prefab " + file + ": nested prefab " + nested.GetString() + " not found");
				go = Clone(src, true);
			}
			else go = new GameObject(defaultName, true);
			string where = file + ":" + (Str(node, "name") ?? go.name);
			if (Str(node, "name") != null) go.name = Str(node, "name");
			if (node.TryGetProperty("tag", out JsonElement tag)) go.tag = tag.GetString();
			if (node.TryGetProperty("layer", out JsonElement layer))
				go.layer = layer.ValueKind == JsonValueKind.Number ? layer.GetInt32() : LayerMask.NameToLayer(layer.GetString());
			if (node.TryGetProperty("active", out JsonElement active)) go.m_activeSelf = active.GetBoolean();
			Transform t = go.m_transform;
			if (node.TryGetProperty("position", out JsonElement pos)) t.localPosition = (Vector3)ToValue(pos, typeof(Vector3), null, where);
			if (node.TryGetProperty("rotation", out JsonElement rot)) t.localRotation = Quaternion.Euler((Vector3)ToValue(rot, typeof(Vector3), null, where));
			if (node.TryGetProperty("scale", out JsonElement scale)) t.localScale = (Vector3)ToValue(scale, typeof(Vector3), null, where);
			if (parent != null) { t.m_parent = parent; parent.m_children.Add(t); }
			List<Component> listed = new List<Component>();
			if (node.TryGetProperty("components", out JsonElement comps))
				foreach (JsonElement ce in comps.EnumerateArray())
				{
					string typeName = Str(ce, "type") ?? throw new InvalidDataException(where + ": component without \"type\"");
					Type type = FindType(typeName) ?? throw new InvalidDataException(where + ": no component type " + typeName);
					// a nested prefab's component of that type is overridden; a second entry of one type is a second component
					Component c = Array.Find(go.GetComponents(type), x => x.GetType() == type && !listed.Contains(x)) ?? go.AddComponent(type);
					listed.Add(c);
					pending.Add((c, ce, where));
				}
			if (node.TryGetProperty("children", out JsonElement children))
				foreach (JsonElement child in children.EnumerateArray())
					BuildNode(child, t, "GameObject", pending, file);
			return go;
		}

		static string Str(JsonElement e, string key)
		{
			return e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
		}

		static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
		static bool s_referencesLoaded;

		// A component type by full or simple name in any loaded assembly (a full-name match first; the assemblies the
		// loaded ones reference are loaded on the first miss).
		internal static Type FindType(string name)
		{
			lock (s_types)
			{
				if (s_types.TryGetValue(name, out Type found)) return found;
				found = Search(name);
				if (found == null && !s_referencesLoaded)
				{
					s_referencesLoaded = true;
					LoadReferences();
					found = Search(name);
				}
				if (found != null) s_types[name] = found;
				return found;
			}
		}

		static Type Search(string name)
		{
			Type bySimpleName = null;
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, x => x != null); }
				foreach (Type t in types)
				{
					if (!typeof(Object).IsAssignableFrom(t)) continue;
					if (t.FullName == name) return t;
					if (t.Name == name && bySimpleName == null) bySimpleName = t;
				}
			}
			return bySimpleName;
		}

		static void LoadReferences()
		{
			Queue<Assembly> todo = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
			HashSet<string> seen = new HashSet<string>();
			foreach (Assembly a in todo) seen.Add(a.GetName().Name);
			while (todo.Count > 0)
				foreach (AssemblyName r in todo.Dequeue().GetReferencedAssemblies())
				{
					if (!seen.Add(r.Name) || r.Name.StartsWith("System", StringComparison.Ordinal) || r.Name.StartsWith("Microsoft", StringComparison.Ordinal)) continue;
					try { todo.Enqueue(Assembly.Load(r)); } catch (Exception) { }
				}
		}

		static void SetFields(Component c, JsonElement ce, GameObject root, string where)
		{
			foreach (JsonProperty p in ce.EnumerateObject())
			{
				if (p.Name == "type") continue;
				try { SetMember(c, p.Name, p.Value, root, where); }
				catch (Exception e) when (!(e is InvalidDataException)) { throw new InvalidDataException(where + ": " + c.GetType().Name + "." + p.Name + ": " + e.Message, e); }
			}
		}

		static void SetMember(object target, string name, JsonElement value, GameObject root, string where)
		{
			for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, kInstance);
				if (f != null && !f.IsStatic && !f.IsLiteral && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null))
				{
					f.SetValue(target, ToValue(value, f.FieldType, root, where));
					return;
				}
			}
			PropertyInfo prop = target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
			if (prop != null && prop.SetMethod != null && prop.SetMethod.IsPublic)
			{
				prop.SetValue(target, ToValue(value, prop.PropertyType, root, where));
				return;
			}
			throw new InvalidDataException(where + ": " + target.GetType().Name + " has no serialized field or settable property " + name);
		}

		// A JSON value as a field value: a number, string, bool, enum member name ("A|B" for flags), array or list, a vector,
		// quaternion (Euler) or color as an array of numbers, a color as "rrggbb[aa]", a layer mask as a layer name or a list
		// of them, an object for a serializable class, or a reference: "Child/Path" (a GameObject), "Child/Path:Type" (a
		// component), "." (the root) or "res:Path" (another resource: prefab, text, clip, texture).
		static object ToValue(JsonElement v, Type type, GameObject root, string where)
		{
			if (v.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (typeof(Object).IsAssignableFrom(type)) return Reference(v.GetString(), type, root, where);
			if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (type == typeof(bool)) return v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.GetBoolean();
			if (type.IsEnum)
			{
				if (v.ValueKind == JsonValueKind.Number) return Enum.ToObject(type, v.GetInt64());
				return Enum.Parse(type, v.GetString().Replace('|', ','), true);
			}
			if (type.IsPrimitive)
			{
				if (v.ValueKind == JsonValueKind.String) return Convert.ChangeType(v.GetString(), type, CultureInfo.InvariantCulture);
				return Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
			}
			if (type == typeof(LayerMask))
			{
				if (v.ValueKind == JsonValueKind.Number) return (LayerMask)v.GetInt32();
				int mask = 0;
				if (v.ValueKind == JsonValueKind.String) mask = 1 << LayerMask.NameToLayer(v.GetString());
				else foreach (JsonElement n in v.EnumerateArray()) mask |= 1 << LayerMask.NameToLayer(n.GetString());
				return (LayerMask)mask;
			}
			if (type == typeof(Color) && v.ValueKind == JsonValueKind.String)
			{
				string h = v.GetString().TrimStart('#');
				float B(int i) { return i + 2 <= h.Length ? int.Parse(h.Substring(i, 2), NumberStyles.HexNumber) / 255f : 1f; }
				return new Color(B(0), B(2), B(4), B(6));
			}
			if (type.IsArray && v.ValueKind == JsonValueKind.Array)
			{
				Type et = type.GetElementType();
				Array a = Array.CreateInstance(et, v.GetArrayLength());
				int i = 0;
				foreach (JsonElement e in v.EnumerateArray()) a.SetValue(ToValue(e, et, root, where), i++);
				return a;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && v.ValueKind == JsonValueKind.Array)
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement e in v.EnumerateArray()) list.Add(ToValue(e, type.GetGenericArguments()[0], root, where));
				return list;
			}
			if (type.IsValueType && v.ValueKind == JsonValueKind.Array)
			{
				List<float> nums = new List<float>();
				foreach (JsonElement e in v.EnumerateArray()) nums.Add(e.GetSingle());
				if (type == typeof(Quaternion) && nums.Count == 3) return Quaternion.Euler(nums[0], nums[1], nums[2]);
				if (type == typeof(Color) && nums.Count == 3) nums.Add(1f);
				if (type == typeof(Vector3) && nums.Count == 2) nums.Add(0f);
				foreach (ConstructorInfo ctor in type.GetConstructors())
				{
					ParameterInfo[] ps = ctor.GetParameters();
					if (ps.Length == nums.Count && Array.TrueForAll(ps, p => p.ParameterType == typeof(float)))
						return ctor.Invoke(nums.ConvertAll(x => (object)x).ToArray());
				}
				throw new InvalidDataException(where + ": cannot make a " + type.Name + " from " + v.GetRawText());
			}
			if (v.ValueKind == JsonValueKind.Object)
			{
				object obj = Activator.CreateInstance(type, true);
				foreach (JsonProperty p in v.EnumerateObject()) SetMember(obj, p.Name, p.Value, root, where);
				return obj;
			}
			throw new InvalidDataException(where + ": cannot make a " + type.Name + " from " + v.GetRawText());
		}

		static Object Reference(string s, Type type, GameObject root, string where)
		{
			if (string.IsNullOrEmpty(s)) return null;
			if (s.StartsWith("res:", StringComparison.Ordinal))
			{
				Object asset = Resources.Load(s.Substring(4), type);
				if (asset == null) throw new InvalidDataException(where + ": resource " + s + " not found");
				return asset;
			}
			string path = s, typeName = null;
			int colon = s.LastIndexOf(':');
			if (colon >= 0) { path = s.Substring(0, colon); typeName = s.Substring(colon + 1); }
			Transform t = path == "." || path == "" ? root.m_transform : root.m_transform.Find(path.StartsWith("./") ? path.Substring(2) : path);
			if (t == null) throw new InvalidDataException(where + ": no object " + path + " under " + root.name);
			if (type == typeof(GameObject) || (type == typeof(Object) && typeName == null)) return t.m_gameObject;
			Type ct = typeName != null ? FindType(typeName) ?? throw new InvalidDataException(where + ": no type " + typeName) : type;
			Component c = t.m_gameObject.GetComponent(ct);
			if (c == null) throw new InvalidDataException(where + ": " + path + " has no " + ct.Name);
			return c;
		}
		#endregion
	}
}
