using System;

namespace Net.Friend
{
	/// <summary>
	/// フレンド申請結果送信処理 Request用Class
	/// </summary>
	public class AgreementResultRequestDto : CommonRequestDto
	{
		/// <summary>
		///  申請を出した相手のユーザーID
		/// </summary>
		public int userId;
		/// <summary>
		/// This must match the server's request class name.
		/// </summary>
		public String remoteClass = "App_Dto_Request_Friend_AgreementResult";
	}
		
	/// <summary>
	/// フレンド申請結果送信処理 Response用Class
	/// </summary>
	[Serializable]
	public class AgreementResultResponseDto : CommonResponseDto
	{
		/// <summary>
		/// The reply carries no data beyond the common fields.
		/// </summary>
		public String remoteClass = "App_Dto_Response_Friend_AgreementResult";
	}
}
