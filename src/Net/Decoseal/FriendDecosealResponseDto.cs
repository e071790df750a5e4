using System;

namespace Net.Decoseal
{
	/// <summary>
	/// フレンドの飾り・パターン　response
	/// </summary>
	[Serializable]
	public class FriendDecosealResponseDto : CommonResponseDto
	{
		// ユニークキー
		public int decosealId;
		// X座標
		public int xPosition;
		// Y座標
		public int yPosition;

		/// <summary>
		/// This must match the server's response class name for deserialization.
		/// </summary>
		public String remoteClass = "App_Dto_Response_Decoseal_FriendDecoseal";
	}
}
