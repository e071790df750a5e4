// Stand-in for Android (Android.OS, .Util, .Net, .Net.Wifi, .Net.Http, .Telephony, .Text) and the Java types they use:
// this machine's process, display, network adapter and an in-process clipboard, as far as src/ calls them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;

namespace Android.OS
{
	public class Bundle
	{
	}

	public static class Build
	{
		public static readonly string Device = System.Environment.MachineName;
	}

	public static class Process
	{
		public static int MyPid() { return System.Environment.ProcessId; }

		public static void KillProcess(int pid)
		{
			if (pid == MyPid())
				System.Environment.Exit(0);
			System.Diagnostics.Process.GetProcessById(pid).Kill();
		}
	}

	public class Message
	{
		public int What;
	}

	// Delivers messages to HandleMessage after their delay.
	public class Handler
	{
		readonly List<(Message msg, Timer timer)> pending = new List<(Message, Timer)>();

		public virtual void HandleMessage(Message msg) { }

		public Message ObtainMessage(int what) { return new Message { What = what }; }

		public bool SendMessageDelayed(Message msg, long delayMillis)
		{
			lock (pending)
			{
				Timer timer = null;
				timer = new Timer(_ =>
				{
					lock (pending)
					{
						if (pending.RemoveAll(p => p.timer == timer) == 0)
							return;
					}
					timer.Dispose();
					HandleMessage(msg);
				});
				pending.Add((msg, timer));
				timer.Change(Math.Max(0, delayMillis), Timeout.Infinite);
			}
			return true;
		}

		public void RemoveMessages(int what)
		{
			lock (pending)
			{
				foreach (var p in pending.Where(p => p.msg.What == what).ToList())
				{
					p.timer.Dispose();
					pending.Remove(p);
				}
			}
		}
	}
}

namespace Android.Util
{
	public class DisplayMetrics : IDisposable
	{
		public int WidthPixels;
		public int HeightPixels;
		public void Dispose() { }
	}
}

namespace Android.Net
{
	public class Uri
	{
		readonly string text;
		Uri(string text) { this.text = text; }
		public static Uri Parse(string uriString) { return new Uri(uriString); }
		public override string ToString() { return text; }
	}
}

namespace Android.Net.Http
{
	public class SslError
	{
	}
}

namespace Android.Net.Wifi
{
	// This machine's network adapter plays the part of the Wi-Fi radio.
	public class WifiManager
	{
		internal static NetworkInterface Adapter =>
			NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);

		public bool IsWifiEnabled => Adapter != null;
		public WifiInfo ConnectionInfo => new WifiInfo(Adapter);
	}

	public class WifiInfo
	{
		internal WifiInfo(NetworkInterface adapter)
		{
			byte[] mac = adapter?.GetPhysicalAddress().GetAddressBytes();
			// Android reports 02:00:00:00:00:00 when the address cannot be read.
			MacAddress = mac == null || mac.Length == 0 ? "02:00:00:00:00:00" : string.Join(":", mac.Select(b => b.ToString("x2")));
		}

		public string MacAddress { get; }
	}
}

namespace Android.Telephony
{
	// This machine has no SIM card and no phone radio: both identifiers are null, as on an Android tablet.
	public class TelephonyManager
	{
		public string SimSerialNumber => null;
		public string DeviceId => null;
	}
}

namespace Android.Text
{
	// The clipboard of this process.
	public class ClipboardManager
	{
		static string text;
		public string Text { get { return text; } set { text = value; } }
	}
}

namespace Java.Lang
{
	public class Object
	{
	}
}

namespace Java.IO
{
	public class FileDescriptor
	{
		internal FileDescriptor(string path) { Path = path; }
		internal string Path { get; }
	}
}
