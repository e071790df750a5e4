// Stand-in for the Facebook C# SDK (Facebook namespace): the login address and OAuth result parsing work,
// but sign-in is refused: no access token is ever granted and Graph API calls fail with an OAuth error.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook
{
	public class JsonObject : Dictionary<string, object>
	{
	}

	public class JsonArray : List<object>
	{
	}

	public class FacebookOAuthException : Exception
	{
		public FacebookOAuthException(string message) : base(message) { }
	}

	public class FacebookApiEventArgs : EventArgs
	{
		readonly object result;
		public FacebookApiEventArgs(Exception error, object result)
		{
			Error = error;
			this.result = result;
		}

		public Exception Error { get; }
		public object GetResultData() { return result; }
	}

	public class FacebookOAuthResult
	{
		public bool IsSuccess { get; private set; }
		public string Code { get; private set; }
		public string AccessToken { get; private set; }
		public string Error { get; private set; }

		// Reads the parameters of an OAuth redirect address (query and fragment).
		public static bool TryParse(string uriString, out FacebookOAuthResult result)
		{
			result = null;
			if (!Uri.TryCreate(uriString, UriKind.Absolute, out Uri uri))
				return false;
			var values = (uri.Query.TrimStart('?') + "&" + uri.Fragment.TrimStart('#'))
				.Split('&', StringSplitOptions.RemoveEmptyEntries)
				.Select(p => p.Split('=', 2))
				.ToDictionary(p => Uri.UnescapeDataString(p[0]), p => p.Length > 1 ? Uri.UnescapeDataString(p[1]) : string.Empty);
			values.TryGetValue("code", out string code);
			values.TryGetValue("access_token", out string token);
			values.TryGetValue("error", out string error);
			if (code == null && token == null && error == null)
				return false;
			result = new FacebookOAuthResult { Code = code, AccessToken = token, Error = error, IsSuccess = error == null };
			return true;
		}
	}

	public class FacebookOAuthClient
	{
		public string AppId { get; set; }
		public string AppSecret { get; set; }
		public event EventHandler<FacebookApiEventArgs> ExchangeCodeForAccessTokenCompleted;

		public Uri GetLoginUrl(IDictionary<string, object> parameters)
		{
			var query = new Dictionary<string, object>(parameters) { ["client_id"] = AppId, ["redirect_uri"] = "https://www.facebook.com/connect/login_success.html" };
			return new Uri("https://www.facebook.com/dialog/oauth?" + string.Join("&", query.Select(p => p.Key + "=" + Uri.EscapeDataString(Convert.ToString(p.Value)))));
		}

		// Sign-in is refused: the exchange completes with an OAuth error and no token.
		public void ExchangeCodeForAccessTokenAsync(string code)
		{
			ExchangeCodeForAccessTokenCompleted?.Invoke(this, new FacebookApiEventArgs(new FacebookOAuthException("Sign-in is not available."), null));
		}
	}

	public class FacebookClient
	{
		public FacebookClient(string accessToken)
		{
		}

		// No token is ever granted, so the Graph API answers every call with an OAuth error.
		public object Get(string path, object parameters) { throw new FacebookOAuthException("Invalid OAuth access token."); }
		public object Post(string path, object parameters) { throw new FacebookOAuthException("Invalid OAuth access token."); }
	}
}
