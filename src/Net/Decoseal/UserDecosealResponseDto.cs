using System;
using Net;

namespace Net.Decoseal
{
	/// <summary>
	/// ユーザーの飾り・パターン　response
	/// </summary>
	[Serializable]
	public class  UserDecosealResponseDto: CommonResponseDto
	{
		/// <summary>
		/// id and userId are filled from the reply.
		/// </summary>
		public int id;
		public int userId;
		// ユーザーアイテムID
		public int userItemId;
		// つけ貼りID
		public int decosealId;
		// アイテムID
		public int itemId;
		// 名前
		public string name;
		// 画像名
		public string imageName;
		// X座標
		public int xPosition;
		// Y座標
		public int yPosition;
		
		/// <summary>
		/// This name is overwritten on deserialization.
		/// </summary>
		public String remoteClass = "App_Dto_Response_Decoseal_UserDecoseal";
	}
}
