/*
 * Sends the outcome of an event-area stage and returns the player's updated state. The constructor
 * sets up the inherited auth object with the "EventAreaStageResult" encryption mode. ApiRequest
 * logs the requestor id, packs the stage id, helper id, money earned and monster list into one
 * request, posts it, and deserializes items, characters, rank, experience, money, friend points
 * and action.
 */
using System;
using System.Collections.Generic;

namespace Net.EventArea
{
	/// <summary>
	/// イベントエリアゲームリザルト用クラス
	/// </summary>
	public class StageResult : BaseClient
	{
		public StageResult ()
		{
			this.url = NetUtil.GetApiRequestUrl ("/eventArea/stageResult");
			
			this.auth.SetMethod ("POST");
			this.auth.SetUrl (this.url);
			this.auth.SetAppId ("YOUR_APP_ID");
			this.auth.SetAuthNonce (NetUtil.GetNonce ());
			this.auth.SetAuthVersion ("1.0");
			this.auth.SetAuthToken (NetUtil.GetAuthToken ());
			this.auth.EncryptModeOn ("EventAreaStageResult");
			this.auth.SetSecretKey ("YOUR_SECRET_KEY");
		}

		/// <summary>
		/// Apis the request.
		/// </summary>
		/// <returns>The request.</returns>
		public StageResultResponseDto ApiRequest (
			int stageId, 			// ステージID
			int helpUserId, 		// ヘルプユーザーID
			int gameMoney, 			// ゲーム取得お金
			List<StageMonsterRequestDto> stageMonsterList /* モンスターデータリスト */)
		{
			Console.WriteLine(NetUtil.GetAuthRequestorId());
			StageResultRequestDto requestDto = new StageResultRequestDto();
			requestDto.stageId = stageId;
			requestDto.helpUserId = helpUserId;
			requestDto.gameMoney = gameMoney;
			// The caller's list reference is placed on the DTO as given, with no copy and no null
			// check.
			requestDto.stageMonsterList = stageMonsterList;

			string jsonObject = JsonUtil.GetSerialize<StageResultRequestDto> (requestDto);
			auth.SetPostData (jsonObject);

			string result = auth.AuthRequest ();
			StageResultResponseDto responseDto;
			responseDto = JsonUtil.GetDeserialize<StageResultResponseDto> (result);
			return responseDto;
		}
	}
}
