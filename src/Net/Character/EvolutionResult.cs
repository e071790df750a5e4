/*
 * Sends a character evolution to the server and returns the resulting character's state and a
 * game-money value. The caller supplies the target character id and two material lists, one of
 * user characters and one of user items. ApiRequest places them in an EvolutionResultRequestDto,
 * serializes it, posts it through the auth object the constructor set up with the EvolutionResult
 * label, and deserializes the reply into EvolutionResultResponseDto.
 */
using System;
using System.Collections.Generic;

namespace Net.Character
{
	public class EvolutionResultRequestDto : CommonRequestDto
	{
		public new string remoteClass = "App_Dto_Request_Character_EvolutionResult";
		public int nextCharacterId;
		public List<EvolutionResultCharacterRequestDto> evolutionResultCharacterList;
		public List<EvolutionResultItemRequestDto> evolutionResultItemList;
	}

	/// <summary>
	/// One entry of the character list; each entry is its own DTO object holding one user character
	/// id.
	/// </summary>
	public class EvolutionResultCharacterRequestDto : CommonRequestDto
	{
		public new string remoteClass = "App_Dto_Request_Character_EvolutionResultCharacter";
		public int userCharacterId;
	}

	/// <summary>
	/// One entry of the item list, holding one user item id per object.
	/// </summary>
	public class EvolutionResultItemRequestDto : CommonRequestDto
	{
		public new string remoteClass = "App_Dto_Request_Character_EvolutionResultItem";
		public int userItemId;
	}

	[Serializable]
	public class EvolutionResultResponseDto : CommonResponseDto
	{
		public new string remoteClass = "App_Dto_Response_Character_EvolutionResult";
		public int userCharacterId;
		public int userItemId;
		public int characterId;
		public int characterLevelNum;
		public int characterLevelExperience;
		public int characterPartsId;
		public int status;
		public int gameMoney;
	}

	/// <summary>
	/// 進化
	/// </summary>
	public class EvolutionResult : BaseClient
	{
		public EvolutionResult ()
		{
			url = NetUtil.GetApiRequestUrl ("/character/evolutionResult");

			auth.SetMethod ("POST");
			auth.SetUrl (url);
			auth.SetAppId ("YOUR_APP_ID");
			auth.SetAuthNonce (NetUtil.GetNonce ());
			auth.SetAuthVersion ("1.0");
			auth.SetAuthToken (NetUtil.GetAuthToken ());
			auth.EncryptModeOn ("EvolutionResult");
			auth.SetSecretKey ("YOUR_SECRET_KEY");
		}

		/// <summary>
		/// Both lists are stored by reference in the request and serialized straight away; null
		/// lists pass through as null.
		/// </summary>
		public EvolutionResultResponseDto ApiRequest (
			    int nextCharacterId,
			    List<EvolutionResultCharacterRequestDto> evolutionResultCharacterList,
			    List<EvolutionResultItemRequestDto> evolutionResultItemDtoList)
		{
			EvolutionResultRequestDto requestDto = new EvolutionResultRequestDto ();
			Console.WriteLine (NetUtil.GetAuthRequestorId ());
			requestDto.nextCharacterId = nextCharacterId;
			requestDto.evolutionResultCharacterList = evolutionResultCharacterList;
			// The parameter evolutionResultItemDtoList is stored under the DTO field
			// evolutionResultItemList.
			requestDto.evolutionResultItemList = evolutionResultItemDtoList;
			string requestJson = JsonUtil.GetSerialize (requestDto);
			auth.SetPostData (requestJson);
			string responseJson = auth.AuthRequest ();
			EvolutionResultResponseDto responseDto =
				JsonUtil.GetDeserialize<EvolutionResultResponseDto> (responseJson);
			return responseDto;
		}
	}
}
