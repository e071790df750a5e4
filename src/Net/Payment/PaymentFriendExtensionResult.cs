/*
 * Reports a purchase to /payment/paymentFriendExtensionResult and returns the reply as a
 * PaymentFriendExtensionResultResponseDto, whose friendCapacity field carries the value from the
 * server. The constructor sets up the inherited auth object with the method, URL, nonce, token and
 * keys. ApiRequest copies its arguments into the request DTO, serializes it, posts it through auth
 * and deserializes the answer, with no separate parse method.
 */
using System;
namespace Net.Payment
{
/*
 * 課金完了通知
 */
public class PaymentFriendExtensionResult : BaseClient
{
	public PaymentFriendExtensionResult()
	{
		url = NetUtil.GetApiRequestUrl("/payment/paymentFriendExtensionResult");
		auth.SetMethod("POST");
		auth.SetUrl(url);
		auth.SetAppId("YOUR_APP_ID");
		auth.SetAuthNonce(NetUtil.GetNonce());
		auth.SetAuthVersion("1.0");
		auth.SetAuthToken(NetUtil.GetAuthToken());
		// Encryption mode is turned on with this class's name.
		auth.EncryptModeOn("PaymentFriendExtensionResult");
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
 * @return Payment.PaymentFriendExtensionResultResponseDto
 */
	public PaymentFriendExtensionResultResponseDto ApiRequest(int paymentId,int amount,int osType,string receipt,string productId,string transactionId,string signedData = null,string signature = null)
	{
		// APIリクエストDTOオブジェクトを生成
		PaymentFriendExtensionResultRequestDto requestDto = new PaymentFriendExtensionResultRequestDto();
		Console.WriteLine (NetUtil.GetAuthRequestorId());
	
		// リクエストDTOにパラメータをセット
		requestDto.paymentId = paymentId;
		requestDto.amount = amount;
		requestDto.osType = osType;
		requestDto.receipt = receipt;
		requestDto.productId = productId;
		requestDto.transactionId = transactionId;
		// Both signature-related fields come from optional parameters that default to null.
		requestDto.signedData = signedData;
		requestDto.signature = signature;
	
		// リクエストDTOをJSON文字列にシリアライズ
		string requestJsonString = JsonUtil.GetSerialize<PaymentFriendExtensionResultRequestDto>(requestDto);
	
		// Authクラスにリクエストパラメータとしてセット
		auth.SetPostData(requestJsonString);
	
		// API通信実行
		string result = auth.AuthRequest();
	
		// JSON 文字列をレスポンスDTOオブジェクトに変換
		PaymentFriendExtensionResultResponseDto responseDto = JsonUtil.GetDeserialize<PaymentFriendExtensionResultResponseDto>(result);
		return responseDto;
	}
}
/// <summary>
/// Only isCancel and isRestore are untouched by ApiRequest, so they stay 0. The initializer of 1 on
/// amount is replaced by the argument.
/// </summary>
public class PaymentFriendExtensionResultRequestDto : CommonRequestDto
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
	public string remoteClass = "App_Dto_Request_Payment_PaymentFriendExtensionResult";
	
	// 購入個数
	public int amount = 1;
}
/// <summary>
/// friendCapacity is filled from the JSON key of the same name, and paymentId and amount come back
/// alongside it.
/// </summary>
[Serializable]
public class PaymentFriendExtensionResultResponseDto : CommonResponseDto
{
	// 課金ID
	public int paymentId;
	
	// 購入個数
	public int amount;
	
	// フレンド容量
	public int friendCapacity;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Payment_PaymentFriendExtensionResult";
};
}
