using System;
using System.Collections.Generic;

namespace Net.Master
{
	/// <summary>
	/// Serializable bundle of many master tables in one response: a hash string plus thirty-three
	/// list fields, one for each master row type. Each list has no initializer, so a table that is
	/// not filled in stays null rather than empty, and readers must check it. Rows are plain
	/// classes with int id fields; nothing here indexes them, so any lookup across lists has to be
	/// done by the reader.
	/// </summary>
	[Serializable]
	public class MasterDataListResponseDtoMock : CommonResponseDto
	{
		/// <summary>
		/// Has the same name as the field in MasterDataCheckResponseDtoMock; nothing in this class
		/// compares the two.
		/// </summary>
		public string masterDataHash;

		public List<MasterAreaResponseDtoMock> masterAreaList;

		/// <summary>
		/// Stage rows refer to area, monster group and difficulty group only by int id; no link
		/// between lists is enforced here.
		/// </summary>
		public List<MasterStageResponseDtoMock> masterStageList;

		public List<MasterStageMonsterGroupResponseDtoMock> masterStageMonsterGroupList;

		public List<MasterStageMonsterResponseDtoMock> masterStageMonsterList;

		public List<MasterStageDifficultyResponseDtoMock> masterStageDifficultyList;

		public List<MasterMonsterResponseDtoMock> masterMonsterList;

		public List<MasterMonsterPartsResponseDtoMock> masterMonsterPartsList;

		public List<MasterStageMonsterBossResponseDtoMock> masterStageMonsterBossList;

		public List<MasterStageMonsterBossDistanceResponseDtoMock> masterStageMonsterBossDistanceList;

		public List<MasterStageMonsterBossEscapeHitPointResponseDtoMock> masterStageMonsterBossEscapeHitPointList;

		/// <summary>
		/// Character rows hold level group, attack, skill and evolve group ids that are meant to
		/// match ids in the lists below, and nothing checks that they do.
		/// </summary>
		public List<MasterCharacterResponseDtoMock> masterCharacterList;

		public List<MasterCharacterAttackResponseDtoMock> masterCharacterAttackList;

		public List<MasterCharacterSkillResponseDtoMock> masterCharacterSkillList;

		public List<MasterCharacterSupportSkillResponseDtoMock> masterCharacterSupportSkillList;

		public List<MasterCharacterPartySkillGroupResponseDtoMock> masterCharacterPartySkillGroupList;

		public List<MasterCharacterPartySkillResponseDtoMock> masterCharacterPartySkillList;

		public List<MasterCharacterLevelGroupResponseDtoMock> masterCharacterLevelGroupList;

		public List<MasterCharacterLevelResponseDtoMock> masterCharacterLevelList;

		public List<MasterCharacterEvolveGroupResponseDtoMock> masterCharacterEvolveGroupList;

		public List<MasterCharacterEvolveResponseDtoMock> masterCharacterEvolveList;

		public List<MasterCharacterEvolveItemGroupResponseDtoMock> masterCharacterEvolveItemGroupList;

		public List<MasterCharacterEvolveItemResponseDtoMock> masterCharacterEvolveItemList;

		public List<MasterCharacterPartsResponseDtoMock> masterCharacterPartsList;

		public List<MasterItemResponseDtoMock> masterItemList;

		public List<MasterShopResponseDtoMock> masterShopList;

		public List<MasterPaymentResponseDtoMock> masterPaymentList;

		public List<MasterRankResponseDtoMock> masterRankList;

		public List<MasterTutorialResponseDtoMock> masterTutorialList;

		public List<MasterKeyItemResponseDtoMock> masterKeyItemList;

		public List<MasterDecosealResponseDtoMock> masterDecosealList;

		public List<MasterTimeBonusResponseDtoMock> masterTimeBonusList;

		public List<MasterMypageCommentResponseDtoMock> masterMypageCommentList;

		public List<MasterGachaResponseDtoMock> masterGachaList;

		public string remoteClass = "App_Dto_Response_Master_MasterDataList";
	}
}
