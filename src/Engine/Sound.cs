/*
 * Plays Android sound effects and background music through static state shared by all callers. An
 * effect is requested by setting its flag in a 64-slot queue. A low-priority background worker
 * preloads effects 0 to 30 into a SoundPool, then wakes every 66 ms to play and clear each flagged
 * slot. Music uses two MediaPlayers prepared from the same asset: when the playing one finishes,
 * the spare starts and a new spare is prepared. OnPause and OnResume tear this down and rebuild
 * it, then restart the current track.
 */
using System;
using Android.Content.Res;
using Android.Media;
using System.Threading;
using Android.Graphics;
using App;

namespace Engine
{
	public static class Sound
	{
		private static bool NOUSE = false;

		/// <summary>
		/// Holds the current track id even while music is switched off. A value of -1 means no
		/// track has been chosen yet.
		/// </summary>
		private static int NowBgm = -1;

		public const int SeSlotCount = 64;

		private static readonly SaveCache sc = SaveCache.GetInstance();

		private static Thread thread = null;
		private static bool IsPause = false;
		private static readonly bool[] seQueue = new bool[SeSlotCount];

		private static SoundPool soundPool_ = null;
		/// <summary>
		/// Holds the SoundPool id for each effect slot. Zero means the slot is not loaded, and
		/// LoadSe uses that to load each effect once per pool.
		/// </summary>
		private static int[] SEBuf = new int[SeSlotCount];
		private static MediaPlayer media = null;
		private static MediaPlayer media_second = null;


		public class MediaPlayerIOnCompletionListenerforLoop : Java.Lang.Object, MediaPlayer.IOnCompletionListener
		{
			public void OnCompletion(MediaPlayer media)
			{
				try { SecondBGMPlay(); }
				catch(Exception) {}
			}
		}


		public static void Init()
		{
			if (NOUSE)
			{
				return;
			}
			StartLoadSound();
		}

		public static void QueueSe(int seid)
		{
			if (NOUSE)
			{
				return;
			}
			try
			{
				// When no worker is running, the flag is set only while effects are enabled, and
				// then a worker is started. A live worker gets the flag regardless and checks the
				// setting itself when it polls. An id outside 0..63 throws, and the catch ignores
				// it.
				if (thread == null || !thread.IsAlive)
				{
					if(sc.UseSE) seQueue[seid] = true;
					StartLoadSound();
				}
				else
				{
					seQueue[seid] = true;
				}
			}
			catch { }
		}
		

		public static void BGMLoopPlay(int bgmid)
		{
			if (NOUSE)
			{
				return;
			}
			try
			{
				// Asking for the track already current does nothing, so repeated calls do not
				// restart it. The id is recorded even while music is off, so ReplayBgm can start
				// it later.
				if (NowBgm == bgmid)
				{
					return;
				}
				if(sc.UseBGM) BgmPlay(bgmid);
				NowBgm = bgmid;
			}
			catch { }
		}
		public static void ReplayBgm()
		{
			if (NOUSE)
			{
				return;
			}
			try
			{
				if(sc.UseBGM) BgmPlay(NowBgm);
			}
			catch { }
		}

		public static void PauseBgm()
		{
			if (NOUSE)
			{
				return;
			}
			try
			{
				BgmPause();
			}
			catch { }

		}

		public static void Placeholder()
		{
			if (NOUSE)
			{
				return;
			}
		}


		public static void Release()
		{
			if (NOUSE)
			{
				return;
			}
			try
			{
				if (soundPool_ != null)
				{
					soundPool_.Release();
					soundPool_ = null;
				}
				// Zeroing the ids makes LoadSe load every effect again into the next pool.
				for (int i = 0; i < SEBuf.Length; ++i)
				{
					SEBuf[i] = 0;
				}

				if (media != null)
				{
					try
					{
						media.Pause();
						media.Dispose();
					}
					catch (Exception) { }
				}
				media = null;

				// スレッド終了
				try
				{
					if (thread != null)
					{
						// A worker that has ended is dropped so the next start makes a new one; a
						// live one is reused.
						if (!thread.IsAlive)
						{
							thread = null;
						}
					}
				}
				catch (Exception) { }
			}
			catch (Exception) { }
		}

		public static void OnPause()
		{
			if (NOUSE)
			{
				return;
			}
			// Set before Release so the worker ends instead of polling the queue; OnResume starts a new one.
			IsPause = true;
			Release();
		}

		public static void OnResume()
		{
			if (NOUSE)
			{
				return;
			}
			try
			{
				IsPause = false;
				try
				{
					Release();
				}
				catch (Exception) { }
				try
				{
					Init();
				}
				catch (Exception) { }

				// A negative id means no track was ever chosen, so there is nothing to resume.
				if (NowBgm < 0)
				{
					return;
				}
				ReplayBgm();

				IsPause = false;
			}
			catch (Exception) { }
		}


