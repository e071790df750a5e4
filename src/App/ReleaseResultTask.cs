/*
 * Sends a release request for the user id given to the constructor and records only its result
 * code, replacing a null response with an empty one first.
 */
using Net.Friend;

namespace App
{
	public class ReleaseResultTask:ApiRequestBase
	{
		public ReleaseResultTask(int user_id)
		{
			m_user_id = user_id;
		}
		
		private int m_user_id;
		
		public override void Request()
		{
			// レスポンス
			ReleaseResult api = new ReleaseResult();
			ReleaseResultResponseDto response = api.ApiRequest(m_user_id);
			
			if (response == null) {
				response = new ReleaseResultResponseDto();
			}
			resultCode = response.resultCode;
			IsError();
		}
	}
}
