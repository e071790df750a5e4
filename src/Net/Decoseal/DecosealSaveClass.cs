/*
 * The request carries three lists of UserDecosealRequestDto items, split into insert, update and
 * delete; the response class declares only its remoteClass string.
 */
using System;
using System.Collections.Generic;

namespace Net.Decoseal
{
	/// <summary>
	/// マイルーム情報登録 Request用Class
	/// </summary>
	public class DecosealSaveRequestDto : CommonRequestDto
	{
		//挿入するユーザーのマイルーム情報
		public System.Collections.Generic.List<UserDecosealRequestDto> userDecosealInsertList;
		//更新するユーザーのマイルーム情報
		public System.Collections.Generic.List<UserDecosealRequestDto> userDecosealUpdateList;
		//削除するユーザーのマイルーム情報
		public System.Collections.Generic.List<UserDecosealRequestDto> userDecosealDeleteList;


		/// <summary>
		/// A fixed name string for this DTO, as on the other request and response classes here.
		/// </summary>
		public String remoteClass = "App_Dto_Request_Decoseal_DecosealSave";
	}
		
	/// <summary>
	/// マイルーム情報登録 Response用Class
	/// </summary>
	[Serializable]
	public class DecosealSaveResponseDto : CommonResponseDto
	{
		public String remoteClass = "App_Dto_Response_Decoseal_DecosealSave";
	}
}
