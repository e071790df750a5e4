/*
 * Fetches the user's character book and keeps the response for GetResult. On success it counts the
 * book entries and passes that count to the collection achievements. A missing response or list is
 * replaced with an empty one, so the count is never taken from null.
 */
using Net.User;

namespace App
{
	public class CharacterBookTask:ApiRequestBase
	{
		private CharacterBookResponseDto responseDto;
		
		public CharacterBookTask()
		{
		}
		
		public override void Request()
		{
			// API呼び出し
			CharacterBook request = new CharacterBook();
			responseDto = request.ApiRequest();
			
			if (responseDto == null) {
				responseDto = new CharacterBookResponseDto();
			}
			if (responseDto.userCharacterBookList == null) {
				responseDto.userCharacterBookList = new System.Collections.Generic.List<Net.User.UserCharacterBookResponseDto>();
			}
			
			resultCode = responseDto.resultCode;
			
			if (! IsError()) {
				Achievements.Counter = 0;
				// The loop adds one per entry, so 12 entries leave Counter at 12, which is the
				// value UnlockByProgress receives.
				foreach (var ucb in responseDto.userCharacterBookList) {
					Achievements.Counter ++;
				}
				Achievements.UnlockByProgress(Achievements.AchievementType.Collection, Achievements.Counter);
			}
		}
		
		public CharacterBookResponseDto GetResult()
		{
			return responseDto;
		}
	}
}
