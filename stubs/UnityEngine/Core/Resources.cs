// Stand-in for UnityEngine.Resources, TextAsset and ScriptableObject: files under Resources/ next to the program, and prefabs the start registered.
#pragma warning disable SYSLIB0050 // the engine's serialization rules follow [Serializable]/[NonSerialized]
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static partial class Resources
	{
		static readonly string[] textExtensions = { ".json", ".txt", ".bytes", ".xml", ".csv" };
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			if (EngineHost.prefabs.TryGetValue(path, out Object asset)) return Match(asset, type);
			string key = type.FullName + ":" + path;
			if (loaded.TryGetValue(key, out Object done) && done) return done;
			string file = FindFile(path);
			if (file == null) return null;
			Object result = null;
			if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
				result = FromJson(File.ReadAllText(file), type);
			else if (type.IsAssignableFrom(typeof(TextAsset)))
				result = new TextAsset(File.ReadAllBytes(file));
			if (result != null) { result.name = Path.GetFileNameWithoutExtension(file); loaded[key] = result; }
			return result;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> list = new List<T>();
			string prefix = path.TrimEnd('/') + "/";
			foreach (var kv in EngineHost.prefabs)
				if ((path.Length == 0 || kv.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) && Match(kv.Value, typeof(T)) is T t) list.Add(t);
			string dir = Path.Combine(Root, path);
			if (Directory.Exists(dir))
				foreach (string f in Directory.GetFiles(dir))
					if (Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)), typeof(T)) is T t && !list.Contains(t)) list.Add(t);
			return list.ToArray();
		}

		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { AsyncOperation op = new AsyncOperation(); op.progressField = 0.9f; op.Advance(); return op; }

		// A registered prefab answers a component type with that component of it.
		static Object Match(Object asset, Type type)
		{
			if (type.IsInstanceOfType(asset)) return asset;
			if (asset is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
			return null;
		}

		static string FindFile(string path)
		{
			string full = Path.Combine(Root, path.Replace('\\', '/'));
			string dir = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string ext in textExtensions) if (File.Exists(Path.Combine(dir, stem + ext))) return Path.Combine(dir, stem + ext);
			foreach (string f in Directory.GetFiles(dir, stem + ".*")) return f;
			return null;
		}

		// ---- JSON into ScriptableObjects: public fields and [SerializeField] private ones, nested [Serializable] classes ----

		internal static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new FieldResolver(),
			Converters = { new AssetConverter() },
			ObjectCreationHandling = ObjectCreationHandling.Replace,
		};

		internal static Object FromJson(string json, Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			JsonConvert.PopulateObject(json, so, settings);
			EngineHost.Call(so, "Awake", null);
			EngineHost.Call(so, "OnEnable", null);
			return so;
		}

		sealed class FieldResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				List<MemberInfo> list = new List<MemberInfo>();
				for (Type t = objectType; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) list.Add(f);
				return list;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.Readable = p.Writable = true;
				return p;
			}
		}

		// An asset field (Sprite, AudioClip, a prefab...) written as a string is that Resources path.
		sealed class AssetConverter : JsonConverter
		{
			public override bool CanConvert(Type objectType) { return typeof(Object).IsAssignableFrom(objectType); }
			public override bool CanWrite { get { return false; } }
			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				if (reader.TokenType == JsonToken.String) return Load((string)reader.Value, objectType);
				serializer.Deserialize(reader);
				return null;
			}
			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) { throw new NotSupportedException(); }
		}

		internal static void Reset() { loaded.Clear(); }
	}

	public partial class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this("") { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes) { data = bytes; }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
		public override string ToString() { return text; }
	}

	public partial class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = "";
			EngineHost.Call(so, "Awake", null);
			EngineHost.Call(so, "OnEnable", null);
			return so;
		}
		public static ScriptableObject CreateInstance(string className)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(className);
				if (t != null) return CreateInstance(t);
			}
			return null;
		}
	}
}
