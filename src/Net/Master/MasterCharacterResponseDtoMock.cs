using System;

namespace Net.Master
{
	/// <summary>
	/// Serializable master row for one character, holding base stats, rarity, growth type, cost and
	/// economy values, plus int ids for level group, attack, skill, support skill, party skill and
	/// evolve group rows.
	/// </summary>
	[Serializable]
	public class MasterCharacterResponseDtoMock : CommonResponseDto
	{
		public int id;

		public int characterNum;

		public string name;

		public int itemId;

		public int attributeId;

		public int rarityId;

		public int growType;

		public int hitPoint;

		public int attack;

		public int magic;

		public int defense;

		public int recoverPoint;

		public int characterCategoryId;

		public int characterLevelGroupId;

		public int characterAttackId;

		public int characterSkillId;

		public int characterSupportSkillId;

		public int characterPartySkillId;

		public int characterEvolveGroupId;

		public int saleGivingGameMoney;

		public int synthesisExperience;

		public int givingSynthesisExperience;

		public int synthesisGameMoney;

		public int cost;

		public string imageName;

		public string description;

		/// <summary>
		/// An int flag like the other master flags, not a bool, so any int value fits.
		/// </summary>
		public int maxEvolveFlag;

		public int orderNum;

		public int hpBarOffset;

		public string remoteClass = "App_Dto_Response_Master_MasterCharacter";
	}
}
