/*
 * Debug logging helpers for the engine. Every void method carries Conditional("DEBUG"), so its
 * calls are dropped from callers compiled without the DEBUG symbol. AddError formats a report,
 * copies it to the clipboard and passes it to Log.AddError, and also sends 重大 reports to
 * Utility2.Log. LOGFILE writes lines through one shared, auto-flushing writer in the cache
 * directory. DumpObjectFields checks GameConfig.BUILD at run time instead and returns an empty
 * string unless it is DEBUG.
 */
using System;
using System.Diagnostics;
using Android.Content.Res;
using System.Text;
using System.IO;

namespace Engine
{
    static class LOG
    {
        public enum ErrorCategory { 不明 = 0, プログラム = 1, データ = 2, 画像 = 3, サーバーの通信結果 = 4, マスターデータ = 5 };
        public enum ErrorSeverity { 報告 = 0, 軽微 = 1, 重大 = 2 };

        public const String LOGFILE_CONNECT_SPEED = "log_connect_speed.txt";

        /// <summary>
        /// Converts milliseconds to seconds with three decimals, and the 秒 in the format is copied
        /// literally: 1500 gives "1.500秒" and 42 gives "0.042秒".
        /// </summary>
        public static String mirisecond2String(long val) {return (val / 1000.0).ToString("0.000秒"); }

        /// <summary>
        /// Opened by the first LOGFILE call and reused by every later call; AutoFlush sends each
        /// line to the file as soon as it is written.
        /// </summary>
        private static System.IO.StreamWriter LOGFILEStreamWriter;

        private static long LOGFILE_CONNECT_SPEED_TICK;

        
        [Conditional("DEBUG")]
        public static void LOGCONNECTBENCH(Boolean Start, String s = null, params Object[] args)
        {
            if (Start == true){
                LOGFILE_CONNECT_SPEED_TICK = System.Environment.TickCount - 1;
            }
        }
        [Conditional("DEBUG")]
        public static void LOGFILE(String filename, String s, params Object[] args)
        {
            try
            {
                // Every failure here, whether a bad format string or a file that cannot be opened,
                // lands in the empty catch, so logging never throws into the caller.
                if (args.Length >= 1)
                    s = String.Format(s, args);
                if (LOGFILEStreamWriter == null)
                {
                    LOGFILEStreamWriter = new StreamWriter(Environment.GetCachePath(filename));
                    LOGFILEStreamWriter.AutoFlush = true;
                }
                LOGFILEStreamWriter.WriteLine(s);
            }
            catch(Exception)
            {
            }
        }
        [Conditional("DEBUG")]
        public static void log (String s,params Object[] args)
        {
        }

        [Conditional("DEBUG")]
        public static void AddError(ErrorCategory et, ErrorSeverity LV, String Text, params Object[] args)
        {

            String s = Text;
            // Formatting runs only when arguments are passed, so text with literal braces and no
            // arguments is kept as is instead of throwing FormatException.
            if(args.Length >= 1)
                s = String.Format(s, args);
            // The category and severity reach Log.AddError as their enum names, for example "データ"
            // and "軽微".
            Utility.CopyToClipboard(s);
            Log.AddError(et.ToString(), LV.ToString(), s);

            if (LV == ErrorSeverity.重大)
            {
                Utility2.Log(s);
            }
        }

        /// <summary>
        /// LINQなどの変換エラー対策で文字列に変換する場合は、
        /// ここを通してね ※public
        /// </summary>
        /// <param name="text"></param>
        [Conditional("DEBUG")]
        public static void LogCallerTrace(String text)
        {
            //Windows環境のみ行数を明示
            if (Engine.Environment.os == Environment.OS.WINDOWS && Environment.IsJapanese() == false && TextManager.ContainsDoubleByte(text))
            {
                // Runs only on Windows, for non-Japanese games, when the text holds double-byte
                // characters; Environment.os returns ANDROID, so the block is skipped. The trace
                // is cut from the get_StackTrace frame up to the first frame marked Microsoft, and
                // a heading line is put in front.
                String s = System.Environment.StackTrace;
                int start = s.IndexOf("場所 System.Environment.get_StackTrace()");
                int end = s.IndexOf("場所 Microsoft");
                s = System.Environment.NewLine + "※場所の検討をつけるための参考情報" + System.Environment.NewLine + s.Substring(start, (end - start));
            }
        }

        /// <summary>
        /// LINQなどの変換エラー対策をunionしたIEnumerable<Object型>やIEnumerable<String>
        /// を渡すとログ表示してくれる ※public
        /// </summary>
        [Conditional("DEBUG")]
        public static void LogItems(System.Collections.IEnumerable obj)
        {
            // Enumerating the sequence runs any deferred LINQ query behind it, so conversion
            // errors surface here even though the loop body is empty.
            foreach (Object o in obj)
            {
            }
        }

        [Conditional("DEBUG")]
        public static void LogObject(Object obj)
        {
        }




        /// <summary>
        /// Classの中身をログに出力する
        /// </summary>
        public static String DumpObjectFields(Object obj)
        {
            //GD006 デバッグビルドのみ
            if (GameConfig.BUILD == GameConfig.BuildKind.DEBUG)
            {
                // Makes two passes over the public fields: the first finds column widths for name,
                // type and value text, and the second writes one padded "name - value - type" line
                // per field, with NULL for a null value.
                StringBuilder builder = new StringBuilder();
                Type type = obj.GetType();
                System.Reflection.FieldInfo[] fields = type.GetFields();
                Int32[] widths = new Int32[3] { 0, 0, 0 };
                foreach (System.Reflection.FieldInfo field in fields)
                {
                    if(Utility.GetDisplayWidth(field.Name) > widths[0])
                        widths[0] = field.Name.Length;
                    if (Utility.GetDisplayWidth(field.FieldType + "") > widths[1])
                        widths[1] = field.FieldType.ToString().Length;
                    if (field.GetValue(obj) != null && Utility.GetDisplayWidth(field.GetValue(obj).ToString()) > widths[2])
                        widths[2] = field.GetValue(obj).ToString().Length;
                }
                foreach (System.Reflection.FieldInfo field in fields)
                {
                    if (field.GetValue(obj) == null)
                    {
                        builder.AppendLine(Utility.PadText(field.Name, widths[0]) + " - " + Utility.PadText("NULL", widths[2]) + " - " + Utility.PadText(field.FieldType + "", widths[1]));
                    }
                    else
                    {
                        builder.AppendLine(Utility.PadText(field.Name, widths[0]) + " - " + Utility.PadText(field.GetValue(obj).ToString(), widths[2]) + " - " + Utility.PadText(field.FieldType + "", widths[1]));
                    }
                }
                return builder + "";
            }
            return String.Empty;
        }
    }
}
