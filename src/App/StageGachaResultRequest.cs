/*
 * Sends a stage gacha draw for an open type and applies the outcome to GameState. On success it
 * stores the paid money and the sync time, and for open type 2 it removes the first item of type
 * 7. Unless the result is 5, it then adds the first character from the list StageGachaDataRequest
 * kept, or the first item when there are no characters. StageGachaDataRequest.Request must have
 * run first, because its static response and lists are read here directly.
 */
using System;
using Net.Gacha;

namespace App
{
	internal class StageGachaResultRequest : ApiRequestBase
	{
		public StageGachaResultRequest(int openType)
		{
			this.openType = openType;
		}

		public override void Request()
		{
			StageGachaResult stageGachaResult = null;
			// The catch sets this flag because the blank reply carries code "0", which other
			// requests in this code treat as success, so the code alone would not stop the
			// GameState updates.
			bool requestFailed = false;
			try
			{
				stageGachaResult = new StageGachaResult();
				StageGachaResultRequest.ResponseDtoJustBefore = stageGachaResult.ApiRequest(this.openType);
			}
			catch (Exception)
			{
				// If the call throws, a blank response with result code "0" takes the place of the
				// answer, and no local state is changed.
				StageGachaResultRequest.ResponseDtoJustBefore = new StageGachaResultResponseDto();
				StageGachaResultRequest.ResponseDtoJustBefore.resultCode = "0";
				requestFailed = true;
			}
			if (StageGachaResultRequest.ResponseDtoJustBefore == null)
			{
				StageGachaResultRequest.ResponseDtoJustBefore = new StageGachaResultResponseDto();
			}
			this.resultCode = StageGachaResultRequest.ResponseDtoJustBefore.resultCode;
			if (!requestFailed && !this.IsError())
			{
				GameState.user.user.chargeMoney = StageGachaResultRequest.ResponseDtoJustBefore.userGameMoney;
				GameState.LastSyncSeconds = StageGachaResultRequest.ResponseDtoJustBefore.userAction;
				// Open type 2 uses up one local item of type 7, and other open types leave the
				// inventory alone.
				if (this.openType == 2)
				{
					GameState.RemoveFirstItemOfType(7);
				}
				// Result 5 returns after the money and sync updates, so no prize from the data
				// list is added.
				if (StageGachaResultRequest.ResponseDtoJustBefore.result == 5)
				{
					return;
				}
				// Characters take priority: when the character list has any entry the item list is
				// never read, and only entry 0 of either list is granted.
				if (StageGachaDataRequest.ResponseDtoJustBefore.givingCharacterList.Count > 0)
				{
					NormalGachaCharacterResponseDto normalGachaCharacterResponseDto = StageGachaDataRequest.ResponseDtoJustBefore.givingCharacterList[0];
					if (normalGachaCharacterResponseDto != null)
					{
						// The gacha character is copied field by field into the user character
						// type that GameState keeps.
						GameState.AddCharacter(new Net.User.UserCharacterResponseDto
						{
							characterId = normalGachaCharacterResponseDto.characterId,
							characterLevelExperience = normalGachaCharacterResponseDto.characterLevelExperience,
							characterLevelNum = normalGachaCharacterResponseDto.characterLevelNum,
							characterPartsId = normalGachaCharacterResponseDto.characterPartsId,
							id = normalGachaCharacterResponseDto.id,
							status = normalGachaCharacterResponseDto.status,
							userItemId = normalGachaCharacterResponseDto.userItemId,
							newFlag = normalGachaCharacterResponseDto.newFlag
						});
					}
				}
				else if (StageGachaDataRequest.ResponseDtoJustBefore.givingItemList.Count > 0)
				{
					NormalGachaItemResponseDto normalGachaItemResponseDto = StageGachaDataRequest.ResponseDtoJustBefore.givingItemList[0];
					if (normalGachaItemResponseDto != null)
					{
						GameState.AddItem(new Net.User.UserItemResponseDto
						{
							id = normalGachaItemResponseDto.id,
							itemId = normalGachaItemResponseDto.itemId
						});
					}
				}
			}
		}

		/// <summary>
		/// Sent to the API and compared with 2 after a successful draw.
		/// </summary>
		private int openType;

		/// <summary>
		/// Overwritten by each call, and after a throw it holds the blank reply with code "0".
		/// </summary>
		public static StageGachaResultResponseDto ResponseDtoJustBefore;
	}
}
