/*
 * Reports giving up a stage, sending the stage id and helper user id, and on success records the
 * server's sync time. When fewer than 8 helpers are cached it then reloads the helper list. The
 * help-list code replaces resultCode, so callers see that code rather than the giveup code.
 */
using Net.Area;
using Net.Master;

namespace App
{
	public class StageGiveupRequest : ApiRequestBase
	{
		public StageGiveupRequest(SpecialAreaResponseDto area, MasterStageResponseDto stg, int helpUserId)
		{
			this.area = area;
			this.stage = stg;
			this.helpUserId = helpUserId;
		}

		public override void Request()
		{
			StageGiveup stageGiveup = new StageGiveup();
			StageGiveupResponseDto stageGiveupResponseDto = stageGiveup.ApiRequest(this.stage.id, this.helpUserId);
			if (stageGiveupResponseDto == null)
			{
				stageGiveupResponseDto = new StageGiveupResponseDto();
			}
			this.resultCode = stageGiveupResponseDto.resultCode;
			if (!this.IsError())
			{
				GameState.LastSyncSeconds = stageGiveupResponseDto.userAction;
			}
			else
			{
				return;
			}
			// If the refresh fails, the request reports an error even though the giveup itself
			// succeeded, and GameState.helper is kept.
			if (GameState.helper.helpList.Count < 8)
			{
				HelpList helpList = new HelpList();
				HelpListResponseDto helpListResponseDto = helpList.ApiRequest();
				this.resultCode = helpListResponseDto.resultCode;
				if (!this.IsError())
				{
					GameState.helper = helpListResponseDto;
				}
			}
		}

		private SpecialAreaResponseDto area;

		private MasterStageResponseDto stage;

		private int helpUserId;
	}
}
