// The tuning table (Shared.Tweaks) that global::Tweaks reads: the defaults shipped in Resources/Tweaks, encrypted on load.
using System.Collections;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Shared
{
	public class Tweaks
	{
		private static Tweaks instance;

		public Hashtable tweaks = new Hashtable();

		public static Tweaks Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new Tweaks();
					instance.Load();
				}
				return instance;
			}
		}

		/// <summary>
		/// Reads the default table, turns its numbers into encrypted values and tells the listeners.
		/// </summary>
		public void Load()
		{
			TextAsset text = Resources.Load<TextAsset>("Tweaks");
			tweaks = text != null ? (Hashtable)ToTable(JToken.Parse(text.text)) : new Hashtable();
			global::Tweaks.EncryptHash(tweaks);
			global::Tweaks.FireTweaksEvent();
		}

		private static object ToTable(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object:
					Hashtable table = new Hashtable();
					foreach (JProperty p in ((JObject)token).Properties())
						table[p.Name] = ToTable(p.Value);
					return table;
				case JTokenType.Array:
					ArrayList list = new ArrayList();
					foreach (JToken t in (JArray)token)
						list.Add(ToTable(t));
					return list;
				default:
					return ((JValue)token).Value;
			}
		}
	}
}
