/*
 * Wraps platform queries for the Android activity in static members: display size, cache and save
 * paths, wifi state, language, country, CPU speed and a device identifier. Screen size and device
 * ID are computed on first read and cached in static fields, and each has a setter that replaces
 * the cached value. Language falls back to GameConfig.LANGUAGE when nothing has been set. Several
 * members reach the running activity through EntryPointAndroid.GetActivity, so the activity must
 * exist when they are called.
 */
using System;
using System.IO;
using System.Drawing;

namespace Engine
{
    public class Environment
    {
        /// <summary>
        /// Size.Empty (0 by 0) means "not read yet". GetScreenSize queries the display only while
        /// the cache still equals it, so after SetScreenSize(800, 480) it returns 800 by 480
        /// without a query.
        /// </summary>
        private static System.Drawing.Size screenSize = System.Drawing.Size.Empty;
        public class ID
        {
            public String uuid = String.Empty;
            public String iccid = String.Empty;
            public String imsi = String.Empty;
            public String mac = String.Empty;
            public String deviceid = String.Empty;
        }
        public static String GetLaunchData()
        {
            return EntryPointAndroid.GetActivity().Intent.DataString;
        }
        public static System.Drawing.Size GetScreenSize()
        {
            if (Environment.screenSize == System.Drawing.Size.Empty)
            {
                Android.Util.DisplayMetrics metrics = new Android.Util.DisplayMetrics();
                EntryPointAndroid.GetActivity().WindowManager.DefaultDisplay.GetMetrics(metrics);
                Environment.screenSize.Width = metrics.WidthPixels;
                Environment.screenSize.Height = metrics.HeightPixels;
            }
            return Environment.screenSize;
        }
        /// <summary>
        /// 解像度固定を解除する場合は、横強制表示になるので端末の向きで解像度を設定する
        /// </summary>
        public static void SetScreenSize(int w, int h)
        {
            Environment.screenSize.Width = w;
            Environment.screenSize.Height = h;
        }
        public static System.Drawing.Point GetScreenOffset()
        {
            // The device name is trimmed and compared exactly. Only "l06c" gets a -48 pixel height
            // offset, which MainGame adds to the back buffer size, so a height of 480 becomes 432.
            if (Android.OS.Build.Device.Trim().Equals("l06c") == true)
            {
                //l06cでは画面の上スペースを消す
                return new Point(0, -48);
            }
            return new Point(0, 0);
        }
        public static bool IsWifiEnabled()
        {
            Android.Net.Wifi.WifiManager wifi =
                (Android.Net.Wifi.WifiManager)EntryPointAndroid.GetActivity().GetSystemService(Android.Content.Context.WifiService); 
            return wifi.IsWifiEnabled;
        }
        /// <summary>
        /// cacheディレクトリを取得
        /// </summary>
        public static String GetCacheFolderName()
        {
            // A fixed label; GetCachePath does not use it and builds its path from the activity's
            // cache directory.
            return "cache";
        }
        /// <summary>
        /// cacheディレクトリのファイルパスを取得
        /// </summary>
        public static String GetCachePath(String FileName = "")
        {
            // Joins the activity's cache directory and the name with "/"; with the default empty
            // name, the result is the directory path ending in a slash.
            return EntryPointAndroid.GetActivity().CacheDir + "/" + FileName;
        }
        public static String GetSaveFolderName()
        {
            return "save";
        }
        public static String GetSavePath(String FileName = "")
        {
            return EntryPointAndroid.GetActivity().FilesDir + "/" + FileName;
        }
        private static String language = null;
        private static ID uid = null;
        /// <summary>
        /// ゲーム起動時が決まったら、Contentの言語を設定する
        /// "en"の場合は固定言語、"auto"の場合はシステムに合わせる
        /// </summary>
        public static String Language
        {
            set
            {
                Environment.language = value;
            }
            get
            {
				// With no value set and LANGUAGE "auto", the current culture's two-letter code is
				// returned on every read without being stored, so culture changes show through.
				// Any other LANGUAGE value is stored and returned from then on, and setting null
				// brings this default back.
				if(Environment.language == null)
				{
					if (GameConfig.LANGUAGE.Equals("auto") == true)
					{
						return 	System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLower();		
					}
					else
					{
						Environment.language = GameConfig.LANGUAGE;	
					} 
				}
                return Environment.language;
            }
        }
        /// <summary>
        /// ゲームが日本語か判断
        /// </summary>
        public static Boolean IsJapanese()
        {
            // Case-sensitive comparison with "ja"; with LANGUAGE "en" and nothing set, it returns
            // false.
            return Environment.Language.Equals("ja");
        }
        public static string Country
        {
            get
            {
                // Drops the first three characters of the culture name, so "en-US" gives "us"; a
                // name shorter than three characters makes Substring throw.
                return System.Globalization.CultureInfo.CurrentCulture.Name.Substring(3).ToLower();
            }
        }
        public static int CPUMhz
        {
            get
            {
                try
                {
                    // The file is opened again on every read, and no value is cached.
                    using (StreamReader sr = new StreamReader(@"/sys/devices/system/cpu/cpu0/cpufreq/cpuinfo_max_freq"))
                    {
                        //最後まで読み込む
                        String read = sr.ReadToEnd();
                        // The file holds the frequency as text; the conversion to an int is done
                        // by Utility.ParseInt.
                        return Utility.ParseInt(read);
                    }
                }
                catch (Exception)
                {
                }
                //取得に失敗した場合は500Mhz'cpu'とみなす
                return 500; 
            }
        }
        public static int MaxCacheSize
        {
            get
            {
                return 512;
            }
        }
        public enum OS { UNKNOW = 0, WINDOWS = 1, ANDROID = 2, IPHONE = 3 }
        public static OS os
        {
            get
            {
                // Always ANDROID, so checks elsewhere for WINDOWS or IPHONE evaluate false.
                return OS.ANDROID;
            }
        }
        /// <summary>
        /// GD037用DeviceID取得
        /// </summary>
        public static ID DeviceID
        {
            get
            {
                if (uid == null)
                {
                    // The ID is built on the first read and reused on later reads. The setter can
                    // replace it, and setting null makes the next read rebuild it from the
                    // telephony and wifi services.
                    uid = new ID();
                    //TelephonyManagerからSIM情報を取得
                    Android.Telephony.TelephonyManager telManager = EntryPointAndroid.GetActivity().GetSystemService(Android.Content.Context.TelephonyService) as Android.Telephony.TelephonyManager;

                    // uuid becomes null here, not the empty string that ID starts with.
                    uid.uuid = null;
                    uid.iccid = telManager.SimSerialNumber;
                    uid.imsi = telManager.DeviceId;
                    
                    Android.Net.Wifi.WifiManager wifi = (Android.Net.Wifi.WifiManager)EntryPointAndroid.GetActivity().GetSystemService(Android.Content.Context.WifiService);
                    Android.Net.Wifi.WifiInfo wifiInf = wifi.ConnectionInfo;
                    uid.mac = wifiInf.MacAddress;
                }

                // deviceid is recomputed on every read from the cached fields: a non-empty iccid
                // gives iccid followed by imsi, so "X" and "Y" give "XY"; otherwise the wifi MAC
                // value is used.
                if (uid.iccid != null && uid.iccid.Length > 0)
                {
                    uid.deviceid = uid.iccid + uid.imsi;
                }
                else
                {
                    //タブレット等SIMがない機種はデバイスIDが決まらないのでMACアドレスを使用
                    uid.deviceid = uid.mac;
                }

                return uid;
            }
            set
            {
                Environment.uid = value;
            }
        }
    }
}
