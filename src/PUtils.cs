using System;
using UnityEngine;

public class PUtils
{
	private const int _ACTION_VOID_VIBRATE = 117;

	private const string KEY_LOGIN_DAYS = "loginDays";

	private const string KEY_LOGIN_DATE = "loginDate";

	private const string KEY_FIRST_LOGIN_DATE = "firstLoginDate";

	public static void InitABType()
	{
		string deviceUID = WJUtils.GetDeviceUID();
		deviceUID = deviceUID.Substring(deviceUID.Length - 6, 6);
		int num = Convert.ToInt32(deviceUID, 16);
		num %= 2;
		PUtils.GameABTeam team = PUtils.GameABTeam.NormalA;
		if (num == 0)
		{
			team = PUtils.GameABTeam.NormalA;
		}
		else
		{
			team = PUtils.GameABTeam.DefficB;
		}
		PUtils.SetGameABTeam(team);
	}

	public static void FreeMemory()
	{
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	public static PUtils.GameABTeam GetGameABTeam()
	{
		return (PUtils.GameABTeam)PlayerPrefs.GetInt("testABTeam", 0);
	}

	public static void SetGameABTeam(PUtils.GameABTeam team)
	{
		PlayerPrefs.SetInt("testABTeam", (int)team);
		PlayerPrefs.Save();
	}

	public static bool Vibration
	{
		get
		{
			return PlayerPrefs.GetInt("isVibration", PUtils.GetVibrationDefaultValue()) == 1;
		}
		set
		{
			PlayerPrefs.SetInt("isVibration", value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	public static int GetVibrationDefaultValue()
	{
		return 0;
	}

	public static T setGameState<T>() where T : Component
	{
		GameObject gameObject = GameObject.Find("GameState");
		foreach (object obj in gameObject.transform)
		{
			UnityEngine.Object.Destroy(((Transform)obj).gameObject);
		}
		GameObject gameObject2 = new GameObject("state");
		gameObject2.transform.parent = gameObject.transform;
		return gameObject2.AddComponent<T>();
	}

	public static void SetLogin()
	{
		string text = string.Format("{0}-{1}-{2}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
		string[] array = PlayerPrefs.GetString("loginDate", "0-0-0").Split(new char[]
		{
			'-'
		});
		if (!PlayerPrefs.HasKey("firstLoginDate"))
		{
			PlayerPrefs.SetString("firstLoginDate", text);
			PlayerPrefs.Save();
		}
		if (DateTime.Now.Year > int.Parse(array[0]) || DateTime.Now.Month > int.Parse(array[1]) || DateTime.Now.Day > int.Parse(array[2]))
		{
			PlayerPrefs.SetInt("loginDays", PUtils.GetLoginDays() + 1);
			PlayerPrefs.SetString("loginDate", text);
			PlayerPrefs.Save();
		}
		PUtils.Track_AF_Login();
	}

	public static void Track_AF_Login()
	{
		string[] array = PlayerPrefs.GetString("firstLoginDate", "0-0-0").Split(new char[]
		{
			'-'
		});
		DateTime t = new DateTime(int.Parse(array[0]), int.Parse(array[1]), int.Parse(array[2]));
		TimeSpan timeSpan = DateTime.Now - t;
		if (timeSpan.Days == 1 && PlayerPrefs.GetInt("Day 1 Retained", 0) == 0)
		{
			PlayerPrefs.SetInt("Day 1 Retained", 1);
			PlayerPrefs.Save();
			MTHelper.TrackAppsflyerAndFacebook("Day 1 Retained");
		}
		if (timeSpan.Days == 3 && PlayerPrefs.GetInt("Day 3 Retained", 0) == 0)
		{
			PlayerPrefs.SetInt("Day 3 Retained", 1);
			PlayerPrefs.Save();
			MTHelper.TrackAppsflyerAndFacebook("Day 3 Retained");
		}
		if (timeSpan.Days == 7 && PlayerPrefs.GetInt("Day 7 Retained", 0) == 0)
		{
			PlayerPrefs.SetInt("Day 7 Retained", 1);
			PlayerPrefs.Save();
			MTHelper.TrackAppsflyerAndFacebook("Day 7 Retained");
		}
		if (timeSpan.Days == 14 && PlayerPrefs.GetInt("Day 14 Retained", 0) == 0)
		{
			PlayerPrefs.SetInt("Day 14 Retained", 1);
			PlayerPrefs.Save();
			MTHelper.TrackAppsflyerAndFacebook("Day 14 Retained");
		}
	}

	public static int GetLoginDays()
	{
		return PlayerPrefs.GetInt("loginDays", 0);
	}

	public static bool IsUnlockSkinShowDialog(string key)
	{
		return PlayerPrefs.GetInt("HavedGetSkin" + key, 0) == 1;
	}

	public static bool isNewSkinHavedWatch(string key)
	{
		return PlayerPrefs.GetInt("HavedWatchSkin" + key, 0) == 1;
	}

	public static void SetNewSkinHavedWatch(string key)
	{
		PlayerPrefs.SetInt("HavedWatchSkin" + key, 1);
		PlayerPrefs.Save();
	}

	public static void SetHavedNewSkin(string key)
	{
		PlayerPrefs.SetInt("HavedGetSkin" + key, 1);
		PlayerPrefs.Save();
	}

	public static void PlayVibrationEffect(PUtils.VibrateType type)
	{
		if (PUtils.Vibration)
		{
			WJUtils.CallAction_Void(117, string.Empty);
		}
	}

	public static bool sGuidScene = false;

	public static PUtils.ResourcesTeam sResTeam = PUtils.ResourcesTeam.ResTeamA;

	public enum VibrateType
	{
		Light,
		Medium,
		Heavy
	}

	public enum GameABTeam
	{
		NormalA,
		DefficB
	}

	public enum ResourcesTeam
	{
		ResTeamA,
		ResTeamB
	}
}
