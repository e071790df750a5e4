// Stand-in for Android (Android.Media): the sound pool and media player here are silent; they keep their
// state (loaded samples, data source, looping, listener) and play nothing.
using Android.Content.Res;

namespace Android.Media
{
	public enum Stream { Music = 3 }

	public class SoundPool
	{
		int lastSampleId, lastStreamId;

		public SoundPool(int maxStreams, Stream streamType, int srcQuality) { }

		// Sample ids start at 1; 0 means not loaded.
		public int Load(AssetFileDescriptor afd, int priority) { return ++lastSampleId; }
		public int Play(int soundID, float leftVolume, float rightVolume, int priority, int loop, float rate) { return ++lastStreamId; }
		public void Release() { }
	}

	public class MediaPlayer : Java.Lang.Object
	{
		public interface IOnCompletionListener
		{
			void OnCompletion(MediaPlayer mp);
		}

		internal Java.IO.FileDescriptor Source;
		internal IOnCompletionListener CompletionListener;
		internal bool Playing;
		internal float LeftVolume = 1f, RightVolume = 1f;

		public bool Looping { get; set; }
		public void SetDataSource(Java.IO.FileDescriptor fd, long offset, long length) { Source = fd; }
		public void Prepare() { }
		public void SetOnCompletionListener(IOnCompletionListener listener) { CompletionListener = listener; }
		public void Start() { Playing = true; }
		public void Pause() { Playing = false; }
		public void Stop() { Playing = false; }
		public void Release() { Source = null; }
		public void SetVolume(float leftVolume, float rightVolume) { LeftVolume = leftVolume; RightVolume = rightVolume; }
		public void Dispose() { Release(); }
	}
}
