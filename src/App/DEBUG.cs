/*
 * Collects debug switches and override values in one static class, split into compile-time flags
 * and fields that can be set while running.
 */
namespace App
{
	public static class DEBUG
	{
		/// <summary>
		/// These const flags are all false and fixed at compile time, so any branch that tests one
		/// is constant-folded away; turning one on needs an edit and a rebuild.
		/// </summary>
		public const bool DebugFlagA = false;
		public const bool DebugFlagB = false;
		public const bool DebugFlagC = false;
		public const bool DebugFlagD = false;
		public const bool DebugFlagE = false;
		public const bool DebugFlagF = false;
		public const bool DebugFlagG = false;
		public const bool DebugFlagH = false;
		public const bool DebugFlagI = false;
		public const bool 超速 = false;
		public const bool チュートリアルをサーバーに保存しない = false;
		public const bool キティコレクション全出現 = false;
		public const bool DebugFlagJ = false;
		public const bool DebugFlagK = false;
		public const bool 強制STAGEガチャ = false;
		public const bool DebugFlagL = false;
		public const bool DebugFlagM = false;
		public const bool DebugFlagN = false;
		public const bool DebugFlagO = false;
		/// <summary>
		/// The fields from here down are mutable statics that can be set while the game runs. The
		/// int values start at -1, and kittyAttackType shares that starting value.
		/// </summary>
		public static int kittyAttackType = -1;
		public static bool kittyAttackScale = false;
		public static bool kittyAttackRotate = false;
		public static bool kittyAttackAdd = false;
		public static int DebugValueA = -1;
		public static int DebugValueB = -1;
		public static int DebugValueC = -1;
		public static int DebugValueD = -1;
		public static int DebugValueE = -1;
		public static int DebugValueF = -1;
		/// <summary>
		/// -2147483648 is int.MinValue, the lowest possible int, used as the starting value for all
		/// four DebugLimit fields.
		/// </summary>
		public static int DebugLimitA = -2147483648;
		public static int DebugLimitB = -2147483648;
		public static int DebugLimitC = -2147483648;
		public static int DebugLimitD = -2147483648;
		public static bool 超連射 = false;
		public static bool DebugFlagP = false;
		public static bool DebugFlagQ = false;
		public static bool DebugFlagR = false;
		public static bool DebugFlagS = false;
		public static bool DebugFlagT = false;
		public static bool DebugFlagU = false;
		public static bool DebugFlagV = false;
		public static bool DebugFlagW = false;
		public static bool DebugFlagX = false;
		public static bool DebugFlagY = false;
		public static bool DebugFlagZ = false;
		public static bool DebugFlagAA = false;
	}
}
