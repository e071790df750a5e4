/*
 * Fetches the helper list unless one with at least 8 entries is already cached, and stores a
 * successful response in GameState.helper.
 */
using System.Collections.Generic;
using Net.Area;

namespace App
{
	public class HelpListTask:ApiRequestBase
	{
		public HelpListTask()
		{
		}
		
		public override void Request()
		{
			// データ取得済みならスルー
			if (GameState.helper != null && GameState.helper.helpList != null && GameState.helper.helpList.Count >= 8) {
				resultCode = "0";
				return;
			}
			// API呼び出し
			HelpListResponseDto responseDto = null;
			HelpList request = new HelpList();
			responseDto = request.ApiRequest();
			if (responseDto == null) {
				responseDto = new HelpListResponseDto();
			}
			if (responseDto.helpList == null) {
				responseDto.helpList = new List<HelpUserResponseDto>();
			}
			
			resultCode = responseDto.resultCode;
			
			if (! IsError()) {
				GameState.helper = responseDto;		// 正常
			}
		}
	}
}
