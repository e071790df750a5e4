/*
 * Builds the current deck and favorite list from GameState and SaveCache and sends them, with the
 * helper slot, to the party API; only the result code is kept.
 */
using System;
using System.Collections.Generic;
using Net.Character;

namespace App
{
	public class PartyResultTask:ApiRequestBase
	{
		public PartyResultTask()
		{
		}
		
		public override void Request()
		{
			int[] position = GameState.GetDeckSlots();
			var parties = new List<PartyResultCharacterRequestDto>();
			PartyResultCharacterRequestDto partyResultCharacterRequestDto;
			// Slot i is sent with orderNum i + 1, and -1 slots are skipped. The -2 slot only
			// records its index as the helper position. For slots {3, -2, -1, 5}, Kitty(3).id is
			// sent at order 1 with status 1, the helper position is 1 (sent as 2), and Kitty(5).id
			// is sent at order 4 with status 2.
			for (int i = 0; i < position.Length; i ++) {
				partyResultCharacterRequestDto = new PartyResultCharacterRequestDto();
				partyResultCharacterRequestDto.orderNum = i + 1;
				if (position[i] == -1) {
					continue;
				}
				if (position[i] == -2) {
					// 助っ人位置
					SaveCache.GetInstance().helper_character_position = i;
					continue;
				}
				partyResultCharacterRequestDto.userCharacterId = GameState.Kitty(position[i]).id;
				
				if (i == 0) {
					partyResultCharacterRequestDto.status = 1;
				}
				else {
					partyResultCharacterRequestDto.status = 2;
				}
				parties.Add(partyResultCharacterRequestDto);
			}
			// resultFavotireKittys
			var resultFavotireKittys = new List<FavoriteResultCharacterRequestDto>();
			var cache = SaveCache.GetInstance();
			var favobiteKittys = cache.kitty_favorite;
			for (int i = 0, j = favobiteKittys.Count; i < j; i ++) {
				// Only flagged favorites are sent, at most 100 of them.
				if (favobiteKittys[i].favoriteFlag && resultFavotireKittys.Count < 100) {
					var obj = new FavoriteResultCharacterRequestDto();
					obj.userCharacterId = favobiteKittys[i].friendUserId;
					obj.favoriteFlag = favobiteKittys[i].favoriteFlag;
					resultFavotireKittys.Add(obj);
				}
			}
			
			PartyResult request = new PartyResult();
			// If no slot holds -2, the helper position saved earlier is sent unchanged, plus one.
			PartyResultResponseDto responseDto = request.ApiRequest(parties, resultFavotireKittys, SaveCache.GetInstance().helper_character_position + 1);
			
			if (responseDto == null) {
				responseDto = new PartyResultResponseDto();
			}
			if (responseDto.userCharacterFavoriteList == null) {
				responseDto.userCharacterFavoriteList = new System.Collections.Generic.List<Net.Character.UserCharacterFavoriteResponseDto>();
			}
			if (responseDto.userCharacterPartyList == null) {
				responseDto.userCharacterPartyList = new System.Collections.Generic.List<Net.Character.UserCharacterPartyResponseDto>();
			}
			resultCode = responseDto.resultCode;
			
			IsError();
		}
	}
}
