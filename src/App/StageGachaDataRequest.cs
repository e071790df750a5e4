/*
 * Fetches the stage gacha data from the server and keeps the reply in a static field, which
 * StageGachaResultRequest later reads to grant the prize. Request swaps a null reply or null lists
 * for empty ones and copies the result code. On success it sets the first character's
 * characterPartsId to 2001 when the server sent 0.
 */
using System;
using System.Collections.Generic;
using Net.Gacha;

namespace App
{
	internal class StageGachaDataRequest : ApiRequestBase
	{
		public StageGachaDataRequest()
		{
		}

		public override void Request()
		{
			StageGachaData stageGachaData = null;
			try
			{
				stageGachaData = new StageGachaData();
				StageGachaDataRequest.ResponseDtoJustBefore = stageGachaData.ApiRequest();
			}
			catch (Exception)
			{
				// If the call throws, a blank response with empty lists takes the place of the
				// answer and the error is passed on to the caller.
				StageGachaDataRequest.ResponseDtoJustBefore = new StageGachaDataResponseDto();
				StageGachaDataRequest.ResponseDtoJustBefore.givingCharacterList = new List<NormalGachaCharacterResponseDto>();
				StageGachaDataRequest.ResponseDtoJustBefore.givingItemList = new List<NormalGachaItemResponseDto>();
				throw;
			}
			// A null reply becomes an empty response so the list checks and the result code read
			// below can run.
			if (StageGachaDataRequest.ResponseDtoJustBefore == null)
			{
				StageGachaDataRequest.ResponseDtoJustBefore = new StageGachaDataResponseDto();
			}
			if (StageGachaDataRequest.ResponseDtoJustBefore.givingCharacterList == null)
			{
				StageGachaDataRequest.ResponseDtoJustBefore.givingCharacterList = new List<NormalGachaCharacterResponseDto>();
			}
			if (StageGachaDataRequest.ResponseDtoJustBefore.givingItemList == null)
			{
				StageGachaDataRequest.ResponseDtoJustBefore.givingItemList = new List<NormalGachaItemResponseDto>();
			}
			this.resultCode = StageGachaDataRequest.ResponseDtoJustBefore.resultCode;
			if (!this.IsError())
			{
				StageGachaDataResponseDto responseDtoJustBefore = StageGachaDataRequest.ResponseDtoJustBefore;
				// Only index 0 is checked, and an empty character list leaves nothing to adjust.
				if (responseDtoJustBefore.givingCharacterList.Count > 0)
				{
					if (responseDtoJustBefore.givingCharacterList[0].characterPartsId == 0)
					{
						responseDtoJustBefore.givingCharacterList[0].characterPartsId = 2001;
					}
				}
			}
		}

		/// <summary>
		/// Overwritten by each call and read later by StageGachaResultRequest, which depends on
		/// both lists being non-null.
		/// </summary>
		public static StageGachaDataResponseDto ResponseDtoJustBefore;
	}
}
