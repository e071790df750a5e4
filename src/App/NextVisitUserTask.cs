using System;
using Net.Friend;

namespace App
{
	/// <summary>
	/// Asks for the user to visit after the given one; the response is kept for Get.
	/// </summary>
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
		/// Only code 16 is an error. A null resultCode would throw here.
		/// </summary>
		public override bool IsError()
		{
			if (resultCode.Equals("16")) {
				return true;
			}
			return false;
		}
		
	}
}
