/*
 * Fetches a rare gacha result and adds the characters and items it grants to the player's state.
 * On success it removes the first held item of type 7 and converts each granted character and item
 * into the user DTO shapes. It passes each one to GameState and also keeps them in lists, which
 * the caller reads through GetKittys and GetItems afterwards.
 */
using System.Collections.Generic;
using Net;
using Net.User;
using Net.Payment;

using Net.Character;
using Net.Gacha;

using Engine;

namespace App
{
	/// <summary>
	/// Tickets
	/// </summary>

	public class RareGacha
	:ApiRequestBase
	{

		/// <summary>
		/// Null until a successful Request; then filled in the same order as the reply.
		/// </summary>
		private List<Net.User.UserCharacterResponseDto> kittys;
		
		private List<UserItemResponseDto> items;
		
		public RareGacha ()
		{
		}
		

		public override void Request ()
		{
			Net.Gacha.TicketRareGachaResult call = new Net.Gacha.TicketRareGachaResult ();
			Net.Gacha.TicketRareGachaResultResponseDto response_dto = call.ApiRequest ();
			
			if (response_dto == null) {
				response_dto = new Net.Gacha.TicketRareGachaResultResponseDto ();
			}
			
			if (response_dto.givingCharacterList == null) {
				response_dto.givingCharacterList = new List<TicketRareGachaCharacterResponseDto> ();
			}
			
			if (response_dto.givingItemList == null) {
				response_dto.givingItemList = new List<TicketRareGachaItemResponseDto> ();
			}
			
			this.resultCode = response_dto.resultCode;
			
			// On error no item is removed and both lists stay null.
			if (this.IsError ()) {
				//	error !
			} else {
			
				GameState.RemoveFirstItemOfType (7);
			
			
					
			
				
				this.kittys = new List <Net.User.UserCharacterResponseDto>();
				
				foreach (Net.Gacha.TicketRareGachaCharacterResponseDto i in response_dto.givingCharacterList ) {
					// Null entries in the reply are skipped, so the result lists can be shorter
					// than the reply's lists.
					if (i != null) {

						Net.User.UserCharacterResponseDto c = new Net.User.UserCharacterResponseDto ();
						c.characterId = i.characterId;
						c.characterLevelExperience = i.characterLevelExperience;
						c.characterLevelNum = i.characterLevelNum;
						c.characterPartsId = i.characterPartsId;
						c.id = i.id;
						c.status = i.status;
						c.userItemId = i.userItemId;
						c.newFlag = i.newFlag;
						GameState.AddCharacter(c);

						this.kittys.Add(c);

					}
				}
				
				this.items = new List<UserItemResponseDto>();
				
				foreach (TicketRareGachaItemResponseDto j in response_dto.givingItemList ) {
					if (j != null) {

						// Only id and itemId are carried over to the new item.
						UserItemResponseDto i = new UserItemResponseDto ();
						i.id=j.id;
						i.itemId=j.itemId;
						GameState.AddItem(i);
						
						this.items.Add(i);
						
					}
				}
				
				
			}
				
			

		}

		/// <summary>
		/// Returns null if Request has not run or has failed.
		/// </summary>
		public List<Net.User.UserCharacterResponseDto>  GetKittys ()
		{
			return this.kittys;
		}

		public List<UserItemResponseDto> GetItems ()
		{
			return this.items;
		}

	}
}
