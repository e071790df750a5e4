using System;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Net.Manage;

/// <summary>
/// 認証付き通信: OAuth 1.0 形式の Authorization ヘッダー (HMAC-SHA1) を付けて POST し、応答を返す
/// </summary>
public class Auth
{
	protected string method;
	protected string url;
	protected string appId;
	protected string nonce;
	protected string version;
	protected string token;
	protected string secretKey;
	protected string postData;
	protected string encryptName;
	protected bool compulsionEncrypt;

	public void SetMethod(string method) {
		this.method = method;
	}

	public void SetUrl(string url) {
		this.url = url;
	}

	public void SetAppId(string appId) {
		this.appId = appId;
	}

	public void SetAuthNonce(string nonce) {
		this.nonce = nonce;
	}

	public string GetAuthNonce() {
		return nonce;
	}

	public void SetAuthVersion(string version) {
		this.version = version;
	}

	public void SetAuthToken(string token) {
		this.token = token;
	}

	public void SetSecretKey(string secretKey) {
		this.secretKey = secretKey;
	}

	public string GetSecretKey() {
		return secretKey;
	}

	/// <summary>
	/// The reply is encrypted when the loaded game config has encryptionEnableFlag and
	/// encryptionEnableFlag + name on; a name without such a flag is never encrypted.
	/// </summary>
	public void EncryptModeOn(string name) {
		encryptName = name;
	}

	/// <summary>
	/// The reply is encrypted whatever the game config says.
	/// </summary>
	public void CompulsionEncryptModeOn() {
		compulsionEncrypt = true;
	}

	public void SetPostData(string postData) {
		this.postData = postData;
	}

	/// <summary>
	/// OAuth oauth_consumer_key, oauth_nonce, oauth_signature_method, oauth_timestamp, oauth_token,
	/// oauth_version and oauth_signature = Base64(HMAC-SHA1(pct(secret key) &amp; pct(token),
	/// METHOD &amp; pct(url without query) &amp; pct(the sorted k=v of the oauth_* and query parameters))).
	/// </summary>
	public string GetAuthorization() {
		string[][] oauth = {
			new[] { "oauth_consumer_key", appId },
			new[] { "oauth_nonce", nonce },
			new[] { "oauth_signature_method", Common.SignatureMethod },
			new[] { "oauth_timestamp", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString() },
			new[] { "oauth_token", token },
			new[] { "oauth_version", version },
		};
		string[] parts = url.Split(new[] { '?' }, 2);
		var query = parts.Length < 2 ? new string[0][] : parts[1].Split('&').Select(p => p.Split(new[] { '=' }, 2)).Select(p => new[] { Uri.UnescapeDataString(p[0]), p.Length < 2 ? "" : Uri.UnescapeDataString(p[1]) }).ToArray();
		string parameters = string.Join("&", oauth.Concat(query).Select(p => Pct(p[0]) + "=" + Pct(p[1])).OrderBy(p => p, StringComparer.Ordinal));
		string baseString = method.ToUpperInvariant() + "&" + Pct(parts[0]) + "&" + Pct(parameters);
		string signature = Convert.ToBase64String(HMACSHA1.HashData(Encoding.UTF8.GetBytes(Pct(secretKey) + "&" + Pct(token)), Encoding.UTF8.GetBytes(baseString)));
		return "OAuth " + string.Join(", ", oauth.Append(new[] { "oauth_signature", signature }).Select(p => p[0] + "=\"" + Pct(p[1]) + "\""));
	}

	/// <summary>
	/// POSTs the data with the Authorization and Target-Server headers and returns the reply,
	/// decrypted when its encryption is on. A failed connection throws WebException.
	/// </summary>
	public virtual string AuthRequest() {
		string text = Post();
		return IsEncrypted() ? NetUtil.DecryptString(secretKey, nonce, text) : text;
	}

	protected string Post() {
		NetManageInterface net = NetFactory.GetInstance(NetFactory.HTTP_WEB_REQUEST);
		net.addHeader("Authorization", GetAuthorization());
		net.addHeader("Target-Server", Share.ProductType);
		net.addPostDataByte(postData);
		net.PostRequest(url);
		return net.GetText();
	}

	private bool IsEncrypted() {
		if (compulsionEncrypt) return true;
		Net.Config.GameConfigResponseDto config = App.GameState.gameConfigResponseDto;
		if (config == null || encryptName == null || !config.encryptionEnableFlag) return false;
		FieldInfo flag = typeof(Net.Config.GameConfigResponseDto).GetField("encryptionEnableFlag" + encryptName);
		return flag != null && (bool)flag.GetValue(config);
	}

	private static string Pct(string value) {
		return Uri.EscapeDataString(value ?? "");
	}
}
