/*
 * One item entry returned by the stage result: row id, itemId and dropType.
 */
using System;

namespace Net.EventArea
{
	/// <summary>
	/// ユーザーのアイテム情報取得用クラス
	/// </summary>
	[Serializable]
	public class UserItemResponseDto : CommonResponseDto
	{
		public int id;
		public int itemId;
		public int dropType;
		public String remoteClass = "App_Dto_Response_EventArea_UserItem";
	}
}
