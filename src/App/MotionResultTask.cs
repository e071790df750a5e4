/*
 * Sends a request for the user id given to the constructor and records the result code, with
 * IsError accepting 0, 28, 29, 30, 33 and 34.
 */
using Net.Friend;

namespace App
{
	public class MotionResultTask:ApiRequestBase
	{
		public MotionResultTask(int user_id)
		{
			m_user_id = user_id;
		}
		
		private int m_user_id;
		
		public override void Request()
		{
			// レスポンス
			MotionResult api = new MotionResult();
			MotionResultResponseDto response = api.ApiRequest(m_user_id);
			
			if (response == null) {
				response = new MotionResultResponseDto();
			}
			resultCode = response.resultCode;
			IsError();
		}
		
		public override bool IsError()
		{
			// The non-short-circuit | evaluates every comparison, but the outcome is the same as
			// with ||.
			if (resultCode == "0"
			    | resultCode == "28"
			    | resultCode == "29"
			    | resultCode == "30"
			    | resultCode == "33"
			    | resultCode == "34"
			    )
			{
				return false;
			}
			return true;
		}
	}
}
