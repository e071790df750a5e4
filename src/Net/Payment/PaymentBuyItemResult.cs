/*
 * Reports an item purchase to /payment/paymentBuyItemResult and returns a
 * PaymentBuyItemResultResponseDto whose ticketCount comes from the server together with paymentId
 * and amount. The constructor configures the inherited auth object. ApiRequest fills a
 * PaymentBuyItemResultRequestDto from its eight arguments, serializes it, posts it via
 * auth.AuthRequest and deserializes the returned JSON in the same method.
 */
using System;
namespace Net.Payment
{
/*
 * アイテム購入通知
 */
public class PaymentBuyItemResult : BaseClient
{
	public PaymentBuyItemResult()
	{
		url = NetUtil.GetApiRequestUrl("/payment/paymentBuyItemResult");
		auth.SetMethod("POST");
		auth.SetUrl(url);
		auth.SetAppId("YOUR_APP_ID");
		auth.SetAuthNonce(NetUtil.GetNonce());
		auth.SetAuthVersion("1.0");
		auth.SetAuthToken(NetUtil.GetAuthToken());
		// This class's name is passed as the encryption mode argument, the same pattern the other
		// payment clients use.
		auth.EncryptModeOn("PaymentBuyItemResult");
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
 * @return Payment.PaymentBuyItemResultResponseDto
 */
	public PaymentBuyItemResultResponseDto ApiRequest(int paymentId,int amount,int osType,string receipt,string productId,string transactionId,string signedData = null,string signature = null)
	{
		// APIリクエストDTOオブジェクトを生成
		PaymentBuyItemResultRequestDto requestDto = new PaymentBuyItemResultRequestDto();
		Console.WriteLine (NetUtil.GetAuthRequestorId());
	
		// リクエストDTOにパラメータをセット
		requestDto.paymentId = paymentId;
		requestDto.amount = amount;
		requestDto.osType = osType;
		requestDto.receipt = receipt;
		requestDto.productId = productId;
		requestDto.transactionId = transactionId;
		// The last two parameters are optional and default to null, so a call with six arguments
		// leaves signedData and signature null.
		requestDto.signedData = signedData;
		requestDto.signature = signature;
	
		// リクエストDTOをJSON文字列にシリアライズ
		string requestJsonString = JsonUtil.GetSerialize<PaymentBuyItemResultRequestDto>(requestDto);
	
		// Authクラスにリクエストパラメータとしてセット
		auth.SetPostData(requestJsonString);
	
		// API通信実行
		string result = auth.AuthRequest();
	
		// JSON 文字列をレスポンスDTOオブジェクトに変換
		PaymentBuyItemResultResponseDto responseDto = JsonUtil.GetDeserialize<PaymentBuyItemResultResponseDto>(result);
		return responseDto;
	}
}
/// <summary>
/// Of the fields here, only isCancel and isRestore are not assigned in ApiRequest, so they go out
/// as 0. amount starts at 1 but is overwritten with the argument.
/// </summary>
public class PaymentBuyItemResultRequestDto : CommonRequestDto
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
	public string remoteClass = "App_Dto_Request_Payment_PaymentBuyItemResult";
	
	// 購入個数
	public int amount = 1;
}
[Serializable]
public class PaymentBuyItemResultResponseDto : CommonResponseDto
{
	// 課金ID
	public int paymentId;
	
	// 購入個数
	public int amount;
	
	// チケット数
	public int ticketCount;
	
	// リモートクラス名称
	public string remoteClass = "App_Dto_Response_Payment_PaymentBuyItemResult";
};
}
