/*
 * Reports a store purchase to the server and applies the granted result to GameState. The
 * constructor fixes the product id. Request picks an endpoint by CONST.SkipTutorialFlag and, under
 * that flag, by itemid. It then updates the character box size, friend capacity, owned items or
 * chargeMoney. Two of the branches throw ServerErrorException instead of going through IsError.
 */
using System;
using System.Collections.Generic;

namespace App
{
	public class PaymentTask:ApiRequestBase
	{
		// 購入したアイテムをAPIサーバに通知する
		
		private int paymentId;		// 購入ID
		private int amount;			// 数量
		private string receipt;		// レシートデータ
		private string productId;	// ストアID
		
		private string transactionId;
		private string signedData;
		private string signature;
		
		private int itemid;
		
		private Net.Master.MasterPaymentResponseDto MasterCommodity;
		
		public PaymentTask(int paymentId, int amount, string receipt, string transactionId, string signedData, string signature, int itemid, string productId)
		{
			this.paymentId = paymentId;
			this.amount = amount;
			this.receipt = receipt;
			this.transactionId = transactionId;
			this.signedData = signedData;
			this.signature = signature;
			this.itemid = itemid;
			// With the flag off, the product id sent is the payment id as text (12 becomes "12"),
			// and the productId argument is ignored.
			if (CONST.SkipTutorialFlag == false) {
				this.productId = paymentId.ToString();
			}
			else {
				this.productId = productId;
			}
		}
		
		public override void Request()
		{
			// os_type stays 1 unless the platform is Windows, where it becomes 2.
			int os_type = 1;
			if (Engine.Environment.os == Engine.Environment.OS.WINDOWS) {
				os_type = 2;
			}
			if (CONST.SkipTutorialFlag) {
				if (itemid == 4) {
					Net.Payment.PaymentBoxResult paymentBoxResult = new Net.Payment.PaymentBoxResult();
					Net.Payment.PaymentBoxResultResponseDto paymentBoxResultResponseDto = paymentBoxResult.ApiRequest(this.paymentId, this.amount, os_type, this.receipt, productId, transactionId, signedData, signature);
					// A missing response sets code "1" and throws. Any code other than "0" is
					// copied and throws, so 50 and 9, which IsError accepts, still fail here.
					if (paymentBoxResultResponseDto == null) {
						resultCode = "1";
						throw new ServerErrorException();
					}
					if (! paymentBoxResultResponseDto.resultCode.Equals("0")) {
						resultCode = paymentBoxResultResponseDto.resultCode;
						throw new ServerErrorException();
					}
					// Only a response with code "0" reaches this line, and the box size is taken
					// from the server.
					GameState.user.user.characterBox = paymentBoxResultResponseDto.characterBox;
				}
				else if (itemid == 6) {
					Net.Payment.PaymentFriendExtensionResult paymentFriendExtensionResult = new Net.Payment.PaymentFriendExtensionResult();
					Net.Payment.PaymentFriendExtensionResultResponseDto paymentFriendExtensionResultResponseDto = paymentFriendExtensionResult.ApiRequest(this.paymentId, this.amount, os_type, this.receipt, productId, transactionId, signedData, signature);
					if (paymentFriendExtensionResultResponseDto == null) {
						resultCode = "1";
						throw new ServerErrorException();
					}
					if (! paymentFriendExtensionResultResponseDto.resultCode.Equals("0")) {
						resultCode = paymentFriendExtensionResultResponseDto.resultCode;
						throw new ServerErrorException();
					}
					GameState.user.userRank.friendCapacity = paymentFriendExtensionResultResponseDto.friendCapacity;
				}
				else {
					// With itemid -1, the item is looked up in the payment master list by
					// paymentId. The last match wins, and with no match itemid stays -1.
					if (itemid == -1) {
						List<Net.Master.MasterPaymentResponseDto> masterCommoditys = MasterDataCache.GetPaymentList(0);
						foreach (Net.Master.MasterPaymentResponseDto obj in masterCommoditys) {
							if (obj.id == paymentId) {
								MasterCommodity = obj;
								itemid = MasterCommodity.itemId;
							}
						}
					}
					Net.Payment.PaymentBuyItemResult paymentBuyItemResult = new Net.Payment.PaymentBuyItemResult();
					Net.Payment.PaymentBuyItemResultResponseDto paymentBuyItemResultResponseDto = paymentBuyItemResult.ApiRequest(this.paymentId, this.amount, os_type, this.receipt, productId, transactionId, signedData, signature);
					if (paymentBuyItemResultResponseDto == null) {
						paymentBuyItemResultResponseDto = new Net.Payment.PaymentBuyItemResultResponseDto();
					}
					resultCode = paymentBuyItemResultResponseDto.resultCode;
					
					if (! IsError()) {
						// One item is added per unit bought, so an amount of 3 calls
						// ItemAddNotUserItemID three times.
						for (var i = 0; i < amount; i ++) {
							GameState.ItemAddNotUserItemID(itemid);
						}
					}
				}
			}
			else {
				// Without the flag, every purchase goes to the general payment result, and success
				// sets chargeMoney from userGems.
				Net.Payment.PaymentResult paymentResult = new Net.Payment.PaymentResult();
				Net.Payment.PaymentResultResponseDto paymentResultResponseDto = paymentResult.ApiRequest(this.paymentId, this.amount, os_type, this.receipt, productId, transactionId, signedData, signature);
				if (paymentResultResponseDto == null) {
					paymentResultResponseDto = new Net.Payment.PaymentResultResponseDto();
				}
				resultCode = paymentResultResponseDto.resultCode;
				
				if (! IsError()) {
					GameState.user.user.chargeMoney = paymentResultResponseDto.userGems;
				}
			}
		}
		
		/// <summary>
		/// Codes 0, 50 and 9 count as success; anything else, including null, is an error.
		/// </summary>
		public override bool IsError()
		{
			if (resultCode == "0") {
				return false;
			}
			if (resultCode == "50") {
				return false;
			}
			if (resultCode == "9") {
				return false;
			}
			return true;
		}
	}
}
