/*
 * Static helpers used across the engine. Random and Random(min, max) draw from the shared xorshift
 * generator Engine.Random.G, while RandomBetween and RandomInRange draw from the shared
 * PerlinNoise instance, so the two families advance separate state. Other helpers cover tolerant
 * parsing that turns null or bad text into a default, and text checks built on TextManager's
 * character tests. The rest handle file-name splitting, DES string encryption, time conversion and
 * a few Android calls. The only shared state is the two generators and the time zone cached by
 * GetRegionalTime.
 */
using System;
using System.Linq;
using System.Text;

namespace Engine {
    public class Utility {
        public static int Random(int max) {
            return (int)Engine.Random.G.Rand(max);
        }

        public static int Random(int min, int max) {
            return (int)Engine.Random.G.Rand(min, max);
        }

        public static int RandomBetween(int min, int max) {
            return RandomInRange(min, max);
        }

        /// <summary>
        /// Advances the shared PerlinNoise Seed, so neighbouring calls sample neighbouring points
        /// of one noise curve rather than independent draws.
        /// </summary>
        public static int RandomInRange(int min, int max) {
            return Engine.PerlinNoise.RandomInRange(min, max);
        }

        public static void GC() {
            System.GC.Collect(System.GC.MaxGeneration, System.GCCollectionMode.Forced);
            // The second collection reclaims objects whose finalizers ran during
            // WaitForPendingFinalizers.
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect(System.GC.MaxGeneration, System.GCCollectionMode.Forced);
        }

        public static string RemoveControlChars(string text) {
            if (text == null) {
                return string.Empty;
            }

            if (text.Length < 1) {
                return string.Empty;
            }

            var ret = new System.Text.StringBuilder();
            foreach (var c in text.ToCharArray()) {
                var category = char.GetUnicodeCategory(c);
                // Drops control characters such as tab and newline, private-use characters, and
                // both halves of any surrogate pair, so characters outside the basic plane vanish
                // too; a\tb gives ab.
                if (category != System.Globalization.UnicodeCategory.PrivateUse &&
                  category != System.Globalization.UnicodeCategory.Surrogate &&
                  category != System.Globalization.UnicodeCategory.Control) {
                    _ = ret.Append(c);
                }
            }

            return ret.ToString();
        }

        public static int GetDisplayWidth(string s) {
            if (s == null) {
                return 0;
            }

            var res = 0;
            foreach (var c in s.ToCharArray()) {
                // Characters passing the kanji, hiragana or katakana tests count 2 and every other
                // char counts 1, so aあ gives 3; half-width katakana counts 1.
                if (TextManager.IsKanji(c) || TextManager.IsHiragana(c) || TextManager.IsKatakana(c)) {
                    res += 2;
                } else {
                    res += 1;
                }
            }

            return res;
        }

        public static string PadText(string srcText, int totalWidth, char paddingChar = ' ') {
            return srcText;
        }

        public static int FPS(double sec) {
            // Converts seconds to frames at 30 per second, truncating: 1.5 gives 45 and 0.05 gives
            // 1.
            return (int)(sec * 30);
        }

        public static int[] SplitToInts(string str, char word = ':') {
            var texts = str.Split(new[] { word });
            var ints = new int[texts.Length];
            for (var i = 0; i < texts.Length; i++) {
                // Each piece goes through short.Parse, so 12:-3:40 gives {12, -3, 40}. An empty
                // piece, a non-number or a value beyond -32768..32767 throws.
                ints[i] = short.Parse(texts[i]);
            }

            return ints;
        }

        public static string GS(int res) {
            // Formats the number as upper-case hexadecimal, e.g. 255 gives FF.
            var result = res.ToString("X");
            return result;
        }

        public static string GS(int res, params object[] args) {
            var result = GS(res);

            // Maps the printf-style positional markers %1$s to %3$s and %1$d to %3$d onto {0} to
            // {2} before string.Format.
            result = result.Replace("%1$s", "{0}");
            result = result.Replace("%2$s", "{1}");
            result = result.Replace("%3$s", "{2}");

            result = result.Replace("%1$d", "{0}");
            result = result.Replace("%2$d", "{1}");
            result = result.Replace("%3$d", "{2}");

            result = string.Format(result, args);
            return result;
        }

