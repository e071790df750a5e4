using Net.User;
using Net.Gacha;

namespace App
{
	/// <summary>
	/// Sends account transfer data; the response is stored statically for GetResponse.
	/// </summary>
	public class InheritResultTask:ApiRequestBase
	{
		public static InheritResultResponseDto GetResponse()
		{
			return responseDto;
		}
		
		public InheritResultTask(string a_inheritId, string a_searchUserId, int a_osType)
		{
			inheritId = a_inheritId;
			searchUserId = a_searchUserId;
			osType = a_osType;
		}
		
		string inheritId;
		string searchUserId;
		/// <summary>
		/// Default of 2 is always replaced by the constructor argument.
		/// </summary>
		int osType = 2;
		
		public override void Request()
		{
			// API呼び出し
			InheritResult request = new InheritResult();
			responseDto = request.ApiRequest(inheritId, searchUserId, osType);
			
			if (responseDto == null) {
				responseDto = new InheritResultResponseDto();
			}
			resultCode = responseDto.resultCode;
			
			if (! IsError()) {
				// On success the cached uuid is replaced by the one the server returns, switching
				// the local account.
				SaveCache.GetInstance().uuid = responseDto.uuId;
			}
		}
		
		/// <summary>
		/// Writes the save, so the account switched to by Request is the one the restart loads;
		/// the restart then checks the save file again.
		/// </summary>
		public static void ApplyResult()
		{
			MainGame.CacheChecked = false;
			SaveCache.Save();
		}
		
		private static InheritResultResponseDto responseDto;
	}
}
