/*
 * Fetches pending friend requests into a static field shared by all instances; GetResponse reads
 * that field and Apply copies its list into GameState.pending.
 */
using Net.Friend;
using Net.User;

namespace App
{
	public class PendingFriendListTask:ApiRequestBase
	{
		private static PendingFriendListResponseDto responseDto = null;
		
		public static PendingFriendListResponseDto GetResponse ()
		{
			return responseDto;
		}
		
		public PendingFriendListTask()
		{
		}
		
		public override void Request()
		{
			// API呼び出し
			PendingFriendList request = new PendingFriendList();
			responseDto = request.ApiRequest();
			if (responseDto == null) {
				responseDto = new PendingFriendListResponseDto();
			}
			if (responseDto.pendingFriendList == null) {
				responseDto.pendingFriendList = new System.Collections.Generic.List<Net.Friend.UserPendingFriendResponseDto>();
			}
			resultCode = responseDto.resultCode;
			IsError();
		}
		
		/// <summary>
		/// The fetched pending list becomes the cached one, as the start-up load does.
		/// </summary>
		public static void Apply()
		{
			// Request must have run first: the static response is null until then, and after
			// Request the list is never null.
			GameState.pending.pendingFriendList = responseDto.pendingFriendList;
		}
	}
}
