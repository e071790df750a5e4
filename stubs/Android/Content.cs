// Stand-in for Android (Android.Content, .Content.Res, .Content.PM): the context with its folders, assets and
// system services on this machine, intents, and the package manager, as far as src/ calls them.
using System;
using System.IO;

namespace Android.Content
{
	public class Context
	{
		public const string WifiService = "wifi";
		public const string TelephonyService = "phone";
		public const string InputMethodService = "input_method";
		public const string ClipboardService = "clipboard";

		static readonly Res.AssetManager assets = new Res.AssetManager(Path.Combine(AppContext.BaseDirectory, "assets"));
		static readonly PM.PackageManager packageManager = new PM.PackageManager();
		static readonly Android.Net.Wifi.WifiManager wifi = new Android.Net.Wifi.WifiManager();
		static readonly Android.Telephony.TelephonyManager telephony = new Android.Telephony.TelephonyManager();
		static readonly Android.Text.ClipboardManager clipboard = new Android.Text.ClipboardManager();
		static readonly Android.Views.InputMethods.InputMethodManager inputMethod = new Android.Views.InputMethods.InputMethodManager();

		// This program's data folder: GAME_DATA_DIR, else <LocalApplicationData>/game-client.
		static string DataDir(string name)
		{
			string root = System.Environment.GetEnvironmentVariable("GAME_DATA_DIR");
			if (string.IsNullOrEmpty(root))
				root = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData, System.Environment.SpecialFolderOption.Create), "game-client");
			return Directory.CreateDirectory(Path.Combine(root, name)).FullName;
		}

		public Res.AssetManager Assets => assets;
		public string CacheDir => DataDir("cache");
		public string FilesDir => DataDir("files");
		/// <summary>
		/// Gives the lowercased assembly name; Android gives the package name from the manifest.
		/// </summary>
		public string PackageName => typeof(Context).Assembly.GetName().Name.ToLowerInvariant();
		public PM.PackageManager PackageManager => packageManager;

		public object GetSystemService(string name)
		{
			switch (name)
			{
				case WifiService: return wifi;
				case TelephonyService: return telephony;
				case ClipboardService: return clipboard;
				case InputMethodService: return inputMethod;
			}
			return null;
		}

		// Hands the intent's data (a web or mail address) to the desktop's opener, where there is one.
		public void StartActivity(Intent intent)
		{
			try
			{
				// Ignores the intent's action and opens the data string, silently doing nothing
				// when the desktop has no opener. Android chooses an activity by the action and
				// throws ActivityNotFoundException when none fits.
				System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(intent.DataString) { UseShellExecute = true })?.Dispose();
			}
			catch (System.ComponentModel.Win32Exception)
			{
			}
		}
	}

	public class Intent
	{
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionSendto = "android.intent.action.SENDTO";
		public const string CategoryDefault = "android.intent.category.DEFAULT";
		public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

		public Intent(string action, Android.Net.Uri uri)
		{
			Action = action;
			Data = uri;
		}

		public string Action { get; }
		public Android.Net.Uri Data { get; }
		public string DataString => Data?.ToString();
	}
}

namespace Android.Content.Res
{
	public class Configuration
	{
	}

	// The application's assets: the folder assets/ beside the program.
	public class AssetManager : IDisposable
	{
		readonly string root;
		internal AssetManager(string root) { this.root = root; }

		public Stream Open(string fileName)
		{
			return File.OpenRead(Path.Combine(root, fileName));
		}

		public AssetFileDescriptor OpenFd(string fileName)
		{
			string path = Path.Combine(root, fileName);
			// StartOffset is always 0 and the length is the whole file's. On Android the
			// descriptor belongs to the package file and carries the asset's offset within it.
			return new AssetFileDescriptor(new Java.IO.FileDescriptor(path), 0, new FileInfo(path).Length);
		}

		// The activity's asset manager is shared, as on Android; disposing a reference leaves it open.
		public void Dispose()
		{
		}
	}

	public class AssetFileDescriptor : IDisposable
	{
		internal AssetFileDescriptor(Java.IO.FileDescriptor fd, long startOffset, long length)
		{
			FileDescriptor = fd;
			StartOffset = startOffset;
			Length = length;
		}

		public Java.IO.FileDescriptor FileDescriptor { get; }
		public long StartOffset { get; }
		public long Length { get; }
		public void Dispose() { }
	}
}

namespace Android.Content.PM
{
	public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
	public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
	[Flags]
	public enum ConfigChanges { Keyboard = 0x10, KeyboardHidden = 0x20, Orientation = 0x80, ScreenSize = 0x400 }
	[Flags]
	public enum PackageInfoFlags { Signatures = 0x40 }

	public class PackageManager
	{
		// A build made here is signed as Android signs a debug build: with a self-made certificate.
		static readonly Lazy<byte[]> debugCertificate = new Lazy<byte[]>(() =>
		{
			// A new key and certificate are made once per run, so the signature text differs
			// between runs. On Android an installed package's signature stays the same.
			using (var key = System.Security.Cryptography.RSA.Create(2048))
			{
				var request = new System.Security.Cryptography.X509Certificates.CertificateRequest("CN=Android Debug,O=Android,C=US", key,
					System.Security.Cryptography.HashAlgorithmName.SHA256, System.Security.Cryptography.RSASignaturePadding.Pkcs1);
				using (var cert = request.CreateSelfSigned(DateTimeOffset.UtcNow, DateTimeOffset.UtcNow.AddYears(30)))
					return cert.RawData;
			}
		});

		public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
		{
			// Accepts any package name, whereas Android throws NameNotFoundException for a package
			// that is not installed.
			var info = new PackageInfo { PackageName = packageName };
			if ((flags & PackageInfoFlags.Signatures) != 0)
				info.Signatures = new[] { new Signature(debugCertificate.Value) };
			return info;
		}
	}

	public class PackageInfo
	{
		public string PackageName;
		public Signature[] Signatures;
	}

	public class Signature
	{
		readonly byte[] data;
		public Signature(byte[] data) { this.data = data; }
		public string ToCharsString() { return Convert.ToHexString(data).ToLowerInvariant(); }
	}
}
