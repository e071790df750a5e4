/*
 * Notifies /payment/paymentBoxResult of a completed store purchase and returns the server's answer
 * as a PaymentBoxResultResponseDto carrying paymentId, amount and characterBox. The constructor
 * prepares the inherited auth object. ApiRequest then copies its arguments into a
 * PaymentBoxResultRequestDto, serializes it to JSON, posts it through auth and deserializes the
 * reply, all in one call with no separate parse step.
 */
using System;
namespace Net.Payment
{
/*
 * 課金完了通知
 */
public class PaymentBoxResult : BaseClient
{
	public PaymentBoxResult()
	{
		url = NetUtil.GetApiRequestUrl("/payment/paymentBoxResult");
		auth.SetMethod("POST");
		auth.SetUrl(url);
		auth.SetAppId("YOUR_APP_ID");
		auth.SetAuthNonce(NetUtil.GetNonce());
		auth.SetAuthVersion("1.0");
		auth.SetAuthToken(NetUtil.GetAuthToken());
		// Encryption mode takes this class's name, matching the endpoint path.
		auth.EncryptModeOn("PaymentBoxResult");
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
 * @return Payment.PaymentBoxResultResponseDto
 */
	public PaymentBoxResultResponseDto ApiRequest(int paymentId,int amount,int osType,string receipt,string productId,string transactionId,string signedData = null,string signature = null)
	{
		// APIリクエストDTOオブジェクトを生成
		PaymentBoxResultRequestDto requestDto = new PaymentBoxResultRequestDto();
		Console.WriteLine (NetUtil.GetAuthRequestorId());
	
		// リクエストDTOにパラメータをセット
		requestDto.paymentId = paymentId;
		requestDto.amount = amount;
		requestDto.osType = osType;
		requestDto.receipt = receipt;
		requestDto.productId = productId;
		requestDto.transactionId = transactionId;
		// signedData and signature default to null, so a caller that passes only receipt text
		// leaves these two request fields null.
		requestDto.signedData = signedData;
		requestDto.signature = signature;
	
		// リクエストDTOをJSON文字列にシリアライズ
		string requestJsonString = JsonUtil.GetSerialize<PaymentBoxResultRequestDto>(requestDto);
	
		// Authクラスにリクエストパラメータとしてセット
		auth.SetPostData(requestJsonString);
	
		// API通信実行
		string result = auth.AuthRequest();
	
		// JSON 文字列をレスポンスDTOオブジェクトに変換
		PaymentBoxResultResponseDto responseDto = JsonUtil.GetDeserialize<PaymentBoxResultResponseDto>(result);
		return responseDto;
	}
}
/// <summary>
/// ApiRequest sets every field here except isCancel and isRestore, which keep the int default of 0.
/// The initializer of 1 on amount is always replaced by the caller's argument.
/// </summary>
public class PaymentBoxResultRequestDto : CommonRequestDto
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
	public string remoteClass = "App_Dto_Request_Payment_PaymentBoxResult";
	
	// 購入個数
	public int amount = 1;
}
[Serializable]
public class PaymentBoxResultResponseDto : CommonResponseDto
{
	// 課金ID
	public int paymentId;
	
	// 購入個数
	public int amount;
	
	// カラボックス数
	public int characterBox;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Payment_PaymentBoxResult";
};
}
