/*
 * Runs a rare gacha draw. On success it sets chargeMoney from the response and adds each granted
 * character and item to GameState. It also keeps them in lists returned by GetCharacters and
 * GetItems, which stay null until a successful Request.
 */
using System.Collections.Generic;
using Net.Gacha;
using Net.User;

namespace App
{
	public class RareGachaTask:ApiRequestBase
	{
		private List<UserCharacterResponseDto> kittys;
		private List<UserItemResponseDto> items;
		
		public RareGachaTask()
		{
		}
		
		public override void Request()
		{
			// API呼び出し
			RareGachaResult request = new RareGachaResult();
			RareGachaResultResponseDto responseDto = request.ApiRequest();
			// A null response or list is replaced with an empty one, so the loops below can
			// iterate without null checks.
			if (responseDto == null) {
				responseDto = new RareGachaResultResponseDto();
			}
			if (responseDto.givingCharacterList == null) {
				responseDto.givingCharacterList = new List<Net.Gacha.RareGachaCharacterResponseDto>();
			}
			if (responseDto.givingItemList == null) {
				responseDto.givingItemList = new List<Net.Gacha.RareGachaItemResponseDto>();
			}
			
			resultCode = responseDto.resultCode;
			
			if (! IsError()) {
				GameState.user.user.chargeMoney = responseDto.chargeMoney;
				
				kittys = new List<UserCharacterResponseDto>();
				foreach (var obj in responseDto.givingCharacterList) {
					// Null entries are skipped and so appear in neither GameState nor kittys.
					if (obj == null) {
						continue;
					}
					var k = new UserCharacterResponseDto();
					k.characterId = obj.characterId;
					k.characterLevelExperience = obj.characterLevelExperience;
					k.characterLevelNum = obj.characterLevelNum;
					k.characterPartsId = obj.characterPartsId;
					k.id = obj.id;
					k.status = obj.status;
					k.userItemId = obj.userItemId;
					k.newFlag = obj.newFlag;
					GameState.AddCharacter(k);
					kittys.Add(k);
				}
				// Items follow the same copy, add and keep steps, and each successful Request
				// builds fresh lists.
				items = new List<UserItemResponseDto>();
				foreach (var obj in responseDto.givingItemList) {
					if (obj == null) {
						continue;
					}
					var i = new UserItemResponseDto();
					i.id = obj.id;
					i.itemId = obj.itemId;
					GameState.AddItem(i);
					items.Add(i);
				}
			}
		}
		
		public List<UserCharacterResponseDto> GetCharacters()
		{
			return this.kittys;
		}
		
		public List<UserItemResponseDto> GetItems()
		{
			return this.items;
		}
		
	}
}
