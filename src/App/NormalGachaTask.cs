/*
 * Runs a gacha draw of the type given to the constructor. On success it sets the friend point
 * total from the response and adds each granted character and item to GameState. It also keeps
 * them in lists for GetCharacters and GetItems. Both getters return null until a successful
 * Request, and each successful call replaces the lists.
 */
using System.Collections.Generic;
using Net.User;
using Net.Gacha;

namespace App
{
	public class NormalGachaTask:ApiRequestBase
	{
		private int gachaType;
		private List<UserCharacterResponseDto> kittys;
		private List<UserItemResponseDto> items;
		
		public NormalGachaTask(int gachaType)
		{
			this.gachaType = gachaType;
		}
		
		public override void Request()
		{
			// API呼び出し
			NormalGachaResult request = new NormalGachaResult();
			NormalGachaResultResponseDto responseDto = request.ApiRequest(gachaType);
			if (responseDto == null) {
				responseDto = new NormalGachaResultResponseDto();
			}
			if (responseDto.givingCharacterList == null) {
				responseDto.givingCharacterList = new List<Net.Gacha.NormalGachaCharacterResponseDto>();
			}
			if (responseDto.givingItemList == null) {
				responseDto.givingItemList = new List<Net.Gacha.NormalGachaItemResponseDto>();
			}
			
			resultCode = responseDto.resultCode;
			
			if (! IsError()) {
				// The friend point total is taken as the server sends it, not adjusted locally.
				GameState.user.userFriendPoint.friendPoint = responseDto.userFriendPoint;
				
				kittys = new List<UserCharacterResponseDto>();
				foreach (var obj in responseDto.givingCharacterList) {
					// Null entries are skipped, so the kept lists can be shorter than the server's
					// lists.
					if (obj == null) {
						continue;
					}
					// The same new record is handed to GameState.AddCharacter and added to kittys.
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
