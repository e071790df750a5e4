/*
 * Keeps player settings and cached server data in one shared instance, written to and read from
 * the save directory with XmlSerializer. WriteSave serializes to a temporary file named from the
 * tick count and, when encryption is on, encrypts it with FileCrypto into a second temporary file.
 * It then copies the result over the save file and deletes the temporaries. Load reverses this
 * when a save exists and replaces the shared instance, so references taken from GetInstance before
 * a load keep the old object. Init and DeleteSave replace it with fresh defaults.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Serialization;
using Net;

namespace App {
    [Serializable]
    public class SaveCache {
        public bool UseSE = true;
        public bool UseBGM = true;
        public int StageChallengeMaxID = -1;
        /// <summary>
        /// Being static, this is not written into the saved XML. It also picks the .enc or .xml
        /// file name, so changing it switches which file Load and SaveFileExists look at.
        /// </summary>
        public static bool UseEncryption = true;
        public DateTime created_at;
        public string uuid;
        public int gameMoney;
        public int chargeMoney;
        public int user_id;
        public string searchUserId;
        public DateTime renamed_at;
        public int helper_character_position;
        public int friends_new;
        public int friends_now;
        public bool sendKitty;
        public bool sendFriend;
        /// <summary>
        /// Ten sort slots, each -1 until set; PossessionScreen reads index 6.
        /// </summary>
        public int[] sortNumberSave = new int[10];
        public string beforeLoginDay;
        public bool AndroidFlag;
        public bool isStageGatyaClear;
        public List<PaymentRecord> PaymentResultSaveList = new List<PaymentRecord>();

        public Net.Friend.PendingFriendListResponseDto pending = new Net.Friend.PendingFriendListResponseDto();
        public Net.Mail.MailListResponseDto mail = new Net.Mail.MailListResponseDto();

        public List<Net.Friend.FavoriteResultFriendRequestDto> friend_favorite = new List<Net.Friend.FavoriteResultFriendRequestDto>();
        public List<Net.Friend.FavoriteResultFriendRequestDto> kitty_favorite = new List<Net.Friend.FavoriteResultFriendRequestDto>();
        public List<string> PendingMessages = new List<string>();
        public List<FooterScreen.HELPLIST> HelpList = new List<FooterScreen.HELPLIST>();
        public bool ShowHelp = true;
        public string FacebookAccessToken = string.Empty;

        private SaveCache() {
            helper_character_position = 3;
            // -1 marks a sort slot that was never chosen; readers map it to a default, as
            // PossessionScreen does with 0.
            for (int i = 0; i < 10; i++) {
                sortNumberSave[i] = -1;
            }
        }

        public static SaveCache GetInstance() {
            return singleton;
        }

        static string GetFileName() {
            return (UseEncryption ? Engine.Environment.GetSavePath("savecache.enc") : Engine.Environment.GetSavePath("savecache.xml"));
        }

        static string GetEncryptionKey() {
            // Scrambling and then unscrambling with the same word returns the key used by
            // FileCrypto; save and load must use the same key.
            return Engine.Utility.DecryptString(Engine.Utility.EncryptString("SAVE_ENCRYPTION_KEY_PLACEHOLDER", "absolute"), "absolute");
        }

        /// <summary>
        /// With DTD processing prohibited, a save file containing a DTD makes deserialization throw
        /// instead of processing it.
        /// </summary>
        static XmlReader CreateSafeReader(TextReader reader) {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            return XmlReader.Create(reader, settings);
        }

        public static void Init() {
            singleton = new SaveCache();
        }

        /// <summary>
        /// Any failure while writing is swallowed, so the caller cannot tell whether the save
        /// happened.
        /// </summary>
        public static void Save() {
            try {
                WriteSave();
            } catch (Exception) {
                //何もしない
            }
        }

        /// <summary>
        /// Tries up to ten times and stops after the first write that does not throw; if all ten
        /// attempts fail, nothing is reported.
        /// </summary>
        public static void SaveWithRetry() {
            for (int i = 0; i < 10; i++) {
                try {
                    WriteSave();
                    break;
                } catch (Exception) {
                }
            }
        }

        public static void WriteSave() {
            // The Android flag is refreshed before serializing so the written file carries the
            // current value.
            if (Engine.Environment.os == Engine.Environment.OS.ANDROID) {
                singleton.AndroidFlag = Achievements.IsAvailable();
            }

            // The real save file is only overwritten by the copy after serializing, and encrypting
            // when enabled, have succeeded. An exception before that point leaves the previous
            // save in place.
            string filenameTemp = Engine.Environment.GetSavePath(System.Environment.TickCount.ToString());
            using (StreamWriter writer = new StreamWriter(filenameTemp, false, Encoding.UTF8)) {
                XmlSerializer serializer = new XmlSerializer(typeof(SaveCache));
                serializer.Serialize(writer, singleton);
            }
            if (UseEncryption) {
                string secureFileNameTemp = Engine.Environment.GetSavePath(System.Environment.TickCount + ".enc");
                Engine.FileCrypto.EncryptFile(filenameTemp, secureFileNameTemp, GetEncryptionKey());
                System.IO.File.Copy(secureFileNameTemp, GetFileName(), true);
                System.IO.File.Delete(filenameTemp);
                System.IO.File.Delete(secureFileNameTemp);
            } else {
                System.IO.File.Copy(filenameTemp, GetFileName(), true);
                System.IO.File.Delete(filenameTemp);
            }
        }

        public static void Load() {
            // Without a save file the current instance is left as it is.
            if (SaveFileExists()) {
                if (UseEncryption) {
                    string secureFileName = Engine.Environment.GetSavePath(System.Environment.TickCount.ToString());
                    // A leftover file with the same temporary name is removed before decrypting
                    // into it.
                    if (System.IO.File.Exists(secureFileName)) {
                        System.IO.File.Delete(secureFileName);
                    }

                    Engine.FileCrypto.DecryptFile(GetFileName(), secureFileName, GetEncryptionKey());

                    XmlSerializer serializer = new XmlSerializer(typeof(SaveCache));
                    using (StreamReader reader = new StreamReader(secureFileName, Encoding.UTF8)) {
                        // The decrypted XML replaces the shared instance; exceptions from
                        // decrypting or parsing are not caught here and reach the caller.
                        singleton = (SaveCache)serializer.Deserialize(CreateSafeReader(reader));
                    }
                    System.IO.File.Delete(secureFileName);

                } else {

                    XmlSerializer serializer = new XmlSerializer(typeof(SaveCache));
                    using (StreamReader reader = new StreamReader(GetFileName(), Encoding.UTF8)) {
                        singleton = (SaveCache)serializer.Deserialize(CreateSafeReader(reader));
                    }
                }
            }
        }

        public static bool SaveFileExists() {
            return System.IO.File.Exists(GetFileName());
        }

        public static void DeleteSave() {
            try {
                // File.Delete does not throw for a missing file; any other failure is ignored, and
                // the instance is still reset by Init.
                System.IO.File.Delete(GetFileName());
            } catch (Exception e) {
                //何もしない
            }
            Init();
        }

        /// <summary>
        /// Created with defaults when the class is first used, so GetInstance returns an instance
        /// even before Init or Load runs.
        /// </summary>
        private static SaveCache singleton = new SaveCache();

        /// <summary>
        /// One payment entry, kept in PaymentResultSaveList and saved together with the rest of the
        /// cache.
        /// </summary>
        public struct PaymentRecord
        {
            public int paymentId;
            public int amount;
            public string receipt;
            public string productId;
            public string transactionId;
            public string signedData;
            public string signature;
            public string ItemName;
        }
    }
}
