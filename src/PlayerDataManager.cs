// Holds the player's save (PlayerSaveData and NewPlayerProgressData), the device id, the server token
// and the Facebook profile; keeps the save in PlayerPrefs and converts its parts to and from the
// strings the game server stores.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;

public class PlayerDataManager : Singleton<PlayerDataManager>
{
	private const string SAVE_KEY = "PlayerSaveData";
	private const string PROGRESS_KEY = "PlayerProgressData";
	private const string UDID_KEY = "PlayerUDID";
	private const string TOKEN_KEY = "PlayerToken";
	private const string PHASE_KEY = "LastUpdatePhase";

	public PlayerSaveData playerData;
	public NewPlayerProgressData playerProgressData;
	public PlayerFacebookData playerFacebookData = new PlayerFacebookData();

	public bool IsNewRanking { get; set; }
	public bool IsFacebookDataLoaded { get; private set; }
	public bool IsFacebookDataFriendsLoaded { get; private set; }
	public string PushNotificationID { get; set; }

	private string udid;
	private ObscuredString token;
	private bool isTokenLoaded;

	// Public fields only: the computed members of the records (PlayerPlane.Attributes...) read the
	// game tables and are not part of the save.
	private class FieldsResolver : DefaultContractResolver
	{
		protected override List<MemberInfo> GetSerializableMembers(Type objectType)
		{
			return objectType.GetFields(BindingFlags.Public | BindingFlags.Instance).Cast<MemberInfo>().ToList();
		}
	}

	private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
	{
		ContractResolver = new FieldsResolver(),
		ObjectCreationHandling = ObjectCreationHandling.Replace,
	};

	private void Awake()
	{
		Singleton<PlayerDataManager>.Instance = this;
		if (playerData == null)
			LoadData();
	}

	/// <summary>
	/// Reads the local save; on the first start there is none, so a new one is made and written.
	/// </summary>
	public void LoadData()
	{
		string save = PlayerPrefs.GetString(SAVE_KEY, string.Empty);
		if (string.IsNullOrEmpty(save))
		{
			playerData = new PlayerSaveData();
			playerProgressData = new NewPlayerProgressData();
			Save();
			return;
		}
		playerData = FixValues(JsonConvert.DeserializeObject<UnobscuredPlayerSaveData>(save, settings).Obscured());
		string progress = PlayerPrefs.GetString(PROGRESS_KEY, string.Empty);
		playerProgressData = string.IsNullOrEmpty(progress) ? new NewPlayerProgressData() : JsonConvert.DeserializeObject<NewPlayerProgressData>(progress, settings);
	}

	public void Save()
	{
		PlayerPrefs.SetString(SAVE_KEY, JsonConvert.SerializeObject(playerData.Unobscured(), settings));
		PlayerPrefs.SetString(PROGRESS_KEY, JsonConvert.SerializeObject(playerProgressData, settings));
		PlayerPrefs.SetString(UDID_KEY, GetUDID());
		PlayerPrefs.SetString(TOKEN_KEY, GetObscuredToken());
		PlayerPrefs.Save();
	}

	public void ResetData()
	{
		playerData = new PlayerSaveData();
		playerProgressData = new NewPlayerProgressData();
		Save();
	}

	public string GetUDID()
	{
		if (string.IsNullOrEmpty(udid))
		{
			udid = PlayerPrefs.GetString(UDID_KEY, string.Empty);
			if (string.IsNullOrEmpty(udid))
			{
				udid = SystemInfo.deviceUniqueIdentifier;
				PlayerPrefs.SetString(UDID_KEY, udid);
				PlayerPrefs.Save();
			}
		}
		return udid;
	}

	public string GetObscuredToken()
	{
		if (!isTokenLoaded)
		{
			token = PlayerPrefs.GetString(TOKEN_KEY, string.Empty);
			isTokenLoaded = true;
		}
		return token + string.Empty;
	}

	public void SetObscuredToken(string value)
	{
		token = value;
		isTokenLoaded = true;
		PlayerPrefs.SetString(TOKEN_KEY, value);
		PlayerPrefs.Save();
	}

	public long lastUpdatePhase
	{
		get { return Convert.ToInt64(PlayerPrefs.GetString(PHASE_KEY, "-1")); }
		set { PlayerPrefs.SetString(PHASE_KEY, value.ToString()); PlayerPrefs.Save(); }
	}