        public static void OpenUrl(string sURL) {
            var uriURL = Android.Net.Uri.Parse(sURL);
            var launchBrowser = new Android.Content.Intent(Android.Content.Intent.ActionView, uriURL);
            // Opens the URL through an Android view intent started from the activity returned by
            // EntryPointAndroid.GetActivity.
            EntryPointAndroid.GetActivity().StartActivity(launchBrowser);
        }

        public static void BuildMailtoUri(string sTitle, string sText) {
            var sURL = "mailto:?Subject=" + sTitle + "&body=" + sText;
        }

        public static int ParseInt(string Str) {
            if (Str == null) {
                return 0;
            }

            return Utility.ParseInt(Str, 0);
        }

        public static short ParseShort(string Str) {
            // The cast keeps the low 16 bits, so 40000 becomes -25536 rather than failing.
            return (short)Utility.ParseInt(Str);
        }

        public static short ParseShort(string Str, int def) {
            return (short)Utility.ParseInt(Str, def);
        }

        public static int ParseInt(string Str, int def) {
            if (Str == null) {
                return def;
            }

            try {
                // Surrounding whitespace is trimmed first; any parse failure, including overflow
                // such as 99999999999, returns def.
                return int.Parse(Str.Trim());
            } catch (System.Exception) {
                return def;
            }
        }

        /// <summary>
        /// Like ParseInt: surrounding whitespace is ignored, and null or unparsable text gives 0.
        /// </summary>
        public static long ParseLong(string Str) {
            if (Str == null) {
                return 0;
            }

            try {
                return long.Parse(Str.Trim());
            } catch (System.Exception) {
                return 0;
            }
        }

        /// <summary>
        /// Digits only, e.g. 2014-05-06 07:08:09 gives "20140506070809".
        /// </summary>
        public static string DateTimeToNumString(System.DateTime time) {
            return time.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Debug check of a text to be shown: one holding control characters is logged.
        /// </summary>
        public static void CheckText(string text) {
            // A null text differs from the empty string RemoveControlChars returns for it, so null
            // is logged too.
            if (text != RemoveControlChars(text)) {
                Log.LogWarning("CheckText: " + text);
            }
        }

        /// <summary>
        /// Debug check before an image is loaded: a path that no content folder holds is logged.
        /// </summary>
        public static void CheckFilePath(string path) {
            try {
                // The path is lower-cased before opening, and the stream is only opened and
                // closed; any exception counts as not found.
                using (FileStore.OpenStream(path.ToLower(), FileStore.FileSearchMode.Image)) {
                }
            } catch (System.Exception) {
                Log.LogWarning("CheckFilePath: " + path);
            }
        }

        public static double ParseDouble(string Str) {
            if (Str == null) {
                return 0;
            }

            return Utility.ParseDouble(Str, 0);
        }

        public static double ParseDouble(string Str, int def) {
            if (Str == null) {
                return def;
            }

            try {
                // double.Parse follows the current culture, so the decimal separator it accepts
                // depends on the device settings.
                return double.Parse(Str.Trim());
            } catch (System.Exception) {
                return def;
            }
        }

        public static void Sleep(int msec) {
            try {
                // Exceptions are swallowed, so an invalid negative value returns at once; -1 means
                // Timeout.Infinite and blocks the thread for good.
                System.Threading.Thread.Sleep(msec);
            } catch (System.Exception) {
            }
        }

        public static string GetExtension(string fileName) {
            if (fileName == null) {
                return null;
            }

            // Uses the last dot anywhere in the string: a.b.png gives png and name. gives an empty
            // string. A name with no dot is returned whole rather than as an empty extension.
            var pos = fileName.LastIndexOf(".");
            if (pos != -1) {
                return fileName.Substring(pos + 1);
            }

            return fileName;
        }

        public static string GetFileNameWithoutExtension(string fileName) {
            if (fileName == null) {
                return null;
            }

            // a.b.png gives a.b and .hidden gives an empty string; a dot inside a directory name
            // counts too.
            var pos = fileName.LastIndexOf(".");
            if (pos != -1) {
                return fileName.Substring(0, pos);
            }

            return fileName;
        }

        public static string EncryptString(string Buffer, string Key) {
            string result;
            try {
                using (var crypt = new System.Security.Cryptography.DESCryptoServiceProvider()) {
                    // DES takes an 8-byte key and IV, so Key must encode to exactly 8 UTF-8 bytes;
                    // any other length throws here and the method returns an empty string.
                    crypt.Key = System.Text.Encoding.UTF8.GetBytes(Key);
                    crypt.IV = System.Text.Encoding.UTF8.GetBytes(Key);
                    // The text is encoded as UTF-16 and the cipher output returned as Base64;
                    // DecryptString undoes both steps with the same Key.
                    var byteBuffer = System.Text.Encoding.Unicode.GetBytes(Buffer);
                    using (var ic = crypt.CreateEncryptor()) {
                        var byteResult = ic.TransformFinalBlock(byteBuffer, 0, byteBuffer.Length);
                        result = System.Convert.ToBase64String(byteResult);
                    }
                }

                return result;
            } catch (System.Exception) {
                return string.Empty;
            }
        }

        public static string DecryptString(string Buffer, string Key) {
            try {
                using (var crypt = new System.Security.Cryptography.DESCryptoServiceProvider()) {
                    crypt.Key = System.Text.Encoding.UTF8.GetBytes(Key);
                    crypt.IV = System.Text.Encoding.UTF8.GetBytes(Key);
                    // Text that is not valid Base64, a different key or a padding mismatch usually
                    // ends in the catch and gives an empty string.
                    var byteBuffer = System.Convert.FromBase64String(Buffer);
                    using (var ic = crypt.CreateDecryptor()) {
                        var byteResult = ic.TransformFinalBlock(byteBuffer, 0, byteBuffer.Length);
                        return System.Text.Encoding.Unicode.GetString(byteResult);
                    }
                }
            } catch (System.Exception) {
                return string.Empty;
            }
        }

        private static System.DateTime epoch = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);

