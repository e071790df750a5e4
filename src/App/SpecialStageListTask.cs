/*
 * Fetches the special areas and stages into MasterDataCache and rebuilds the derived area lists.
 * It then reloads the game config in the same way GameConfigTask does.
 */
using Net.Area;

namespace App
{
	public class SpecialStageListTask:ApiRequestBase
	{
		public SpecialStageListTask()
		{
		}
		
		public override void Request()
		{
			// API呼び出し
			SpecialStageList request = new SpecialStageList();
			var responseDto = request.ApiRequest();
			if (responseDto == null) {
				responseDto = new SpecialStageListResponseDto();
			}
			if (responseDto.specialAreaList == null) {
				responseDto.specialAreaList = new System.Collections.Generic.List<Net.Area.SpecialAreaResponseDto>();
			}
			if (responseDto.specialStageList == null) {
				responseDto.specialStageList = new System.Collections.Generic.List<Net.Area.SpecialStageResponseDto>();
			}
			
			resultCode = responseDto.resultCode;
			
			if (! IsError()) {
				MasterDataCache.SpecialStages = responseDto;
				MasterDataCache.BuildSpecialAreaLists(false);
				// The config request overwrites resultCode, so a failed config load makes the
				// whole task report an error even though the stages are already stored.
				UpdateGameConfig(); // GameConfigを更新
			}
		}
		
		private void UpdateGameConfig()
		{
			var request = new Net.Config.GameConfig();
			Net.Config.GameConfigResponseDto responseDto = request.ApiRequest();
			if (responseDto == null) {
				responseDto = new Net.Config.GameConfigResponseDto();
			}
			
			resultCode = responseDto.resultCode;
			
			if (! IsError()) {
				GameState.gameConfigResponseDto = responseDto;
				// As in the main config fetch, the debug flag forces paymentExecuteFlag to false.
				if (DEBUG.DebugFlagY) {
					GameState.gameConfigResponseDto.paymentExecuteFlag = false;
				}
			}
		}
		
	}
}
