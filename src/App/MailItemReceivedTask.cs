/*
 * Claims the mail with the id given to the constructor and merges what it granted into
 * GameState.user. Characters and items are appended as new records, and point totals are raised to
 * the server's amounts. IsError here accepts codes 0, 22, 23 and 24, so the merge runs for all
 * four.
 */
using System.Collections.Generic;
using Net.Mail;

namespace App
{
	public class MailItemReceivedTask:ApiRequestBase
	{
		public MailItemReceivedTask(int a_id)
		{
			m_id = a_id;
		}
		
		private int m_id;
		
		public override void Request()
		{
			// API呼び出し
			MailItemReceived request = new MailItemReceived();
			MailItemReceivedResponseDto responseDto = request.ApiRequest(m_id);
			if (responseDto == null) {
				responseDto = new MailItemReceivedResponseDto();
			}
			if (responseDto.mailCharacterList == null) {
				responseDto.mailCharacterList = new List<MailCharacterResponseDto>();
			}
			if (responseDto.mailItemList == null) {
				responseDto.mailItemList = new List<MailItemResponseDto>();
			}
			
			resultCode = responseDto.resultCode;
			
			if (! IsError()) {
				// Each mail character is copied field by field into a new user character record
				// and appended straight to userCharacterList.
				if (responseDto.mailCharacterList != null) {
					foreach (MailCharacterResponseDto obj in responseDto.mailCharacterList) {
						var k = new Net.User.UserCharacterResponseDto();
						k.characterId = obj.characterId;
						k.characterLevelExperience = obj.characterLevelExperience;
						k.characterLevelNum = obj.characterLevelNum;
						k.characterPartsId = obj.characterPartsId;
						k.id = obj.id;
						k.orderNum = obj.orderNum;
						k.status = obj.status;
						k.userItemId = obj.userItemId;
						GameState.user.userCharacterList.Add(k);
					}
				}
				if (responseDto.mailItemList != null) {
					foreach (MailItemResponseDto obj in responseDto.mailItemList) {
						var i = new Net.User.UserItemResponseDto();
						i.id = obj.id;
						i.itemId = obj.itemId;
						GameState.user.userItemList.Add(i);
					}
				}
				// mailPointList is not defaulted above, so this null check is what skips it when
				// it is absent.
				if (responseDto.mailPointList != null) {
					foreach (MailPointResponseDto obj in responseDto.mailPointList) {
						if (obj.itemId == 1) {		// ゲームマネー
							// A total is only ever raised: with 500 held and a server amount of
							// 300, the 500 stays; with a server amount of 800, it becomes 800.
							if (obj.userAmount > GameState.user.user.gameMoney) {
								GameState.user.user.gameMoney = obj.userAmount;
							}
						}
						else if (obj.itemId == 3) {	// フレンドポイント
							if (obj.userAmount > GameState.user.userFriendPoint.friendPoint) {
								GameState.user.userFriendPoint.friendPoint = obj.userAmount;
							}
						}
						else if (obj.itemId == 2) {	// 課金マネー
							if (obj.userAmount > GameState.user.user.chargeMoney) {
								GameState.user.user.chargeMoney = obj.userAmount;
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Any other code, including null, counts as an error.
		/// </summary>
		public override bool IsError()
		{
			if (resultCode == "0") {
				return false;
			}
			if (resultCode == "23") {
				return false;
			}
			if (resultCode == "22") {
				return false;
			}
			if (resultCode == "24") {
				return false;
			}
			return true;
		}
		
	}
}
