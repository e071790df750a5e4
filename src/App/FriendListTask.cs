/*
 * Fetches the friend list and, when the result code passes IsError, stores the whole response in
 * GameState.friend; a null response or list becomes an empty one first, so the stored list is
 * never null.
 */
using System.Collections.Generic;
using Net.Friend;

namespace App
{
	public class FriendListTask:ApiRequestBase
	{
		public FriendListTask()
		{
		}
		
		public override void Request()
		{
			// API呼び出し
			FriendList request = new FriendList();
			FriendListResponseDto responseDto = request.ApiRequest();
			if (responseDto == null) {
				responseDto = new FriendListResponseDto();
			}
			if (responseDto.userFriendList == null) {
				responseDto.userFriendList = new List<UserFriendListResponseDto>();
			}
			resultCode = responseDto.resultCode;
			
			if (! IsError()) {
				// 正常
				GameState.friend = responseDto;
			}
		}
	}
}
