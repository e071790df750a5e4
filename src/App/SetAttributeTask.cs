/*
 * Sends the chosen attribute type id and, on success, replaces the user's whole character and item
 * lists with the ones returned; GetResult exposes the response and is null before Request.
 */
using Net.User;

namespace App
{
	public class SetAttributeTask:ApiRequestBase
	{
		private SetAttributeResultResponseDto responseDto;
		private int selectAttributeTypeId;
		
		public SetAttributeTask(int a_id)
		{
			selectAttributeTypeId = a_id;
		}
		
		public override void Request()
		{
			// API呼び出し
			SetAttributeResult request = new SetAttributeResult();
			responseDto = request.ApiRequest(selectAttributeTypeId);
			
			if (responseDto == null) {
				responseDto = new SetAttributeResultResponseDto();
			}
			if (responseDto.userCharacterList == null) {
				responseDto.userCharacterList = new System.Collections.Generic.List<Net.User.UserCharacterResponseDto>();
			}
			if (responseDto.userItemList == null) {
				responseDto.userItemList = new System.Collections.Generic.List<Net.User.UserItemResponseDto>();
			}
			
			resultCode = responseDto.resultCode;
			
			if (! IsError()) {
				// The lists are taken over as a whole, so any local entries absent from the
				// response are gone.
				GameState.user.userCharacterList = responseDto.userCharacterList;
				GameState.user.userItemList = responseDto.userItemList;
			}
		}
		
		public SetAttributeResultResponseDto GetResult()
		{
			return responseDto;
		}
		
		public override bool IsError()
		{
			// Codes 0 and 26 count as success, so the lists are also replaced on 26.
			if (resultCode == "0") {
				return false;
			}
			if (resultCode == "26") {
				return false;
			}
			return true;
		}
		
	}
}
