/*
 * Game-wide constants: event and key names, ad placement names, prices, durations in seconds,
 * counts and limits, read by gameplay and UI code. The timer values are measured against
 * timestamps stored in GameData.
 */
using System.Collections.Generic;
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
	public class Define {
		public const string START_GAME = "StartGaming";
		public const float CTRL_EXIT_RANG = 57f;

		public const string BUZZ_STATE = "Buzz_State";
		public const string SHAKE_STATE = "Shake_State";
		public const string EVT_SHARE = "ShareGameLink";
		public const int GIFT_REWARD = 10000;
		public const string LOTTERY_GUIDE = "ps_lottery_guide";
		public const int ITEM_REFRESH_INTERVAL_TIME = 8;
		public const string SINGLE_TABLE = "SingleTable";

		public const string AD_PLACEMENT_REWARD = "MainReward";
		public const string AD_PLACEMENT_INTER = "MainInter";
	

		public static float[] SIGN_REWARD ={ 8000, 0.2f, 12000, 16000, 0.3f, 30000, 0.5f };

		public const int GRID_SPAWN = 10;
		public const int GRID_SHOOT = 5;

		public static float[] OFFSET_POS = new float[] { -1f, -0.6f,0.6f,1f };
		public static float[] ENERMY_SIZE = new float[] {  0.2f, 0.6f, 0.9f, 1.5f, 2f };
		public static List<int> ENERMY_COUNT = new List<int> {10, 8, 6, 3};


		public const int FLY_GIFT_COST = 30;
		public const int FLY_GIFT_TIME = 45;
		public const int FLY_GIFT_RATE = 5;
		public const int REWARD_DIAMOND = 5;
		public const int SPEED_UP_COST = 10;
		public const int AUTOMERGE_COST = 10;
		public const int WHEEL_COST = 5;
		/// <summary>
		/// Used as both the number of free wheel spins granted each new day and the cap on spins in
		/// GameData.AddWheelCount.
		/// </summary>
		public const int FREE_WHEEL_COUNT = 3;
		/// <summary>
		/// Seconds added per purchase to both the speed-up timer and the double-coin timer in
		/// GameData.
		/// </summary>
		public const int SPEED_UP_TIME= 150;
		public const int SPEED_UP_MAX = 12;
		public const int FREE_BOX_TIME = 10;
		public const int FREE_BUY_LEVEL = 60;
		public static string[] COIN_DROP = new string[] { "Coinsdrop1", "Coinsdrop2", "Coinsdrop2" };

		/// <summary>
		/// Value dailyDiamond is reset to by GameData.CheckDailyPara on each new day.
		/// </summary>
		public const int DAILY_DIAMOND_COUNT = 2;
		public const int OFF_COST_DIAMOND = 5;
		/// <summary>
		/// Seconds per recovered wheel spin. GameData.WheelRecoverChecker grants the elapsed
		/// seconds divided by this.
		/// </summary>
		public const int WHEEL_RECOVER_TIME = 480;

		public const int ENERMY_TARGET_COUNT = 100;

		public const int GRASS_WIDTH_COUNT = 25;
		public const int GRASS_HEIGHT_COUNT = 25;
		/// <summary>
		/// Both the starting value and the upper clamp of GameData.shootCount.
		/// </summary>
		public const int SHOOT_COUNT = 150;

		/// <summary>
		/// GameData.ChangeBonusTime keeps bonusTime between BONUS_MINTIME and BONUS_MAXTIME. It
		/// subtracts BONUS_MINUSTIME on a click and adds BONUS_ADDTIME otherwise.
		/// </summary>
		public const int BONUS_MINTIME = 30;
		public const int BONUS_MAXTIME = 120;
		public const int BONUS_MINUSTIME = 15;
		public const int BONUS_ADDTIME = 10;
		public const int FILL_BULLECT_COST = 3;

		public const float WEAPON_SPEED = 60f;
		public const float WEAPON_ROTATE_SPEED = 720f;
		public const float SHOOT_TIME_TOUCH = 0.2f;
		public const float SHOOT_TIME_AUTO = 0.9f;
	}
}
