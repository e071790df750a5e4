/*
 * Loads localized strings from text files of key,value lines and looks them up by id. The
 * requested language is searched first, then the default set, and as a last resort the id itself
 * is returned. Static helpers test characters against fixed code ranges; they are used here to
 * detect and strip such characters and in Utility to count display width.
 */
namespace Engine {
    public class TextManager {
        private readonly System.Collections.Generic.Dictionary<string, string> localTexts;
        private readonly System.Collections.Generic.Dictionary<string, string> defaultTexts;
        public TextManager(string Lang, string File) {
            localTexts = Read(Lang, File);
            defaultTexts = Read("default", File);
        }

        /// <summary>
        /// Reads text/{Lang}/{File}.txt; a missing file gives an empty table, empty lines are
        /// skipped, and a line that throws is silently dropped.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, string> Read(string Lang, string File) {
            var filenames = FileStore.ReadLines("text/" + Lang + "/" + File + ".txt");
            var texts = new System.Collections.Generic.Dictionary<string, string>();
            if (filenames == null) {
                return texts;
            }
            foreach (var filename in filenames) {
                try {
                    if (filename.Length < 1) {
                        continue;
                    }
                    // Only the first comma separates key from value and later parts are rejoined.
                    // So the line greet, Hello, {0}\nBye with a literal backslash-n gives key
                    // greet and value Hello, {0}, a newline, then Bye. A line with no comma gives
                    // an empty value.
                    var texts1 = filename.Split(',');
                    var result = string.Empty;
                    for (var i = 1; i < texts1.Length; i++) {
                        if (i > 1) {
                            result += ",";
                        }
                        result += texts1[i];
                    }
                    if (Environment.os == Environment.OS.WINDOWS) {
                        _ = texts.ContainsKey(texts1[0].Trim());
                    }
                    // A repeated key overwrites the earlier one, so the last line wins.
                    texts[texts1[0].Trim()] = result.Trim().Replace("\\n", "\n");

                } catch (System.Exception) {
                }
            }

            return texts;
        }

        /*
         * 日本語版と英語版のテキストの相違をチェックする色気。
         */
        public static void CompareTextKeys() {
            const string File = "string";
            const string Lang1 = "ja";
            const string Lang2 = "default";

            var text1 = Read(Lang1, File);
            var language = Environment.Language;
            // Environment.Language is switched to en only for the second read and restored
            // afterwards, so callers see it unchanged.
            Environment.Language = "en";
            var text2 = Read(Lang2, File);
            Environment.Language = language;

            foreach (var key in text1.Keys) {
                _ = text2.ContainsKey(key);
            }

            foreach (var key in text2.Keys) {
                _ = text1.ContainsKey(key);
            }

            Utility2.Log("日本語テキストと英語テキストの比較終了");
        }

        public bool isText(string id) {
            if (localTexts.ContainsKey(id)) {
                return true;
            }
            if (defaultTexts.ContainsKey(id)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Without arguments the text is returned unformatted, so braces in it stay literal; with
        /// arguments, braces that don't match them make string.Format throw FormatException.
        /// </summary>
        public string GetText(string id, params object[] args) {
            var str = FindText(id);

            if (args.Length < 1) {
                return str;
            }

            return string.Format(str, args);
        }

        private string FindText(string id) {
            if (localTexts.ContainsKey(id)) {
                if (App.DEBUG.DebugFlagW) {
                }

                return localTexts[id];
            }

            if (defaultTexts.ContainsKey(id)) {
                if (App.DEBUG.DebugFlagW) {
                }

                return defaultTexts[id];
            }

            // An id found in neither table is returned as is.
            return id;
        }

        public void Reset() {
        }

        public static bool IsHiragana(char c) {
            // Compares the single UTF-16 code unit against fixed ranges; characters outside the
            // basic plane arrive as surrogate halves, which none of the four tests accept.
            return 12353 <= c && c <= 12447 || c == 12540 || c == 12448;
        }

        public static bool IsKatakana(char c) {
            return 12448 <= c && c <= 12543 || 12784 <= c && c <= 12799 || 12441 <= c && c <= 12444;
        }

        public static bool IsHalfwidthKatakana(char c) {
            return 65381 <= c && c <= 65439;
        }

        public static bool IsKanji(char c) {
            return 19968 <= c && c <= 40911 || 63744 <= c && c <= 64255 || 13312 <= c && c <= 19903;
        }

        /// <summary>
        /// True as soon as any character passes one of the four tests; an empty string gives false.
        /// </summary>
        public static bool ContainsDoubleByte(string s) {
            foreach (var c in s) {
                if (IsHiragana(c)) {
                    return true;
                }

                if (IsKatakana(c)) {
                    return true;
                }

                if (IsHalfwidthKatakana(c)) {
                    return true;
                }

                if (IsKanji(c)) {
                    return true;
                }
            }

            return false;
        }

        public static string removeDoubleByte(string source) {
            return removeDoubleByte(source, "");
        }

        /// <summary>
        /// Works one UTF-16 unit at a time, replacing each matching character with replaceText; the
        /// one-argument form passes an empty string, so matches are removed.
        /// </summary>
        public static string removeDoubleByte(string source, string replaceText) {
            var result = "";
            for (var i = 0; i < source.Length; i++) {
                var currentCharacter = source.Substring(i, 1);
                if (ContainsDoubleByte(currentCharacter)) {
                    // 全角
                    result = result + replaceText;
                } else {
                    result = result + currentCharacter;
                }
            }

            return result;
        }

        public static void NotTranslator() {
        }

        private static bool ExceedsWidth(string str) {
            return false;
        }
    }
};
