/*
 * Asks the /master/masterDataCheck endpoint about the client's master data hash and returns the
 * reply as a MasterDataCheckResponseDto holding the server's hash. The constructor configures the
 * inherited auth object once. ApiRequest then runs ApiRequestConnectOnly, which builds, serializes
 * and posts the request and returns the raw text, followed by ApiRequestParse, which deserializes
 * that text. Both halves are public, so a caller can send a request now and parse a stored reply
 * later.
 */
using System;
namespace Net.Master
{
/*
 * マスターデータチェック
 */
public class MasterDataCheck : BaseClient
{
	public MasterDataCheck()
	{
		url = NetUtil.GetApiRequestUrl("/master/masterDataCheck");
		auth.SetMethod("POST");
		auth.SetUrl(url);
		auth.SetAppId("YOUR_APP_ID");
		auth.SetAuthNonce(NetUtil.GetNonce());
		auth.SetAuthVersion("1.0");
		auth.SetAuthToken(NetUtil.GetAuthToken());
		// Encryption is switched on with this class's own name as the argument, which every client
		// in this document also does.
		auth.EncryptModeOn("MasterDataCheck");
		auth.SetSecretKey("YOUR_SECRET_KEY");
	}
/**
 * API実行
 * 
 * @params masterDataHash 
 *
 * @return Master.MasterDataCheckResponseDto
 */
	public MasterDataCheckResponseDto ApiRequest(string masterDataHash)
	{
		string result = ApiRequestConnectOnly(masterDataHash);
		MasterDataCheckResponseDto dto = ApiRequestParse(result);
		return dto;
	}
	public MasterDataCheckResponseDto ApiRequestParse(string result)
	{
		// JSON 文字列をレスポンスDTOオブジェクトに変換
		MasterDataCheckResponseDto responseDto = JsonUtil.GetDeserialize<MasterDataCheckResponseDto>(result);
		return responseDto;
	}
	public string ApiRequestConnectOnly(string masterDataHash)
	{
		// APIリクエストDTOオブジェクトを生成
		MasterDataCheckRequestDto requestDto = new MasterDataCheckRequestDto();
		Console.WriteLine (NetUtil.GetAuthRequestorId());
	
		// リクエストDTOにパラメータをセット
		requestDto.masterDataHash = masterDataHash;
		// Set explicitly, although the DTO initializer already makes it true.
		requestDto.doMasterVersionCheck = true;
	
		// リクエストDTOをJSON文字列にシリアライズ
		string requestJsonString = JsonUtil.GetSerialize<MasterDataCheckRequestDto>(requestDto);
	
		// Authクラスにリクエストパラメータとしてセット
		auth.SetPostData(requestJsonString);
	
		// API通信実行
		string result = auth.AuthRequest();
		return result;
	}
}
public class MasterDataCheckRequestDto : CommonRequestDto
{
	// リモートクラス名
	public string remoteClass = "App_Dto_Request_Master_MasterDataCheck";
	
	// マスターバージョンチェック
	public bool doMasterVersionCheck = true;
}
[Serializable]
public class MasterDataCheckResponseDto : CommonResponseDto
{
	// マスターデータハッシュ値
	public string masterDataHash;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Master_MasterDataCheck";
};
}
