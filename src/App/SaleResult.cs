/*
 * Sells characters and items in up to two separate calls, one per non-empty list, and after each
 * success sets the game money total from that call's response.
 */
using System.Collections.Generic;
using Net.Character;
using Net.Item;

namespace App
{
	public class SaleResult:ApiRequestBase
	{
		private List<SaleResultCharacterRequestDto> saleResultCharacterRequestDtoList;
		private List<SaleItemRequestDto> saleKeyItemRequestDtoList;
		
		public SaleResult(List<SaleResultCharacterRequestDto> saleResultCharacterRequestDtoList, List<SaleItemRequestDto> saleKeyItemRequestDtoList)
		{
			this.saleResultCharacterRequestDtoList = saleResultCharacterRequestDtoList;
			this.saleKeyItemRequestDtoList = saleKeyItemRequestDtoList;
		}
		
		public override void Request()
		{
			// A null or empty character list skips this call entirely; with both lists empty, no
			// request is made and resultCode is left as it was.
			if (saleResultCharacterRequestDtoList != null && saleResultCharacterRequestDtoList.Count > 0) {
				// API呼び出し
				Net.Character.SaleResult request = new Net.Character.SaleResult();
				SaleResultResponseDto responseDto = request.ApiRequest(saleResultCharacterRequestDtoList);
				if (responseDto == null) {
					responseDto = new SaleResultResponseDto();
				}
				resultCode = responseDto.resultCode;
				
				if (! IsError()) {
					GameState.user.user.gameMoney = responseDto.gameMoney;
				}
			}
			if (saleKeyItemRequestDtoList != null && saleKeyItemRequestDtoList.Count > 0) {
				// API呼び出し
				SaleItemResult request = new SaleItemResult();
				SaleItemResultResponseDto responseDto = request.ApiRequest(saleKeyItemRequestDtoList);
				if (responseDto == null) {
					responseDto = new SaleItemResultResponseDto();
				}
				// When both lists are non-empty, this overwrites the character sale's code, so the
				// task reports the item sale's outcome.
				resultCode = responseDto.resultCode;
				
				if (! IsError()) {
					GameState.user.user.gameMoney = responseDto.gameMoney;
				}
			}
		}
	}
}
