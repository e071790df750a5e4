using System;

namespace App
{
	/// <summary>
	/// The stamina clock. GameState.LastSyncSeconds holds the stamina as a float: the whole part is
	/// the points, the fraction the way to the next point. Update() moves it on by the time passed,
	/// up to the rank's maxAction; the time spent between OnPause and OnResume counts too, because
	/// the clock is read from the wall clock. GetPlayTimeSeconds() is the time to the next point,
	/// shown on My Page as "StaminaTime".
	/// </summary>
	public static class AppLifecycle
	{
		// ｽﾀﾐﾅ1ﾎﾟｲﾝﾄ回復にかかる秒数 (the server hands no interval to the client)
		private const double RecoverSeconds = 300.0;

		private static DateTime lastTime = DateTime.UtcNow;
		// LastSyncSeconds in double, so small frame steps are not lost to float rounding
		private static double stamina = -1.0;

		/// <summary>
		/// Called every frame after the screens have updated.
		/// </summary>
		public static void Update()
		{
			DateTime now = DateTime.UtcNow;
			double elapsed = (now - lastTime).TotalSeconds;
			lastTime = now;

			// Not logged in yet, or the master data (with the ranks) not loaded yet: nothing to restore.
			if (GameState.user == null || GameState.LastSyncSeconds < 0 || !MasterDataCache.HasData()) return;
			Net.Master.MasterRankResponseDto rank = GameState.GetUserMasterRank();
			if (rank == null) return;

			// A value written from a server reply replaces the running one.
			if ((float)stamina != GameState.LastSyncSeconds) stamina = GameState.LastSyncSeconds;

			if (stamina >= rank.maxAction) return;
			if (elapsed > 0) stamina += elapsed / RecoverSeconds;
			if (stamina >= rank.maxAction) stamina = rank.maxAction;
			GameState.LastSyncSeconds = (float)stamina;
		}

		public static void OnPause()
		{
			Update();
		}

		/// <summary>
		/// The time since OnPause is added by this Update.
		/// </summary>
		public static void OnResume()
		{
			Update();
		}

		/// <summary>
		/// Seconds until the next point; 0 while not running or at the maximum.
		/// </summary>
		public static float GetPlayTimeSeconds()
		{
			if (GameState.user == null || GameState.LastSyncSeconds < 0) return 0;
			Net.Master.MasterRankResponseDto rank = GameState.GetUserMasterRank();
			if (rank == null || GameState.LastSyncSeconds >= rank.maxAction) return 0;
			double value = ((float)stamina == GameState.LastSyncSeconds) ? stamina : GameState.LastSyncSeconds;
			return (float)Math.Ceiling((1.0 - (value - Math.Floor(value))) * RecoverSeconds);
		}
	}
}
