/*
 * Continues a stage for the given stage id and helper user id. Under CONST.SkipTutorialFlag it
 * uses the ticket endpoint, and otherwise the gem endpoint. On success it updates the local items
 * or gems.
 */
using Net.Area;
using Net.Master;

namespace App
{
	public class StageContinueTask:ApiRequestBase
	{
		public StageContinueTask(SpecialAreaResponseDto area, MasterStageResponseDto stg, int helpUserId)
		{
			this.area = area;
			this.stage = stg;
			this.helpUserId = helpUserId;
		}
		
		private SpecialAreaResponseDto area;
		private MasterStageResponseDto stage;
		private int helpUserId;
		
		public override void Request()
		{
			if (CONST.SkipTutorialFlag) {
				// チケット利用版API再開呼出
				var api = new TicketStageContinue();
				var responseDto = api.ApiRequest(stage.id, helpUserId);
				
				if (responseDto == null) {
					responseDto = new TicketStageContinueResponseDto();
				}
				resultCode = responseDto.resultCode;
				
				if (! IsError()) {
					// Only a successful result removes the item, so a failed call leaves the
					// inventory as it was.
					GameState.RemoveFirstItemOfType(8);
				}
			}
			else {
				// 通常のAPI再開呼出をして、購入金を反映する正規ルートを使用
				var api = new StageContinue();
				var responseDto = api.ApiRequest(stage.id, helpUserId);
				
				if (responseDto == null) {
					responseDto = new StageContinueResponseDto();
				}
				resultCode = responseDto.resultCode;
				
				if (! IsError()) {
					// chargeMoney is set from the server's userGems rather than reduced locally.
					GameState.user.user.chargeMoney = responseDto.userGems;
				}
			}
		}
	}
}
