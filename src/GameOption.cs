/*
 * Keeps the game's music, sound-effect, notification and Everyplay settings in one object whose
 * setters write every change straight to PlayerPrefs, as 1/0 for flags or the raw track number. On
 * Awake the component registers itself as the shared Singleton instance, seeds any missing keys
 * with defaults, then copies every stored value into optionProperty. Initialize must run before
 * UpdateProperty, because the fallback values used when reading differ from the seeded defaults.
 */
using System;
using UnityEngine;

public class GameOption : MonoBehaviour
{
	public class GameOptionProperty
	{
		private int _OptionBGMID;

		private bool _OptionBGM;

		private bool _OptionSFX;

		private bool _OptionNotification;

		private bool _OptionEnableRandomBGM;

		private bool _OptionEveryplay;

		private bool _OptionEveryplayEnabled;

		public bool OptionBGM
		{
			get
			{
				return _OptionBGM;
			}
			set
			{
				_OptionBGM = value;
				if (value)
				{
					PlayerPrefs.SetInt("GameOptionBGM", 1);
				}
				else
				{
					PlayerPrefs.SetInt("GameOptionBGM", 0);
				}
			}
		}

		public bool OptionSFX
		{
			get
			{
				return _OptionSFX;
			}
			set
			{
				_OptionSFX = value;
				if (value)
				{
					PlayerPrefs.SetInt("GameOptionSFX", 1);
				}
				else
				{
					PlayerPrefs.SetInt("GameOptionSFX", 0);
				}
			}
		}

		public bool OptionNotification
		{
			get
			{
				return _OptionNotification;
			}
			set
			{
				_OptionNotification = value;
				if (value)
				{
					PlayerPrefs.SetInt("GameOptionNotification", 1);
				}
				else
				{
					PlayerPrefs.SetInt("GameOptionNotification", 0);
				}
			}
		}

		public int OptionBGMID
		{
			get
			{
				// With random BGM on, reading this property picks a new track and stores it in the
				// field but not in PlayerPrefs.
				if (_OptionEnableRandomBGM)
				{
					int previousBGMID = _OptionBGMID;
					do
					{
						// Range with int bounds excludes the upper bound, so draws are 1, 2 or 3;
						// the loop redraws until the result differs from the last track, so after
						// 2 the result is 1 or 3, while a stored value outside 1–3 is replaced on
						// the first draw.
						_OptionBGMID = UnityEngine.Random.Range(1, 4);
					}
					while (previousBGMID == _OptionBGMID);
				}
				return _OptionBGMID;
			}
			set
			{
				_OptionBGMID = value;
				PlayerPrefs.SetInt("GameOptionBGMID", value);
			}
		}

		public bool OptionEnableRandomBGM
		{
			get
			{
				return _OptionEnableRandomBGM;
			}
			set
			{
				_OptionEnableRandomBGM = value;
				if (value)
				{
					PlayerPrefs.SetInt("GameOptionEnableRandomBGM", 1);
				}
				else
				{
					PlayerPrefs.SetInt("GameOptionEnableRandomBGM", 0);
				}
			}
		}

		public bool OptionEveryplay
		{
			get
			{
				return _OptionEveryplay;
			}
			set
			{
				_OptionEveryplay = value;
				if (value)
				{
					PlayerPrefs.SetInt("GameOptionEveryplay", 1);
				}
				else
				{
					PlayerPrefs.SetInt("GameOptionEveryplay", 0);
				}
			}
		}

		public bool OptionEveryplayEnabled
		{
			get
			{
				return _OptionEveryplayEnabled;
			}
			set
			{
				_OptionEveryplayEnabled = value;
				if (value)
				{
					PlayerPrefs.SetInt("GameOptionEveryplayEnabled", 1);
				}
				else
				{
					PlayerPrefs.SetInt("GameOptionEveryplayEnabled", 0);
				}
			}
		}
	}

	public GameOptionProperty optionProperty = new GameOptionProperty();

	private void Awake()
	{
		// The instance is registered before the settings load, so other code can reach it even
		// while its values are still defaults.
		Singleton<GameOption>.Instance = this;
		Initialize();
		UpdateProperty();
	}

	public void Initialize()
	{
		if (!PlayerPrefs.HasKey("GameOptionBGM"))
		{
			PlayerPrefs.SetInt("GameOptionBGM", 1);
		}
		if (!PlayerPrefs.HasKey("GameOptionSFX"))
		{
			PlayerPrefs.SetInt("GameOptionSFX", 1);
		}
		if (!PlayerPrefs.HasKey("GameOptionBGMID"))
		{
			PlayerPrefs.SetInt("GameOptionBGMID", 1);
		}
		if (!PlayerPrefs.HasKey("GameOptionEnableRandomBGM"))
		{
			PlayerPrefs.SetInt("GameOptionEnableRandomBGM", 0);
		}
		if (!PlayerPrefs.HasKey("GameOptionNotification"))
		{
			PlayerPrefs.SetInt("GameOptionNotification", 0);
		}
		// Unlike the keys above, the two Everyplay keys are reset to 0 on every call, not only
		// when absent.
		PlayerPrefs.SetInt("GameOptionEveryplay", 0);
		PlayerPrefs.SetInt("GameOptionEveryplayEnabled", 0);
	}

	public void UpdateProperty()
	{
		if (optionProperty == null)
		{
			optionProperty = new GameOptionProperty();
		}
		// Assigning through the setters writes each value back to PlayerPrefs unchanged, so
		// loading also re-saves every key.
		optionProperty.OptionBGMID = PlayerPrefs.GetInt("GameOptionBGMID", 1);
		optionProperty.OptionBGM = PlayerPrefs.GetInt("GameOptionBGM", 1) == 1;
		optionProperty.OptionSFX = PlayerPrefs.GetInt("GameOptionSFX", 1) == 1;
		optionProperty.OptionNotification = PlayerPrefs.GetInt("GameOptionNotification", 1) == 1;
		optionProperty.OptionEnableRandomBGM = PlayerPrefs.GetInt("GameOptionEnableRandomBGM", 1) == 1;
		optionProperty.OptionEveryplay = PlayerPrefs.GetInt("GameOptionEveryplay", 1) == 1;
		optionProperty.OptionEveryplayEnabled = PlayerPrefs.GetInt("GameOptionEveryplayEnabled", 1) == 1;
	}
}
