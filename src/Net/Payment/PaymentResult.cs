using System;
namespace Net.Payment
{
/*
 * 課金完了通知
 */
public class PaymentResult : BaseClient
{
	/// <summary>
	/// The nonce and auth token are read once here and reused by every ApiRequest on this instance.
	/// </summary>
	public PaymentResult()
	{
		url = NetUtil.GetApiRequestUrl("/payment/paymentResult");
		auth.SetMethod("POST");
		auth.SetUrl(url);
		auth.SetAppId("YOUR_APP_ID");
		auth.SetAuthNonce(NetUtil.GetNonce());
		auth.SetAuthVersion("1.0");
		auth.SetAuthToken(NetUtil.GetAuthToken());
		auth.EncryptModeOn("PaymentResult");
		auth.SetSecretKey("YOUR_SECRET_KEY");
	}
/**
 * API実行
 * 
 * @params paymentId \n
 * @params amount \n
 * @params osType \n
 * @params receipt \n
 * @params productId 
 * @params transactionId 
 * @params signedData 
 * @params signature 
 *
 * @return Payment.PaymentResultResponseDto
 */
	public PaymentResultResponseDto ApiRequest(int paymentId,int amount,int osType,string receipt,string productId,string transactionId,string signedData = null,string signature = null)
	{
		// APIリクエストDTOオブジェクトを生成
		PaymentResultRequestDto requestDto = new PaymentResultRequestDto();
	
		// リクエストDTOにパラメータをセット
		requestDto.paymentId = paymentId;
		// The caller's amount replaces the DTO default of 1 and is sent as given, with no range
		// check.
		requestDto.amount = amount;
		requestDto.osType = osType;
		requestDto.receipt = receipt;
		requestDto.productId = productId;
		requestDto.transactionId = transactionId;
		// signedData and signature are sent as null when the caller leaves out these optional
		// arguments.
		requestDto.signedData = signedData;
		// isCancel and isRestore stay at their default of 0 because this method never assigns
		// them.
		requestDto.signature = signature;
	
		// リクエストDTOをJSON文字列にシリアライズ
		string requestJsonString = JsonUtil.GetSerialize<PaymentResultRequestDto>(requestDto);
	
		// Authクラスにリクエストパラメータとしてセット
		auth.SetPostData(requestJsonString);
	
		// API通信実行
		string result = auth.AuthRequest();
	
		// A null reply from AuthRequest returns null here instead of being parsed, so callers must
		// null-check the result.
		if (result == null)
		{
			// strがNULLだったら...
			return null;
		}
	
		// JSON 文字列をレスポンスDTOオブジェクトに変換
		PaymentResultResponseDto responseDto = JsonUtil.GetDeserialize<PaymentResultResponseDto>(result);
		return responseDto;
	}
}
public class PaymentResultRequestDto : CommonRequestDto
{
	// 課金ID
	public int paymentId;
	
	// OS種別
	public int osType;
	
	// レシートテキスト
	public string receipt;
	
	// プロダクトID
	public string productId;
	
	// トランザクションID
	public string transactionId;
	
	// 署名付きデータ
	public string signedData;
	
	// 署名
	public string signature;
	
	// キャンセルフラグ
	public int isCancel;
	
	// リストアフラグ
	public int isRestore;
	
	// リモートクラス名
	public string remoteClass = "App_Dto_Request_Payment_PaymentResult";
	
	// 購入個数
	public int amount = 1;
}
[Serializable]
public class PaymentResultResponseDto : CommonResponseDto
{
	// 課金ID
	public int paymentId;
	
	// 購入個数
	public int amount;
	
	// 所持Gems
	public int userGems;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Payment_PaymentResult";
};
}
