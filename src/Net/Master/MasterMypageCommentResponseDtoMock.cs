using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row holding one text string under an id.
	/// </summary>
	[Serializable]
	public class MasterMypageCommentResponseDtoMock : CommonResponseDto
	{
		public int id;

		public string text;

		public string remoteClass = "App_Dto_Response_Master_MasterMypageComment";
	}
}
