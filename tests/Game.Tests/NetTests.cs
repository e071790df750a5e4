/*
 * Tests NetUtil's reply decryption and the way API requests are signed and their replies decoded.
 * Each Answer call takes one request from a TestHost listener and checks its HMAC-SHA1 signature
 * and Target-Server header. It then replies with JSON, either plain or encrypted with the
 * request's own nonce. Dispose closes the listener and clears gameConfigResponseDto, so endpoint
 * flags set in one test never reach the next.
 */
using System;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

[Collection("Game")]
public class NetTests : IDisposable
{
	/// <summary>
	/// The signature check and Encrypt both derive from this key, so it must be the key the client
	/// under test signs and decrypts with.
	/// </summary>
	const string SecretKey = "YOUR_SECRET_KEY";
	readonly HttpListener listener = TestHost.Listen();

	public void Dispose()
	{
		listener.Close();
		App.GameState.gameConfigResponseDto = null;
	}

	[Fact]
	public void DecryptStringGivesNullForNullAndGarbage()
	{
		Assert.Null(NetUtil.DecryptString(SecretKey, "n1", null));
		Assert.Null(NetUtil.DecryptString(SecretKey, "n1", "not base64 !"));
		Assert.Null(NetUtil.DecryptString(SecretKey, "other nonce", Encrypt("{\"a\":1}", "n1")));
		Assert.Equal("{\"a\":1}", NetUtil.DecryptString(SecretKey, "n1", Encrypt("{\"a\":1}", "n1")));
	}

	[Fact]
	public void ConfigReplyComesEncryptedFromASignedRequest()
	{
		// Answer is started before the request, so the listener is already waiting. The
		// synchronous ApiRequest returns only after Answer has replied, which makes reading
		// signed.Result afterwards safe.
		Task<bool> signed = Answer("{\"resultCode\":\"0\",\"encryptionEnableFlag\":false}", true);
		var dto = new Net.Config.GameConfig().ApiRequest();
		Assert.True(signed.Result);
		Assert.Equal("0", dto.resultCode);
		Assert.False(dto.encryptionEnableFlag);
	}

	[Fact]
	public void EndpointFlagSwitchesReplyDecryption()
	{
		// With a fresh config the login reply is read as encrypted. Setting
		// encryptionEnableFlagLogin to false below makes the client read the plain reply instead.
		App.GameState.gameConfigResponseDto = new Net.Config.GameConfigResponseDto();
		Task<bool> signed = Answer("{\"resultCode\":\"0\",\"sessionKey\":\"s1\"}", true);
		Assert.Equal("s1", new Net.User.Login().ApiRequest("uuid", "device").sessionKey);
		Assert.True(signed.Result);

		App.GameState.gameConfigResponseDto.encryptionEnableFlagLogin = false;
		signed = Answer("{\"resultCode\":\"0\",\"sessionKey\":\"s2\"}", false);
		Assert.Equal("s2", new Net.User.Login().ApiRequest("uuid", "device").sessionKey);
		Assert.True(signed.Result);
	}

	// Answers one request; true when it came with a Target-Server header and a valid HMAC-SHA1
	// signature of method, url and oauth_* parameters.
	async Task<bool> Answer(string json, bool encrypt)
	{
		HttpListenerContext c = await listener.GetContextAsync();
		// Collects every key="value" pair from the Authorization header, with values
		// percent-decoded.
		var p = Regex.Matches(c.Request.Headers["Authorization"], "(\\w+)=\"([^\"]*)\"")
			.ToDictionary(m => m.Groups[1].Value, m => Uri.UnescapeDataString(m.Groups[2].Value));
		// The signature base parameters are every pair except oauth_signature, percent-encoded,
		// sorted ordinally and joined with "&".
		string parameters = string.Join("&", p.Where(x => x.Key != "oauth_signature")
			.Select(x => Uri.EscapeDataString(x.Key) + "=" + Uri.EscapeDataString(x.Value)).OrderBy(s => s, StringComparer.Ordinal));
		// GetLeftPart(UriPartial.Path) drops the query, so only scheme, host and path are signed.
		string baseString = c.Request.HttpMethod + "&" + Uri.EscapeDataString(c.Request.Url.GetLeftPart(UriPartial.Path)) + "&" + Uri.EscapeDataString(parameters);
		// The HMAC key is the secret key, "&", and the encoded oauth_token.
		string expected = Convert.ToBase64String(HMACSHA1.HashData(
			Encoding.UTF8.GetBytes(SecretKey + "&" + Uri.EscapeDataString(p["oauth_token"])), Encoding.UTF8.GetBytes(baseString)));
		// The request's oauth_nonce is reused to seed the reply IV, as the client's decryption
		// expects.
		byte[] body = Encoding.UTF8.GetBytes(encrypt ? Encrypt(json, p["oauth_nonce"]) : json);
		c.Response.OutputStream.Write(body, 0, body.Length);
		c.Response.Close();
		// Target-Server only has to be present and non-empty; its value is not checked.
		return p["oauth_signature"] == expected && !string.IsNullOrEmpty(c.Request.Headers["Target-Server"]);
	}

	// The fixed reply cipher: Base64(AES-256-CBC-PKCS7), key SHA-256(secret key), iv SHA-256(nonce)[0..16].
	static string Encrypt(string text, string nonce)
	{
		using Aes aes = Aes.Create();
		aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(SecretKey));
		// Nonces of any length give a 16-byte IV, because only the first 16 of SHA-256's 32 bytes
		// are used.
		byte[] iv = SHA256.HashData(Encoding.UTF8.GetBytes(nonce)).Take(16).ToArray();
		return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv));
	}
}
