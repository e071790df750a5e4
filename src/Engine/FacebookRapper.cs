/*
 * Wraps the Facebook C# SDK for login, posting and reading friends, keeping the access token in
 * App.SaveCache. GetLoginPageURL builds the login address, and SetOauthURL trades the code from
 * the landing address for a token through an asynchronous callback. Post and GetFriendList read
 * the cached token on each call and return early when it is empty. APIErrorCheck clears the token
 * on an OAuth error, so later calls act as logged out.
 */
using Facebook;
using System;
using System.Collections.Generic;

namespace Engine
{
	public class FacebookRapper
	{
		public static string AppId = "YOUR_APP_ID";
		public static string AppSecret = "YOUR_APP_SECRET";

		/// <summary>
		/// Filled by GetFriendList; a field whose key is absent from the friend's JSON stays null.
		/// </summary>
		public class Friend
		{
			public string id;
			public string name;
			public string gender;
			public string picture;
		}

		/// <summary>
		/// Requests an authorization code rather than a token, which is why SetOauthURL must later
		/// exchange it.
		/// </summary>
		public static string GetLoginPageURL()
		{
			var oauth = new FacebookOAuthClient();
			oauth.AppId = AppId;
			oauth.AppSecret = AppSecret;
			var loginUrlParams = new Dictionary<string, object>();
			loginUrlParams["response_type"] = "code";
			loginUrlParams["scope"] = ("status_update,read_friendlists");
			return oauth.GetLoginUrl(loginUrlParams).ToString();
		}

		/// <summary>
		/// True only when the address parses as an OAuth result reporting success; a denial, an
		/// unrelated address or a parse exception all give false.
		/// </summary>
		public static bool isOauthURL(string OauthURL)
		{
			try
			{
				FacebookOAuthResult result;
				if (FacebookOAuthResult.TryParse(OauthURL, out result) && result.IsSuccess)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Returns at once; the token is stored only when the completion handler runs, so
		/// isAccessToken stays false until then.
		/// </summary>
		public static void SetOauthURL(String OauthURL)
		{
			FacebookOAuthResult result;
			if (FacebookOAuthResult.TryParse(OauthURL, out result) && result.IsSuccess)
			{
				var oauth = new FacebookOAuthClient();
				oauth.AppId = AppId;
				oauth.AppSecret = AppSecret;
				string access_code = result.Code;
				oauth.ExchangeCodeForAccessTokenCompleted += new System.EventHandler<FacebookApiEventArgs>(oauthClient_ExchangeCodeForAccessTokenCompleted);
				oauth.ExchangeCodeForAccessTokenAsync(access_code);
			}
		}

		public static void Post(string Message, string LinkURL = null, string PictureURL = null)
		{
			if (!isAccessToken() ) return;
			try
			{
				var fb = new FacebookClient(AccessToken());
				var parameters = new Dictionary<string, object>();
				parameters["link"] = (@"http://homepage.example/games/");
				parameters["name"] = ("name");
				parameters["caption"] = ("caption");
				parameters["description"] = ("description");
				var result = (JsonObject)fb.Post("/me/feed", parameters);
			}
			catch (Exception e)
			{
				APIErrorCheck(e);
			}
		}

		public static List<Friend> GetFriendList()
		{
			if (!isAccessToken())
			{
				return new List<Friend>();
			}
			List<Friend> friendlist = new List<Friend>();
			try
			{
				var fb = new FacebookClient(AccessToken());
				var parameters = new Dictionary<string, object>();
				var result = (JsonObject)fb.Get("/me/friends".Trim(), null);

				// Each top-level value that is a JsonArray is treated as a list of friend objects;
				// other values are skipped.
				foreach (var key in result.Values)
				{
					if (key.GetType() == typeof(JsonArray))
					{
						foreach (var key2 in (JsonArray)key)
						{
							if (key2.GetType() == typeof(JsonObject))
							{
								JsonObject result2 = (JsonObject)key2;
								// Both arrays are filled in enumeration order, so Keys[i] and
								// Values[i] describe the same property.
								string[] Keys = new string[result2.Keys.Count];
								string[] Values = new string[result2.Values.Count];
								int num = 0;
								foreach (var obj in result2.Keys)
								{
									Keys[num] = obj.ToString();
									num++;
								}
								num = 0;
								foreach (var Val in result2.Values)
								{
									// A nested object is reduced to one string: each inner value
									// is cast to JsonObject and the last value containing "http"
									// is kept. With no match Values[num] stays null; a non-object
									// inner value throws, and the catch returns the friends
									// gathered so far.
									if (Val.GetType() == typeof(JsonObject))
									{
										foreach (JsonObject Val1 in ((JsonObject)Val).Values)
										{
											foreach (var o3 in Val1.Values)
											{
												if (o3.ToString().IndexOf("http") >= 0)
												{
													Values[num] = o3.ToString();
												}
											}
										}
									}
									else
									{
										Values[num] = Val.ToString();
									}
									num++;
								}
								Friend fn = new Friend();
								for (int i = 0; i < Keys.Length; i++)
								{
									if (Keys[i].Equals("id"))
									{
										fn.id = Values[i];
									}
									if (Keys[i].Equals("name"))
									{
										fn.name = Values[i];
									}
									if (Keys[i].Equals("gender"))
									{
										fn.gender = Values[i];
									}
									if (Keys[i].Equals("picture"))
									{
										fn.picture = Values[i];
									}
								}
								friendlist.Add(fn);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				APIErrorCheck(e);
			}
			return friendlist;
		}

		/// <summary>
		/// Compares the exact type, so subclasses do not match; other exceptions are swallowed.
		/// </summary>
		static void APIErrorCheck(Exception e)
		{
			if (e.GetType() == typeof(FacebookOAuthException))
			{
				App.SaveCache.GetInstance().FacebookAccessToken = string.Empty;
				App.SaveCache.Save();
			}

		}



		static string AccessToken()
		{
			return App.SaveCache.GetInstance().FacebookAccessToken;
		}

		public static bool isAccessToken()
		{
			if (App.SaveCache.GetInstance().FacebookAccessToken == null) return false;
			if (App.SaveCache.GetInstance().FacebookAccessToken.Length < 1) return false;

			return true;
		}

		/// <summary>
		/// A result that is not a dictionary leaves the cache unchanged.
		/// </summary>
		static private void oauthClient_ExchangeCodeForAccessTokenCompleted(object sender, FacebookApiEventArgs e)
		{
			var result = e.GetResultData() as IDictionary<string, object>;
			if (result == null)
				return;

			var access_token = (string)result["access_token"];
			App.SaveCache.GetInstance().FacebookAccessToken = access_token;
			App.SaveCache.Save();
		}
	}
}
