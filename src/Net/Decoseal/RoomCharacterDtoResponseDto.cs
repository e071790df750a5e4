/*
 * Describes one character placed in a room, with its ids, parts, status and display order, plus a
 * wrapper response that holds a list of those entries.
 */
using System;

namespace Net.Decoseal
{
	/// <summary>
	/// ルームキャラ設定　response
	/// </summary>
	[Serializable]
	public class RoomCharacterDtoResponseDto : CommonResponseDto
	{
		//ユーザーのキャラクターID
		public int userCharacterId;
		// キャラクターID
		public int characterId;
		// キャラクターパーツID
		public int characterPartsId;
		// キャラクターのステータス
		public int status;
		// 表示順
		public int orderNum;
		
		public String remoteClass = "App_Dto_Response_Decoseal_RoomCharacterDto";
	}
	
	/// <summary>
	/// ルームキャラ設定情報ﾘｽﾄ　response
	/// </summary>
	[Serializable]
	public class RoomCharacterResponseDto : CommonResponseDto
	{
		//ルームキャラ設定情報リスト
		public System.Collections.Generic.List<RoomCharacterDtoResponseDto> roomCharacterDtoList;
		
		/// <summary>
		/// This class only wraps a list; the load responses embed the same entry type directly.
		/// </summary>
		public String remoteClass = "App_Dto_Response_Decoseal_RoomCharacter";
	}
}