	#region Server parts
	// player_data: the save's own values and missions; the five lists travel as their own parts.
	public string ConvertPlayerData()
	{
		JObject data = JObject.FromObject(playerData.Unobscured(), JsonSerializer.Create(settings));
		foreach (string key in new[] { "PlaneList", "StageList", "WorldList", "Achievements", "Statuses" })
			data.Remove(key);
		data["PushNotificationID"] = PushNotificationID;
		return data.ToString(Formatting.None);
	}

	// planes, stages, worlds, achievements: a list of serialized strings, one a record.
	public string ConvertPlaneData() { return ToParts(playerData.PlaneList); }
	public string ConvertStageData() { return ToParts(playerData.StageList); }
	public string ConvertWorldData() { return ToParts(playerData.WorldList); }
	public string ConvertAchievementData() { return ToParts(playerData.Achievements); }
	public string ConvertStatusData() { return JsonConvert.SerializeObject(playerData.Statuses, settings); }

	private static string ToParts<T>(List<T> records)
	{
		return JsonConvert.SerializeObject(records.ConvertAll(x => JsonConvert.SerializeObject(x, settings)));
	}

	private static List<T> FromParts<T>(string data)
	{
		return JsonConvert.DeserializeObject<List<string>>(data).ConvertAll(x => JsonConvert.DeserializeObject<T>(x, settings));
	}

	public void MergePlayerData(string data)
	{
		if (string.IsNullOrEmpty(data))
			return;
		UnobscuredPlayerSaveData save = playerData.Unobscured();
		JsonConvert.PopulateObject(data, save, settings);
		playerData = FixValues(save.Obscured());
	}

	public void MergePlaneData(string data)
	{
		if (!string.IsNullOrEmpty(data))
			playerData.PlaneList = FromParts<PlayerPlane>(data);
	}

	public void MergeStageData(string data)
	{
		if (!string.IsNullOrEmpty(data))
			playerData.StageList = FromParts<PlayerStage>(data);
	}

	public void MergeWorldData(string data)
	{
		if (!string.IsNullOrEmpty(data))
			playerData.WorldList = FromParts<PlayerWorld>(data);
	}

	public void MergeAchievementData(string data)
	{
		if (!string.IsNullOrEmpty(data))
			playerData.Achievements = FromParts<PlayerAchievement>(data);
	}

	/// <summary>
	/// The last part of a download, so the whole save is written once it is in.
	/// </summary>
	public void MergeStatusData(string data)
	{
		if (!string.IsNullOrEmpty(data))
			playerData.Statuses = JsonConvert.DeserializeObject<List<PlayerStatus>>(data, settings);
		FixValues(playerData);
		Save();
	}

	// JSON reads whole numbers back as long, while the game unboxes status and mission values as int.
	private static PlayerSaveData FixValues(PlayerSaveData data)
	{
		data.Statuses.ForEach(x => x.Value = FixValue(x.Value));
		data.Missions.ForEach(x => { if (x.Values != null) x.Values = x.Values.ConvertAll(FixValue); });
		return data;
	}

	private static object FixValue(object value)
	{
		return value is long ? (object)(int)(long)value : value;
	}
	#endregion

	#region Facebook
	/// <summary>
	/// Fetches the profile id and the friends who play; without a Facebook login there is nothing to
	/// fetch and the data counts as loaded, empty.
	/// </summary>
	public void LoadFacebookData(Action<bool> callback = null)
	{
		playerFacebookData = new PlayerFacebookData();
		IsFacebookDataLoaded = false;
		IsFacebookDataFriendsLoaded = false;
		if (!FB.IsLoggedIn)
		{
			IsFacebookDataLoaded = true;
			IsFacebookDataFriendsLoaded = true;
			if (callback != null) callback(false);
			return;
		}
		FB.API("/me?fields=id,name", Facebook.HttpMethod.GET, delegate (FBResult me)
		{
			bool ok = string.IsNullOrEmpty(me.Error);
			if (ok)
			{
				JObject profile = JObject.Parse(me.Text);
				playerFacebookData.id = (string)profile["id"];
				playerFacebookData.name = (string)profile["name"];
			}
			IsFacebookDataLoaded = true;
			FB.API("/me/friends?fields=id", Facebook.HttpMethod.GET, delegate (FBResult friends)
			{
				if (string.IsNullOrEmpty(friends.Error))
				{
					foreach (JToken friend in JObject.Parse(friends.Text)["data"] ?? new JArray())
						playerFacebookData.friendIDs.Add((string)friend["id"]);
				}
				IsFacebookDataFriendsLoaded = true;
				if (callback != null) callback(ok);
			});
		});
	}
	#endregion
}

public class PlayerFacebookData
{
	public string id;
	public string name;
	public List<string> friendIDs = new List<string>();
}
