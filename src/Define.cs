/*
 * Shared constants: sign-in rewards, enemy sizes indexed by size id, cloud and offset positions,
 * event and key strings, ad placement names, and the tower count that GameData uses when it
 * creates towers.
 */
namespace SydaTia.Game
{
	public class Define
	{
		public static float[] SIGN_REWARD = { 8000f, 0.2f, 12000f, 16000f, 0.3f, 30000f, 0.5f };
		/// <summary>
		/// Indexed by an enemy's size id in EnermyBase.ResetValue and Hit, with ids 0 to 3.
		/// </summary>
		public static float[] ENERMY_SIZE = { 0.2f, 0.6f, 0.9f, 1.5f };

		public static int[] CLOUD_POS = {5, 3, 1, -1, -3};
		public static float[] OFFSET_POS = { -1f, -0.6f, 0.6f, 1f };

		public const string START_GAME = "StartGaming";
		public const float CTRL_EXIT_RANGE = 57f;
		public const string BUZZ_STATE = "Buzz_State";
		public const string EVT_SHARE = "ShareGameLink";
		public const int GIFT_REWARD = 10000;

		public static int[] ShapeOnScreenRatio = new[] { 2, 10, 2 };

		public const string LOTTERY_GUIDE = "ps_lottery_guide";

		public const int ITEM_REFRESH_INTERVAL_TIME = 8;

		public const string SINGLE_TABLE = "SingleTable";

		public const string AD_PLACEMENT_REWARD = "MainReward";
		public const string AD_PLACEMENT_INTER = "MainInter";
		public const int TOWER_COUNT = 4;
	}
}