		private static void StartLoadSound()
		{
			try
			{
				// A worker that is still alive is reused rather than duplicated.
				if (thread != null)
				{
					if (thread.IsAlive)
					{
						return;
					}
				}
				thread = new Thread(ThreadMain);
				thread.IsBackground = true;
				thread.Priority = System.Threading.ThreadPriority.Lowest;
				thread.Start();
			}
			catch (Exception) { }

		}
		private static void ThreadMain()
		{
			// Effects 0 to 30 are loaded up front. Any higher slot is loaded on its first play
			// through DriveSe.
			for (int i = 0; i < 31; ++i)
			{
				LoadSe(i);
			}
			while (true)
			{
				if (IsPause)
				{
					// Ends the worker; OnResume starts a new one, which loads the effects again.
					return;
				}
				// A queued effect starts up to about 66 ms after it is requested.
				Thread.Sleep(66);

				try
				{
					if(sc.UseSE)
					{
						for (int slot = 0; slot < seQueue.Length; slot++)
						{
							if (seQueue[slot])
							{
								seQueue[slot] = false;
								DriveSe(slot);
							}
						}
					}
				}
				catch (Exception) { }
			}
		}

		private static void LoadSe(int seid)
		{
			try
			{
				// Ids become two-digit names: effect 5 resolves "05" and track 3 resolves "bgm03".
				// The pool plays at most 8 streams at once.
				string name = FileStore.ResolvePath(seid.ToString("D2"), FileStore.FileSearchMode.SOUND);
                if(soundPool_ == null) soundPool_ = new SoundPool(8, Stream.Music, 1);
				if (SEBuf[seid] == 0)
				{
					try
					{
						using (AssetManager assets = EntryPointAndroid.GetActivity().Assets)
						{
                            using (AssetFileDescriptor assetFileDescriptor = assets.OpenFd(name))
							{
								SEBuf[seid] = soundPool_.Load(assetFileDescriptor, 1);
							}
						}
					}
					catch (Exception) { }
				}
			}
			catch (Exception) { }
		}

		private static void DriveSe(int seid)
		{
			try
			{
				LoadSe(seid);
			}
			catch (Exception) { }

			try
			{
				if (SEBuf[seid] != 0)
				{
					// Plays at full volume on both channels, with priority 0, no repeat and normal
					// rate.
					soundPool_.Play(SEBuf[seid], 1.0f, 1.0f, 0, 0, 1.0f);
				}
			}
			catch (Exception) { }
		}

		private static void BgmPlay(int bgmid)
		{
			try
			{
				string name = FileStore.ResolvePath("bgm" + bgmid.ToString("D2"), FileStore.FileSearchMode.SOUND);

				if (media != null)
				{
					try
					{
						media.Pause();
						media.Dispose();
					}
					catch (Exception) { }
				}
				media = new MediaPlayer();
				using (AssetManager assets = EntryPointAndroid.GetActivity().Assets)
				{
					using (AssetFileDescriptor assetFileDescriptor = assets.OpenFd(name))
					{
						media.SetDataSource(assetFileDescriptor.FileDescriptor, assetFileDescriptor.StartOffset, assetFileDescriptor.Length);
						// Looping stays off on both players because the loop comes from switching
						// to the spare player when a track completes.
						media.Looping = false;
						media.Prepare();
						if (media_second != null)
						{
							try { media_second.Release(); }
							catch (Exception) { }
						}
						media_second = new MediaPlayer();
						media_second.SetDataSource(assetFileDescriptor.FileDescriptor, assetFileDescriptor.StartOffset, assetFileDescriptor.Length);
						media_second.Looping = false;
						media_second.Prepare();
					}
				}

				media.SetOnCompletionListener(new MediaPlayerIOnCompletionListenerforLoop());
				media.Looping = false;
				media.Start();
			}
			catch (Exception) { }
		}


		public static void SecondBGMPlay()
		{
			string name = FileStore.ResolvePath("bgm" + NowBgm.ToString("D2"), FileStore.FileSearchMode.SOUND);
			
			// The finished player is muted, and the spare starts and becomes the main player. A
			// new spare is then prepared from the same asset before the old player is stopped and
			// released. Exceptions here reach the listener's catch.
			media.SetVolume(0f, 0f);

			media_second.SetOnCompletionListener(new MediaPlayerIOnCompletionListenerforLoop());
			media_second.Start();
			MediaPlayer t_media = media;
			media = media_second;
			media_second = new Android.Media.MediaPlayer();
			using (AssetManager assets = EntryPointAndroid.GetActivity().Assets)
			{
				using (AssetFileDescriptor assetFileDescriptor = assets.OpenFd(name))
				{
					media_second.SetDataSource(assetFileDescriptor.FileDescriptor, assetFileDescriptor.StartOffset, assetFileDescriptor.Length);
					media_second.Looping = false;
					media_second.Prepare();
				}
			}
			if (t_media != null)
			{
				try
				{
					t_media.Pause();
					t_media.Stop();
					t_media.Release();
				}
				catch (Exception) { }
			}
		}

		private static void BgmPause()
		{
			try
			{
				try
				{
					if (media != null)
					{
						media.Pause();
					}
				}
				catch(Exception) {}
			}
			catch (Exception) { }
		}

	}
}
