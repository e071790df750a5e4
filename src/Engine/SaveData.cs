/*
 * Keeps one SaveData object as the save state and persists its public fields as XML, optionally
 * encrypted. Save writes the plain file and, when EncryptionEnabled is set, encrypts it to the
 * .enc name and deletes the plain copy. Load reverses this: it decrypts to the plain name,
 * deserializes, then deletes that copy again. EncryptionEnabled must match between Save and Load,
 * or Load opens a file that is not there.
 */
namespace Engine {
    [System.Serializable]
    public class SaveData {
        public int testdata;

        public static bool EncryptionEnabled = false;
        private static SaveData singleton = new SaveData();

        private SaveData() {
        }

        /// <summary>
        /// Load and Init replace the object, so a reference taken earlier keeps pointing at the old
        /// data; fetch it again after either call.
        /// </summary>
        public static SaveData GetInstance() {
            return singleton;
        }

        private static string GetFileName() {
            return Environment.GetSavePath("savepublic");
        }

        private static string GetEncryptedFileName() {
            return Environment.GetSavePath("savepublic.enc");
        }

        private static string GetPassword() {
            return "YOUR_SAVE_DATA_PASSWORD";
        }

        public static void Init() {
            singleton = new SaveData();
        }

        public static void Save() {
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(SaveData));
            var stream = new System.IO.FileStream(GetFileName(), System.IO.FileMode.Create);
            serializer.Serialize(stream, singleton);
            stream.Close();
            if (EncryptionEnabled) {
                FileCrypto.EncryptFile(GetFileName(), GetEncryptedFileName(), GetPassword());
                System.IO.File.Delete(GetFileName());
            }
        }

        public static void Load() {
            if (EncryptionEnabled) {
                System.IO.File.Delete(GetFileName());
                FileCrypto.DecryptFile(GetEncryptedFileName(), GetFileName(), GetPassword());
            }
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(SaveData));
            var stream = new System.IO.FileStream(GetFileName(), System.IO.FileMode.Open);
            var data = (SaveData)serializer.Deserialize(stream);
            stream.Close();
            singleton = data;
            if (EncryptionEnabled) {
                System.IO.File.Delete(GetFileName());
            }
        }
    }
};
