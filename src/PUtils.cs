/*
 * Static helpers kept in PlayerPrefs: A/B team assignment, the vibration setting, login-day
 * counting with one-time retention events, and per-skin flags. SetLogin must run before
 * Track_AF_Login reads the first-login date, which SetLogin writes when it is absent. setGameState
 * swaps the state object under the scene's GameState node.
 */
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
		// Takes the last six characters of the device UID as hex. The remainder mod 2 equals the
		// parity of the last hex digit, so a UID ending in 1 goes to DefficB and one ending in 0
		// goes to NormalA. A UID shorter than six characters makes Substring throw.
		deviceUID = deviceUID.Substring(deviceUID.Length - 6, 6);
		int uidValue = Convert.ToInt32(deviceUID, 16);
		uidValue %= 2;
		PUtils.GameABTeam team = PUtils.GameABTeam.NormalA;
		if (uidValue == 0)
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
		// Returns NormalA (0) until a team is stored.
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
			// The default from GetVibrationDefaultValue is 0, so vibration is off until set.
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
		GameObject gameState = GameObject.Find("GameState");
		// Destroy is deferred to the end of the frame, so the old state objects still exist during
		// this frame alongside the new one.
		foreach (Transform child in gameState.transform)
		{
			UnityEngine.Object.Destroy(child.gameObject);
		}
		GameObject state = new GameObject("state");
		state.transform.parent = gameState.transform;
		return state.AddComponent<T>();
	}

	public static void SetLogin()
	{
		// Year, month and day are written without zero padding and joined with dashes.
		string today = string.Format("{0}-{1}-{2}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
		// The 0-0-0 default makes the first call count as a new day.
		string[] loginDate = PlayerPrefs.GetString(KEY_LOGIN_DATE, "0-0-0").Split(new char[]
		{
			'-'
		});
		if (!PlayerPrefs.HasKey(KEY_FIRST_LOGIN_DATE))
		{
			PlayerPrefs.SetString(KEY_FIRST_LOGIN_DATE, today);
			PlayerPrefs.Save();
		}
		// Counts a new day when the current year, month or day number is greater than the stored
		// one. It then stores today, so later calls on the same day add nothing.
		if (DateTime.Now.Year > int.Parse(loginDate[0]) || DateTime.Now.Month > int.Parse(loginDate[1]) || DateTime.Now.Day > int.Parse(loginDate[2]))
		{
			PlayerPrefs.SetInt(KEY_LOGIN_DAYS, PUtils.GetLoginDays() + 1);
			PlayerPrefs.SetString(KEY_LOGIN_DATE, today);
			PlayerPrefs.Save();
		}
		PUtils.Track_AF_Login();
	}

	public static void Track_AF_Login()
	{
		string[] firstLoginDate = PlayerPrefs.GetString(KEY_FIRST_LOGIN_DATE, "0-0-0").Split(new char[]
		{
			'-'
		});
		// Parses the stored first-login date at midnight. Without the key, the 0-0-0 default would
		// make the DateTime constructor throw, which is why SetLogin stores it first.
		DateTime firstLogin = new DateTime(int.Parse(firstLoginDate[0]), int.Parse(firstLoginDate[1]), int.Parse(firstLoginDate[2]));
		// Days counts whole days since that midnight: a first login yesterday and a call
		// mid-morning today give 1.
		TimeSpan timeSpan = DateTime.Now - firstLogin;
		// Each milestone fires only on its exact day count and only once, guarded by its own
		// stored flag.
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
		return PlayerPrefs.GetInt(KEY_LOGIN_DAYS, 0);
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
			WJUtils.CallAction_Void(_ACTION_VOID_VIBRATE, string.Empty);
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
