/// <summary>
/// Compile-time constants shared by the API clients; their constructors pass AppId, AuthVersion and
/// SecretKey into each Auth object they configure.
/// </summary>
internal class Common
{
	public const string AppId = "YOUR_APP_ID";
	public const string SignatureMethod = "HMAC-SHA1";
	public const string AuthVersion = "1.0";
	public const string SecretKey = "YOUR_SECRET_KEY";
	public const string ClientKey = "YOUR_CLIENT_KEY";
	public const string ApiVersion = "v2";
	
	public const int FRIEND_POINT_FOR_VISITOR = 5;
	public const int FRIEND_POINT_BY_LIKE = 10;
}
