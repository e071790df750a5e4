using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 通信の共通情報 (API の URL、nonce、ログイン後のユーザー ID とセッションキー) と応答の復号
/// </summary>
public static class NetUtil
{
	private static string apiRequestUrl;
	private static string authRequestorId;
	private static string sessionKey;

	public static string GetApiRequestUrl(string path) {
		return apiRequestUrl + path;
	}

	public static void SetApiRequestUrl(string baseUrl) {
		apiRequestUrl = baseUrl;
	}

	/// <summary>
	/// A fresh value for every request; it also keys the decryption of the reply.
	/// </summary>
	public static string GetNonce() {
		return Guid.NewGuid().ToString("N");
	}

	/// <summary>
	/// The session key after login, "" before.
	/// </summary>
	public static string GetAuthToken() {
		return sessionKey ?? "";
	}

	/// <summary>
	/// The user id after login, null before.
	/// </summary>
	public static string GetAuthRequestorId() {
		return authRequestorId;
	}

	public static void SetAuthRequestorId(string id) {
		authRequestorId = id;
	}

	public static string GetSessionKey() {
		return sessionKey;
	}

	public static void SetSessionKey(string key) {
		sessionKey = key;
	}

	/// <summary>
	/// Base64 of AES-256-CBC (PKCS7), key = SHA-256(secret key), iv = the first 16 bytes of
	/// SHA-256(nonce). Null for null text and for text that does not decrypt.
	/// </summary>
	public static string DecryptString(string key, string nonce, string text) {
		if (text == null) return null;
		try {
			using (Aes aes = Aes.Create()) {
				aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
				byte[] iv = new byte[16];
				Array.Copy(SHA256.HashData(Encoding.UTF8.GetBytes(nonce)), iv, 16);
				return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text), iv));
			}
		} catch (Exception) {
			return null;
		}
	}
}
