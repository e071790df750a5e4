/*
 * Asks the server for the next user to visit after the one given and keeps the response for Get.
 * Get returns null before Request and never returns null after it.
 */
using System;
using Net.Friend;

namespace App
{
	public class NextVisitUserTask:ApiRequestBase
	{
		public NextVisitUserTask(int nowVisitUserId)
		{
			this.nowVisitUserId = nowVisitUserId;
		}
		
		private int nowVisitUserId;
		private NextVisitUserResponseDto responseDto;
		
		public override void Request()
		{
			// リクエスト
			NextVisitUser request = new NextVisitUser();
			responseDto = request.ApiRequest(nowVisitUserId);
			
			if (responseDto == null) {
				responseDto = new NextVisitUserResponseDto();
			}
			resultCode = responseDto.resultCode;
			IsError();
		}
		
		public NextVisitUserResponseDto Get()
		{
			return responseDto;
		}
		
		/// <summary>
		/// Code 16 and a null resultCode are errors.
		/// </summary>
		public override bool IsError()
		{
			// Only these two cases fail; any other code, even an unknown one, is treated as
			// success.
			if (resultCode == null || resultCode.Equals("16")) {
				return true;
			}
			return false;
		}
		
	}
}