        public static long ToUnixTime(System.DateTime targetTime) {
            // ToUniversalTime treats an Unspecified Kind as local time, and the subtraction
            // ignores the epoch's Kind. Fractional seconds are cut off, so a time 90.9 seconds
            // after the epoch gives 90.
            targetTime = targetTime.ToUniversalTime();
            var elapsedSecs = (targetTime - epoch).TotalSeconds;
            return (long)elapsedSecs;
        }

        private static System.TimeZoneInfo tzi = null;
        private static string tziLanguage = string.Empty;

        public static System.DateTime GetRegionalTime() {
            try {
                // The zone is looked up once and reused until Environment.Language changes;
                // Windows uses its own zone ids, other systems IANA ids.
                if (tzi == null || !tziLanguage.Equals(Environment.Language)) {
                    tziLanguage = Environment.Language;
                    if (Environment.os == Environment.OS.WINDOWS) {
                        if (Environment.IsJapanese()) {
                            tzi = System.TimeZoneInfo.FindSystemTimeZoneById("Tokyo Standard Time");
                        } else {
                            tzi = System.TimeZoneInfo.FindSystemTimeZoneById("Pacific Standard Time");
                        }
                    } else {
                        if (Environment.IsJapanese()) {
                            tzi = System.TimeZoneInfo.FindSystemTimeZoneById("Japan");
                        } else {
                            tzi = System.TimeZoneInfo.FindSystemTimeZoneById("America/Vancouver");
                        }
                    }
                }
                return System.TimeZoneInfo.ConvertTimeFromUtc(System.DateTime.UtcNow, tzi);
            } catch (System.Exception) {
                // If the lookup or conversion fails, a fixed offset is used: +9 hours for
                // Japanese, -8 hours otherwise, with no daylight-saving adjustment.
                if (Environment.IsJapanese()) {
                    var utc = System.DateTime.UtcNow;
                    return utc.AddHours(9);
                } else {
                    return System.DateTime.UtcNow.AddHours(-8);
                }
            }
        }

        public static void Swap<T>(ref T LeftParam, ref T RightParam) {
            var tmpParam = LeftParam;
            LeftParam = RightParam;
            RightParam = tmpParam;
        }

        public static void CopyToClipboard(string str) {
            // Sets the text through the clipboard system service of the activity returned by
            // EntryPointAndroid.GetActivity.
            var cm = (Android.Text.ClipboardManager)EntryPointAndroid.GetActivity().GetSystemService("clipboard");
            cm.Text = str;
        }
    }

};
