/*
 * Fetches the user's item book and keeps it for GetResult. GetResult returns null before Request,
 * and after Request it returns a response whose userItemBookList is never null.
 */
using Net.User;

namespace App
{
	public class ItemBookTask:ApiRequestBase
	{
		private ItemBookResponseDto responseDto;
		
		public ItemBookTask()
		{
		}
		
		public override void Request()
		{
			// API呼び出し
			ItemBook request = new ItemBook();
			responseDto = request.ApiRequest();
			
			if (responseDto == null) {
				responseDto = new ItemBookResponseDto();
			}
			if (responseDto.userItemBookList == null) {
				responseDto.userItemBookList = new System.Collections.Generic.List<Net.User.UserItemBookResponseDto>();
			}
			
			resultCode = responseDto.resultCode;
			
			IsError();
		}
		
		public ItemBookResponseDto GetResult()
		{
			return responseDto;
		}
	}
}
