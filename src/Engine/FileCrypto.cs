/*
 * Encrypts and decrypts whole files with a Rijndael cipher whose key and IV come from the password
 * alone. DeriveKeyAndIv runs PBKDF2 over the password with a fixed salt, so the same password
 * always yields the same key and IV. That lets DecryptFile undo EncryptFile with nothing extra
 * stored in the file. Both methods copy through a CryptoStream in 1024-byte chunks.
 */
namespace Engine {
    public class FileCrypto {
        /// <summary>
        /// Sizes arrive in bits and are divided by 8; with the RijndaelManaged defaults of 256-bit
        /// keys and 128-bit blocks this yields 32 key bytes and 16 IV bytes.
        /// </summary>
        public static void DeriveKeyAndIv(string password, int keySize, out byte[] key, int blockSize, out byte[] iv) {
            var salt = System.Text.Encoding.UTF8.GetBytes("saltは必ず8バイト以上");
            var rfc2898 = new System.Security.Cryptography.Rfc2898DeriveBytes(password, salt) {
                IterationCount = 1000
            };
            // Key and IV are read from one continuing PBKDF2 stream, so the IV is the bytes after
            // the key; reading them in the other order changes both and existing files no longer
            // decrypt.
            key = rfc2898.GetBytes(keySize / 8); // バイト単位で指定
            iv = rfc2898.GetBytes(blockSize / 8); // バイト単位で指定
        }
        /// <summary>
        /// ファイルを暗号化する
        /// </summary>
        /// <param name="sourceFile">暗号化するファイル名</param>
        /// <param name="destFile">暗号化後のファイル名</param>
        /// <param name="password">パスワード</param>
        public static void EncryptFile(string sourceFile, string destFile, string password) {
            //RijndaelManagedオブジェクトを作成
            using (var rijndael = new System.Security.Cryptography.RijndaelManaged()) {
                //暗号化キーの作成
                FileCrypto.DeriveKeyAndIv(password,
                    rijndael.KeySize, out var key,
                    rijndael.BlockSize, out var iv);

                rijndael.Key = key;
                rijndael.IV = iv;


                //暗号化する
                using (var destStream = new System.IO.FileStream(destFile,
                    System.IO.FileMode.Create, System.IO.FileAccess.Write)) {
                    using (var encryptor = rijndael.CreateEncryptor()) {
                        // Streams close innermost first, so the CryptoStream is disposed before
                        // destStream and writes its final padded block into the still-open file;
                        // an empty source still produces one padding block.
                        using (var encStream = new System.Security.Cryptography.CryptoStream(
                            destStream, encryptor,
                            System.Security.Cryptography.CryptoStreamMode.Write)) {
                            using (var sourceStream = new System.IO.FileStream(sourceFile,
                                System.IO.FileMode.Open, System.IO.FileAccess.Read)) {
                                byte[] buffer = new byte[1024];
                                int readSize;
                                while ((readSize = sourceStream.Read(buffer, 0, buffer.Length)) > 0) {
                                    encStream.Write(buffer, 0, readSize);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// ファイルを復号化する
        /// </summary>
        /// <param name="sourceFile">復号化するファイル名</param>
        /// <param name="destFile">復号化後のファイル名</param>
        /// <param name="password">パスワード</param>
        public static void DecryptFile(string sourceFile, string destFile, string password) {
            // The key size, block size and derivation must match EncryptFile exactly, or the
            // output is garbage or the padding check fails.
            var rijndael = new System.Security.Cryptography.RijndaelManaged();
            //暗号化キーの作成
            FileCrypto.DeriveKeyAndIv(password,
                rijndael.KeySize, out var key,
                rijndael.BlockSize, out var iv);

            rijndael.Key = key;
            rijndael.IV = iv;

            //復号化する
            using (var sourceStream = new System.IO.FileStream(sourceFile,
                System.IO.FileMode.Open, System.IO.FileAccess.Read)) {
                using (var decryptor = rijndael.CreateDecryptor()) {
                    using (var encStream = new System.Security.Cryptography.CryptoStream(
                        sourceStream, decryptor,
                        System.Security.Cryptography.CryptoStreamMode.Read)) {
                        using (var destStream = new System.IO.FileStream(destFile,
                            System.IO.FileMode.Create, System.IO.FileAccess.Write)) {
                            byte[] buffer = new byte[1024];
                            int readSize;
                            // A wrong password usually surfaces as a CryptographicException on the
                            // last read or on disposal, when padding is checked; by then destFile
                            // exists and may hold partial output.
                            while ((readSize = encStream.Read(buffer, 0, buffer.Length)) > 0) {
                                destStream.Write(buffer, 0, readSize);
                            }
                        }
                    }
                }
            }
        }
    }
};
