/*
 * Saves the player's party setup and returns the updated party and favorite lists together with
 * the help slot number. The request combines per-character status and order entries, favorite-flag
 * changes and a help slot number. ApiRequest copies all three into a PartyResultRequestDto,
 * serializes it, posts it through the auth object configured with the PartyResult label, and
 * deserializes the reply.
 */
using System;
using System.Collections.Generic;

namespace Net.Character
{
	public class PartyResultRequestDto : CommonRequestDto
	{
		public new string remoteClass = "App_Dto_Request_Character_PartyResult";
		
		public List<PartyResultCharacterRequestDto> partyResultCharacterList;
		/// <summary>
		/// Reuses FavoriteResultCharacterRequestDto from the favorite endpoint, so favorite changes
		/// travel in this same request.
		/// </summary>
		public List<FavoriteResultCharacterRequestDto> favoriteResultCharacterList;
		public int helpSlotNum;
	}

	/// <summary>
	/// One party entry: a user character id with its status and order number.
	/// </summary>
	public class PartyResultCharacterRequestDto : CommonRequestDto
	{
		public new string remoteClass = "App_Dto_Request_Character_PartyResultCharacter";
		public int userCharacterId;
		public int status;
		public int orderNum;
	}

	[Serializable]
	public class PartyResultResponseDto : CommonResponseDto
	{
		public new string remoteClass = "App_Dto_Response_Character_PartyResult";
		public List<UserCharacterPartyResponseDto> userCharacterPartyList;
		public List<UserCharacterFavoriteResponseDto> userCharacterFavoriteList;
		/// <summary>
		/// The reply echoes helpSlotNum alongside the party and favorite lists.
		/// </summary>
		public int helpSlotNum;
	}

    /// <summary>
    /// パーティ
    /// </summary>
	public class PartyResult : BaseClient { 
        public PartyResult()
        {
			url = NetUtil.GetApiRequestUrl("/character/partyResult");
    
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("PartyResult");
			auth.SetSecretKey("YOUR_SECRET_KEY");
		}

        /// <summary>
        /// All three arguments go onto one request, so party entries and favorite changes are sent
        /// in a single POST.
        /// </summary>
        public PartyResultResponseDto ApiRequest(List<PartyResultCharacterRequestDto> partyResultCharacterList,
		            List<FavoriteResultCharacterRequestDto> favoriteResultCharacterList,
		            int helpSlotNum)
        {
			PartyResultRequestDto requestDto  = new PartyResultRequestDto();
			Console.WriteLine(NetUtil.GetAuthRequestorId());
			requestDto.partyResultCharacterList = partyResultCharacterList;
			requestDto.favoriteResultCharacterList = favoriteResultCharacterList;
			requestDto.helpSlotNum = helpSlotNum;
			string requestJson = JsonUtil.GetSerialize(requestDto);
			auth.SetPostData(requestJson);
			string responseJson = auth.AuthRequest();
			PartyResultResponseDto responseDto = JsonUtil.GetDeserialize<PartyResultResponseDto>(responseJson);
			return responseDto;
		}
	}
}
