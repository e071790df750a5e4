/*
 * Sells a list of user characters and returns a game-money value from the reply. ApiRequest wraps
 * the caller's list of SaleResultCharacterRequestDto entries in a SaleResultRequestDto, serializes
 * it, posts it through the auth object the constructor configured with the SaleResult label, and
 * deserializes the response into SaleResultResponseDto.
 */
using System;
using System.Collections.Generic;

namespace Net.Character
{
	public class SaleResultRequestDto : CommonRequestDto
	{
		public new string remoteClass = "App_Dto_Request_Character_SaleResult";
		public List<SaleResultCharacterRequestDto> saleResultCharacterList;
	}

	/// <summary>
	/// One entry per character to sell, holding only its user character id.
	/// </summary>
	public class SaleResultCharacterRequestDto : CommonRequestDto
	{
		public new string remoteClass = "App_Dto_Request_Character_SaleResultCharacter";
		public int userCharacterId;
	}

	[Serializable]
	public class SaleResultResponseDto : CommonResponseDto
	{
		public new string remoteClass = "App_Dto_Response_Character_SaleResult";
		public int gameMoney;
	}

    /// <summary>
    /// キャラクター売却
    /// </summary>
	public class SaleResult : BaseClient { 
        public SaleResult()
        {
			url = NetUtil.GetApiRequestUrl("/character/saleResult");
    
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("SaleResult");
			auth.SetSecretKey("YOUR_SECRET_KEY");
		}

		/// <summary>
		/// The list is stored by reference and serialized right away; a null list stays null in the
		/// request.
		/// </summary>
		public SaleResultResponseDto ApiRequest (List<SaleResultCharacterRequestDto> saleResultCharacterList)
		{
			SaleResultRequestDto requestDto = new SaleResultRequestDto ();
			Console.WriteLine (NetUtil.GetAuthRequestorId ());
			requestDto.saleResultCharacterList = saleResultCharacterList;
			string requestJson = JsonUtil.GetSerialize (requestDto);
			auth.SetPostData (requestJson);
			string responseJson = auth.AuthRequest ();
			SaleResultResponseDto responseDto = JsonUtil.GetDeserialize<SaleResultResponseDto> (responseJson);
			return responseDto;
		}
	}
}
