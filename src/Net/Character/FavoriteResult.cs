/*
 * Sends favorite on/off changes for several user characters in one call. Each
 * FavoriteResultCharacterRequestDto pairs a user character id with a flag. ApiRequest wraps the
 * caller's list in a FavoriteResultRequestDto, serializes it, posts it through the auth object the
 * constructor configured with the CharacterFavoriteResult label, and deserializes the reply.
 */
using System;
using System.Collections.Generic;

namespace Net.Character
{
	public class FavoriteResultRequestDto : CommonRequestDto
	{
		public new string remoteClass = "App_Dto_Request_Character_FavoriteResult";
		public List<FavoriteResultCharacterRequestDto> favoriteResultCharacterList;
	}

	public class FavoriteResultCharacterRequestDto : CommonRequestDto
	{
		public new string remoteClass = "App_Dto_Request_Character_FavoriteResultCharacter";
		public int userCharacterId;
		public bool favoriteFlag;
	}

	/// <summary>
	/// Defines no data fields beyond its own remoteClass, so the reply holds only what
	/// CommonResponseDto carries.
	/// </summary>
	[Serializable]
	public class FavoriteResultResponseDto : CommonResponseDto
	{
		public new string remoteClass = "App_Dto_Response_Character_FavoriteResult";
	}

	/// <summary>
	/// お気に入り
	/// </summary>
	public class FavoriteResult : BaseClient
	{
		public FavoriteResult ()
		{
			url = NetUtil.GetApiRequestUrl ("/character/favoriteResult");

			auth.SetMethod ("POST");
			auth.SetUrl (url);
			auth.SetAppId ("YOUR_APP_ID");
			auth.SetAuthNonce (NetUtil.GetNonce ());
			auth.SetAuthVersion ("1.0");
			auth.SetAuthToken (NetUtil.GetAuthToken ());
			// The label equals the suffix of encryptionEnableFlagCharacterFavoriteResult in
			// GameConfigResponseDto.
			auth.EncryptModeOn ("CharacterFavoriteResult");
			auth.SetSecretKey ("YOUR_SECRET_KEY");
		}

		public FavoriteResultResponseDto ApiRequest (List<FavoriteResultCharacterRequestDto> favoriteResultCharacterRequestDtoList)
		{
			FavoriteResultRequestDto requestDto = new FavoriteResultRequestDto ();
			Console.WriteLine (NetUtil.GetAuthRequestorId ());
			requestDto.favoriteResultCharacterList = favoriteResultCharacterRequestDtoList;
			string requestJson = JsonUtil.GetSerialize (requestDto);
			auth.SetPostData (requestJson);
			string responseJson = auth.AuthRequest ();
			FavoriteResultResponseDto responseDto =
				JsonUtil.GetDeserialize<FavoriteResultResponseDto> (responseJson);
			return responseDto;
		}
	}
}
