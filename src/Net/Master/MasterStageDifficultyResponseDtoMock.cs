using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row of float min and max pairs for ground, height and width; nothing
	/// here checks that each min stays at or below its max.
	/// </summary>
	[Serializable]
	public class MasterStageDifficultyResponseDtoMock : CommonResponseDto
	{
		public int id;

		public float groundMin;

		public float groundMax;

		public float heightMin;

		public float heightMax;

		public float widthMin;

		public float widthMax;

		public string remoteClass = "App_Dto_Response_Master_MasterStageDifficulty";
	}
}
