/*
 * Saves changes to a user's room decorations through the decosealSave endpoint. The constructor
 * sets up the inherited auth object, including the "DecosealSave" encryption mode. ApiRequest puts
 * three caller lists, for inserts, updates and deletes, into one request, posts it and
 * deserializes the reply. A null AuthRequest result gives a null return.
 */
using System.Collections.Generic;

namespace Net.Decoseal
{
	/// <summary>
	/// マイルーム情報設定用クラス
	/// </summary>
	public class DecosealSave : BaseClient
	{
		public DecosealSave ()
		{
			this.url = NetUtil.GetApiRequestUrl ("/decoseal/decosealSave");
			
			this.auth.SetMethod ("POST");
			this.auth.SetUrl (this.url);
			this.auth.SetAppId ("YOUR_APP_ID");
			this.auth.SetAuthNonce (NetUtil.GetNonce ());
			this.auth.SetAuthVersion ("1.0");
			this.auth.SetAuthToken (NetUtil.GetAuthToken ());
			this.auth.EncryptModeOn ("DecosealSave");
			this.auth.SetSecretKey ("YOUR_SECRET_KEY");
		}

		/// <summary>
		/// Apis the request.
		/// </summary>
		/// <returns>The request.</returns>
		public DecosealSaveResponseDto ApiRequest (
			List<UserDecosealRequestDto> userDecosealInsertList = null,
			List<UserDecosealRequestDto> userDecosealUpdateList = null,
			List<UserDecosealRequestDto> userDecosealDeleteList = null)
		{
			// Every list is optional and defaults to null, so an omitted list stays null on the
			// DTO rather than becoming an empty list; a call with no arguments leaves all three
			// null.
			DecosealSaveRequestDto requestDto = new DecosealSaveRequestDto();
			requestDto.userDecosealInsertList = userDecosealInsertList;
			requestDto.userDecosealUpdateList = userDecosealUpdateList;
			requestDto.userDecosealDeleteList = userDecosealDeleteList;

			string jsonObject = JsonUtil.GetSerialize<DecosealSaveRequestDto> (requestDto);
			auth.SetPostData (jsonObject);
			
			string result = auth.AuthRequest ();
			if (result == null) {
				return null;
			}
			
			DecosealSaveResponseDto responseDto;
			responseDto = JsonUtil.GetDeserialize<DecosealSaveResponseDto> (result);

			return responseDto;
		}
	}
}
