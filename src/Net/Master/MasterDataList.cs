/*
 * Downloads every master table from /master/masterDataList in a single call, sending the client's
 * current master data hash. Unlike the check endpoint, this reply is Base64 text wrapping
 * GZip-compressed UTF-8 JSON. ApiRequestParse unwraps it and then deserializes it into
 * MasterDataListResponseDto, which holds one list per master table plus the returned hash.
 * ApiRequest chains ApiRequestConnectOnly and ApiRequestParse, but either can be called alone, for
 * example to parse a response string fetched earlier.
 */
using System;
using System.Collections.Generic;
namespace Net.Master
{
/*
 * マスターデータ一覧取得
 */
public class MasterDataList : BaseClient
{
	public MasterDataList()
	{
		url = NetUtil.GetApiRequestUrl("/master/masterDataList");
		auth.SetMethod("POST");
		auth.SetUrl(url);
		auth.SetAppId("YOUR_APP_ID");
		auth.SetAuthNonce(NetUtil.GetNonce());
		auth.SetAuthVersion("1.0");
		auth.SetAuthToken(NetUtil.GetAuthToken());
		// Encryption mode uses this class's name as its argument.
		auth.EncryptModeOn("MasterDataList");
		auth.SetSecretKey("YOUR_SECRET_KEY");
	}
/**
 * API実行
 * 
 * @params masterDataHash 
 *
 * @return Master.MasterDataListResponseDto
 */
	public MasterDataListResponseDto ApiRequest(string masterDataHash)
	{
		string result = ApiRequestConnectOnly(masterDataHash);
		MasterDataListResponseDto dto = ApiRequestParse(result);
		return dto;
	}
	/// <summary>
	/// Expects the body exactly as the server sent it. Convert.FromBase64String throws
	/// FormatException on text that is not valid Base64 and ArgumentNullException on null, so a
	/// plain JSON body fails here instead of being deserialized.
	/// </summary>
	public MasterDataListResponseDto ApiRequestParse(string result)
	{
		// ApiレスポンスがBase64文字列化、GZip圧縮されているので、処理を開始する
		using (var input = new System.IO.MemoryStream(Convert.FromBase64String(result)))
		using (var bufferedInput = new System.IO.BufferedStream(input))
		using (var gzipStream = new SharpCompress.Compressor.Deflate.GZipStream(bufferedInput, SharpCompress.Compressor.CompressionMode.Decompress))
		using (var ms = new System.IO.MemoryStream())
		{
		    // Reads the decompressed stream to its end, so the whole JSON payload sits in memory
		    // before it is decoded.
		    gzipStream.CopyTo(ms);
		
		    // The parameter is reused to hold the decoded JSON, which must be UTF-8 for multibyte
		    // characters in names and descriptions to come through intact.
		    result = System.Text.Encoding.UTF8.GetString(ms.ToArray());
		}
	
		// JSON 文字列をレスポンスDTOオブジェクトに変換
		MasterDataListResponseDto responseDto = JsonUtil.GetDeserialize<MasterDataListResponseDto>(result);
		return responseDto;
	}
	public string ApiRequestConnectOnly(string masterDataHash)
	{
		// APIリクエストDTOオブジェクトを生成
		MasterDataListRequestDto requestDto = new MasterDataListRequestDto();
		Console.WriteLine (NetUtil.GetAuthRequestorId());
	
		// リクエストDTOにパラメータをセット
		requestDto.masterDataHash = masterDataHash;
		// Forced to true here as well as by the DTO initializer.
		requestDto.doMasterVersionCheck = true;
	
		// リクエストDTOをJSON文字列にシリアライズ
		string requestJsonString = JsonUtil.GetSerialize<MasterDataListRequestDto>(requestDto);
	
		// Authクラスにリクエストパラメータとしてセット
		auth.SetPostData(requestJsonString);
	
		// API通信実行
		string result = auth.AuthRequest();
		return result;
	}
}
/// <summary>
/// masterDataHash is inherited from CommonRequestDto, since ApiRequestConnectOnly assigns it even
/// though this class does not declare it.
/// </summary>
public class MasterDataListRequestDto : CommonRequestDto
{
	// リモートクラス名
	public string remoteClass = "App_Dto_Request_Master_MasterDataList";
	
	// マスターバージョンチェック
	public bool doMasterVersionCheck = true;
}
/// <summary>
/// Each field name is expected to match a key in the decompressed JSON, so renaming a field or
/// changing its element type changes what the deserializer fills for that table.
/// </summary>
[Serializable]
public class MasterDataListResponseDto : CommonResponseDto
{
	// マスターデータハッシュ値
	public string masterDataHash;
	
