/*
 * Static helpers for key input, logging and data files. The key, log, initialize, file and
 * directory members here return fixed values or have empty bodies: IsKeyDown returns false,
 * ContainsFile false and GetFiles null. ExportJapaneseStrings walks an XML cache file, appends
 * each node name or value that holds double-byte text to a UTF-8 list, then opens that list.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

using Microsoft.Xna.Framework.Input;

using Engine;
using System.Diagnostics;
using System.Runtime;


namespace Engine
{
    public static class Utility2
    {
        #region キー入力
        public static bool IsKeyDown(Keys vkey)
        {
            // Casts the key enum to int and defers to the int overload.
            return IsKeyDown((int)vkey);
        }
        public static bool IsKeyDown(int vkey)
        {
            return false;
        }
        #endregion
        #region デバッグ出力
        public static void Log(String s)
        {
            
        }
        public static void LogException(Exception e)
        {
        }
        #endregion

        #region マスターデータの日本語を抽出する
        public static void ExportJapaneseStrings()
        {
            // The path is built with a backslash under the current directory, and the writer
            // appends, so repeated runs add to the same list.
            String file = System.Environment.CurrentDirectory + "\\英語版マスターデータに含まれる日本語リスト.txt";
            using (StreamWriter sw = new StreamWriter(file, true, Encoding.UTF8))
            {
                using (XmlTextReader reader = new XmlTextReader(@"en_cache/mastercache.xml"))
                {
                    // A null resolver keeps the reader from loading external resources.
                    reader.XmlResolver = null;
                    while (reader.Read())
                    {
                        // The name and the value of every node are each checked and written
                        // separately when they hold double-byte characters.
                        WriteIfJapanese(reader.Name, sw);
                        WriteIfJapanese(reader.Value, sw);
                    }
                }
            }
            // Opens the finished list with the system's default handler for the file.
            System.Diagnostics.Process.Start(file);
        }
        #endregion
        #region WriteIfJapanese
        private static void WriteIfJapanese(String s, StreamWriter sw)
        {
            if (TextManager.ContainsDoubleByte(s))
            {
                // Trimmed before writing, one entry per line.
                sw.WriteLine(s.Trim());
            }
        }
        #endregion

        #region Initialize
        public static void Initialize()
        {
            return;
        }
        #endregion
        #region CheckData
        public static void CheckData(bool datacheck = false)
        {
            return;
        }
        #endregion
        #region ContainsFile
        public static bool ContainsFile(String[] files, String item)
        {
            return false;
        }
        #endregion
        #region GetFiles
        public static String[] GetFiles(String stRootPath, String stPattern)
        {
            return null;
        }
        #endregion
        #region ClearDirectory
        public static void ClearDirectory(String stDirPath)
        {
        }

        private static void ClearDirectory(System.IO.DirectoryInfo hDirectoryInfo)
        {
        }
        #endregion
        #region Flush
        public static void Flush()
        {
        }
        #endregion

    }
}
