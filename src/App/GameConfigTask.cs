/*
 * Fetches the game configuration and, on success, stores the response in
 * GameState.gameConfigResponseDto.
 */
using Net.Config;

namespace App
{
	public class GameConfigTask:ApiRequestBase
	{
		public GameConfigTask()
		{
		}
		
		public override void Request()
		{
			// API呼び出し
			GameConfig request = new GameConfig();
			GameConfigResponseDto responseDto = request.ApiRequest();
			if (responseDto == null) {
				responseDto = new GameConfigResponseDto();
			}
			
			resultCode = responseDto.resultCode;
			
			if (! IsError()) {
				GameState.gameConfigResponseDto = responseDto;
				// With DEBUG.DebugFlagY set, paymentExecuteFlag is forced to false on the stored
				// config.
				if (DEBUG.DebugFlagY) {
					GameState.gameConfigResponseDto.paymentExecuteFlag = false;
				}
			}
		}
	}
}
