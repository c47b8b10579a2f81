/*
 * Holds static settings and flags shared across scenes, plus ad-removal state that is saved
 * through PlayerPrefs. DisableAds writes the "removeads" key that isRestoreButtonDisabled reads,
 * and Reset clears the per-round flags.
 */
using UnityEngine;

public static class GameConstants
{
	public static string remove_Ads_Preference_Tag = "showAds";
	public static string inAppStringForRemoveAds = "eawz_remove_ads";
	public static string inAppStringForSmallPack = "bosr_small_pack";
	public static string inAppStringForMediumPack = "bosr_medium_pack";
	public static string inAppStringForLargePack = "bosr_large_pack";
	public static bool isFirstRun = true;
	public static bool isAdsEnabled = true;
	/// <summary>
	/// Returns true only when both keys equal 1; a missing key reads as 0, so a fresh install
	/// returns false.
	/// </summary>
	public static bool isRestoreButtonDisabled()
	{
		return PlayerPrefs.GetInt("removeads") == 1 && PlayerPrefs.GetInt("unlocked") == 1;
	}
	public static void DisableAds()
	{
		PlayerPrefs.SetInt("removeads", 1);
		// Writes the flag to disk right away, so it stays saved even if the app exits abnormally.
		PlayerPrefs.Save();
		// This changes only the in-memory flag; its initializer sets it back to true on every
		// launch.
		isAdsEnabled = false;
	}
	public static int gamePlayCount = 1;
	public static int bulletCountForLevel = 50;
	public static int smallPack = 3000;
	public static int mediumPack = 15000;
	public static int largePack = 75000;
	public static GameMode CurrentGameMode = GameMode.CareerMode;
	public static int gunIndex;
	public static bool comeToStoreFromMainMenu;
	public static bool isRestoreCalled;

	public static bool isGameOver;
	public static bool isGamePaused;
	public static bool isMissionFailed;
	public static bool isCrashed;
	public static bool isShowingObjective;

	public static int totalCoins;
	public static int bulletShot;
	public static int mm;
	public static int totalCash;
	public static int ss = 20;

	public static int levelNo;
	public static int totalLevels = 15;

	public static bool purchasingWeapon;

	/// <summary>
	/// Leaves isShowingObjective, levelNo, bulletShot, totalCash and CurrentGameMode unchanged.
	/// </summary>
	public static void Reset()
	{
		isGameOver 		= false;
		isCrashed 		= false;
		isGamePaused 	= false;
		isMissionFailed = false;
		totalCoins 		= 0;
	}
}