	// エリアマスターレスポンスDTO
	public List<MasterAreaResponseDto> masterAreaList;
	
	// ステージマスターレスポンスDTO
	public List<MasterStageResponseDto> masterStageList;
	
	// ステージモンスターグループマスターレスポンスDTO
	public List<MasterStageMonsterGroupResponseDto> masterStageMonsterGroupList;
	
	// ステージモンスターマスターレスポンスDTO
	public List<MasterStageMonsterResponseDto> masterStageMonsterList;
	
	// ステージ難易度マスターレスポンスDTO
	public List<MasterStageDifficultyResponseDto> masterStageDifficultyList;
	
	// モンスターマスターレスポンスDTO
	public List<MasterMonsterResponseDto> masterMonsterList;
	
	// モンスター部位マスターレスポンスDTO
	public List<MasterMonsterPartsResponseDto> masterMonsterPartsList;
	
	// ステージモンスターボスレスポンスDTO
	public List<MasterStageMonsterBossResponseDto> masterStageMonsterBossList;
	
	// ステージモンスターボス距離マスターレスポンスDTO
	public List<MasterStageMonsterBossDistanceResponseDto> masterStageMonsterBossDistanceList;
	
	// ステージモンスターボス逃亡HPマスターレスポンスDTO
	public List<MasterStageMonsterBossEscapeHitPointResponseDto> masterStageMonsterBossEscapeHitPointList;
	
	// キャラクターマスターレスポンスDTO
	public List<MasterCharacterResponseDto> masterCharacterList;
	
	// キャラクター攻撃マスターレスポンスDTO
	public List<MasterCharacterAttackResponseDto> masterCharacterAttackList;
	
	// キャラクタースキルマスターレスポンスDTO
	public List<MasterCharacterSkillResponseDto> masterCharacterSkillList;
	
	// キャラクターサポートスキルマスターレスポンスDTO
	public List<MasterCharacterSupportSkillResponseDto> masterCharacterSupportSkillList;
	
	// キャラクターパーティスキルグループマスターレスポンスDTO
	public List<MasterCharacterPartySkillGroupResponseDto> masterCharacterPartySkillGroupList;
	
	// キャラクターパーティスキルマスターレスポンスDTO
	public List<MasterCharacterPartySkillResponseDto> masterCharacterPartySkillList;
	
	// キャラクターレベルグループマスターレスポンスDTO
	public List<MasterCharacterLevelGroupResponseDto> masterCharacterLevelGroupList;
	
	// キャラクターレベルマスターレスポンスDTO
	public List<MasterCharacterLevelResponseDto> masterCharacterLevelList;
	
	// キャラクター進化グループマスターレスポンスDTO
	public List<MasterCharacterEvolveGroupResponseDto> masterCharacterEvolveGroupList;
	
	// キャラクター進化マスターレスポンスDTO
	public List<MasterCharacterEvolveResponseDto> masterCharacterEvolveList;
	
	// キャラクター進化アイテムグループマスターレスポンスDTO
	public List<MasterCharacterEvolveItemGroupResponseDto> masterCharacterEvolveItemGroupList;
	
	// キャラクター進化アイテムマスターレスポンスDTO
	public List<MasterCharacterEvolveItemResponseDto> masterCharacterEvolveItemList;
	
	// キャラクター進化パーツマスターレスポンスDTO
	public List<MasterCharacterPartsResponseDto> masterCharacterPartsList;
	
	// アイテムマスターレスポンスDTO
	public List<MasterItemResponseDto> masterItemList;
	
	// ショップマスターレスポンスDTO
	public List<MasterShopResponseDto> masterShopList;
	
	// 課金マスターレスポンスDTO
	public List<MasterPaymentResponseDto> masterPaymentList;
	
	// ランクマスターレスポンスDTO
	public List<MasterRankResponseDto> masterRankList;
	
	// チュートリアルマスターレスポンスDTO
	public List<MasterTutorialResponseDto> masterTutorialList;
	
	// キーアイテムマスターレスポンスDTO
	public List<MasterKeyItemResponseDto> masterKeyItemList;
	
	// キャラクター着せ替えマスターレスポンスDTO
	public List<MasterDecosealResponseDto> masterDecosealList;
	
	// 時間限定ボーナスレスポンスDTO
	public List<MasterTimeBonusResponseDto> masterTimeBonusList;
	
	// マイページコメントマスターレスポンスDTO
	public List<MasterMypageCommentResponseDto> masterMypageCommentList;
	
	// ガチャマスターレスポンスDTO
	public List<MasterGachaResponseDto> masterGachaList;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterDataList";
};
}
