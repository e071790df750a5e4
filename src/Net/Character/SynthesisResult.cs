/*
 * Merges material items and characters into a base user character and returns the updated base
 * character and a game-money value. The caller passes the base character id and the two material
 * lists. ApiRequest stores them in a SynthesisResultRequestDto, serializes it, posts it through
 * the auth object configured with the SynthesisResult label, and deserializes the reply.
 */
using System;
using System.Collections.Generic;

namespace Net.Character
{
	public class SynthesisResultRequestDto : CommonRequestDto
	{
		public new string remoteClass = "App_Dto_Request_Character_SynthesisResult";
		/// <summary>
		/// The character that receives the materials, given as a user character id.
		/// </summary>
		public int baseUserCharacterId;
		public List<SynthesisResultItemRequestDto> synthesisResultItemList;
		
		public List<SynthesisResultCharacterRequestDto> synthesisResultCharacterList;
		
	}
	
	/// <summary>
	/// One material item, identified by its user item id.
	/// </summary>
	public class SynthesisResultItemRequestDto : CommonRequestDto
	{
		public new string remoteClass = "App_Dto_Request_Character_SynthesisResultItem";
		public int userItemId;
	}

	/// <summary>
	/// One material character, identified by its user character id.
	/// </summary>
	public class SynthesisResultCharacterRequestDto : CommonRequestDto
	{
		public new string remoteClass = "App_Dto_Request_Character_SynthesisResultCharacter";
		public int userCharacterId;
	}
	
	[Serializable]
	public class SynthesisResultResponseDto : CommonResponseDto
	{
		public new string remoteClass = "App_Dto_Response_Character_SynthesisResult";
		public int userCharacterId;
		public int userItemId;
		public int characterId;
		public int characterLevelNum;
		public int characterLevelExperience;
		public int characterPartsId;
		/// <summary>
		/// Named resultStatus here, whereas EvolutionResultResponseDto names its field status.
		/// </summary>
		public int resultStatus;
		public int gameMoney;
	}

    /// <summary>
    /// キャラクター合成
    /// </summary>
	public class SynthesisResult : BaseClient { 
        public SynthesisResult()
        {
			url = NetUtil.GetApiRequestUrl("/character/synthesisResult");
    
			auth.SetMethod("POST");
			auth.SetUrl(url);
			auth.SetAppId("YOUR_APP_ID");
			auth.SetAuthNonce(NetUtil.GetNonce());
			auth.SetAuthVersion("1.0");
			auth.SetAuthToken(NetUtil.GetAuthToken());
			auth.EncryptModeOn("SynthesisResult");
			auth.SetSecretKey("YOUR_SECRET_KEY");
		}

		/// <summary>
		/// The lists are assigned by reference into the request and serialized at once; null lists
		/// pass through as null.
		/// </summary>
		public SynthesisResultResponseDto ApiRequest (int baseUserCharacterId,
				List<SynthesisResultItemRequestDto> synthesisResultItemList,
				List<SynthesisResultCharacterRequestDto> synthesisResultCharacterList)
		{
            SynthesisResultRequestDto requestDto  = new SynthesisResultRequestDto();
			Console.WriteLine(NetUtil.GetAuthRequestorId());
			requestDto.baseUserCharacterId = baseUserCharacterId;
			requestDto.synthesisResultItemList = synthesisResultItemList;
			requestDto.synthesisResultCharacterList = synthesisResultCharacterList;
			string requestJson = JsonUtil.GetSerialize(requestDto);
			auth.SetPostData(requestJson);
			string responseJson = auth.AuthRequest();
			SynthesisResultResponseDto responseDto = JsonUtil.GetDeserialize<SynthesisResultResponseDto>(responseJson);
			return responseDto;
		}
	}
}
