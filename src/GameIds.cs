/*
 * Static string identifiers, one per achievement plus a leaderboard; most field names match the
 * PlayerPrefs flag keys set in AchievementManager.Check.
 */
using UnityEngine;

public class GameIds{
	/// <summary>
	/// The fields are static and not readonly, so any code can reassign them at runtime.
	/// </summary>
	public static string LeaderboardId="LEADERBOARD_ID_PLACEHOLDER";
	public static string killTwentyFive="ACHIEVEMENT_ID_KILL_TWENTY_FIVE_PLACEHOLDER";
	public static string killSeventyFive="ACHIEVEMENT_ID_KILL_SEVENTY_FIVE_PLACEHOLDER";
	public static string killHundredFifty="ACHIEVEMENT_ID_KILL_HUNDRED_FIFTY_PLACEHOLDER";
	public static string comboThree="ACHIEVEMENT_ID_COMBO_THREE_PLACEHOLDER";
	public static string comboTen="ACHIEVEMENT_ID_COMBO_TEN_PLACEHOLDER";
	public static string comboTwentyFive="ACHIEVEMENT_ID_COMBO_TWENTY_FIVE_PLACEHOLDER";
	public static string timeOne="ACHIEVEMENT_ID_TIME_ONE_PLACEHOLDER";
	public static string timeTwo="ACHIEVEMENT_ID_TIME_TWO_PLACEHOLDER";
	public static string timeThree="ACHIEVEMENT_ID_TIME_THREE_PLACEHOLDER";
	public static string shurikenKill="ACHIEVEMENT_ID_SHURIKEN_KILL_PLACEHOLDER";

public static string overNineThousand="ACHIEVEMENT_ID_OVER_NINE_THOUSAND_PLACEHOLDER";
	public static string shareFacebook="ACHIEVEMENT_ID_SHARE_FACEBOOK_PLACEHOLDER";
}
