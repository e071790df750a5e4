/*
 * Looks up a user by the id given to the constructor. The response lives in a static field, so
 * GetResponse returns the latest search made by any instance, or null before the first search.
 */
using Net.User;

namespace App
{
	public class IdSearchTask:ApiRequestBase
	{
		private string m_id;
		
		public static IdSearchResponseDto GetResponse()
		{
			return responseDto;
		}
		
		public IdSearchTask(string a_id)
		{
			m_id = a_id;
		}
		
		public override void Request()
		{
			// API呼び出し
			IdSearch request = new IdSearch();
			responseDto = request.ApiRequest(m_id);
			if (responseDto == null) {
				responseDto = new IdSearchResponseDto();
			}
			// Null strings become empty, so callers can read searchUserId, userName and lastDate
			// without null checks.
			if (responseDto.searchUserId == null) {
				responseDto.searchUserId = string.Empty;
			}
			if (responseDto.userName == null) {
				responseDto.userName = string.Empty;
			}
			if (responseDto.lastDate == null) {
				responseDto.lastDate = string.Empty;
			}
			resultCode = responseDto.resultCode;
			IsError();
		}
		
		private static IdSearchResponseDto responseDto;
	}
}
