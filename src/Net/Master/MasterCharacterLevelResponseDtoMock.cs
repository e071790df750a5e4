using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row for one character level in a level group, holding float stat and
	/// economy corrections, experience, a level number and a next level id.
	/// </summary>
	[Serializable]
	public class MasterCharacterLevelResponseDtoMock : CommonResponseDto
	{
		public int id;

		public int characterLevelGroupId;

		public string name;

		public string path;

		public float hitPointCorrection;

		public float attackCorrection;

		public float magicCorrection;

		public float defenseCorrection;

		public int experience;

		public int nextCharacterLevelId;

		public int levelNum;

		/// <summary>
		/// An int flag; nothing here ties it to nextCharacterLevelId or limits it to 0 or 1.
		/// </summary>
		public int maxLevelFlag;

		public float saleGameMoneyCorrection;

		public float givingSynthesisExperienceCorrection;

		public float synthesisGameMoneyCorrection;

		public string remoteClass = "App_Dto_Response_Master_MasterCharacterLevel";
	}
}
