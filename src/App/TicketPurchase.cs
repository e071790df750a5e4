/*
 * Buys a product through ChargeManager and, for product ids 4 and 6, reports the receipt to the
 * server. Request looks up the payment master entry, starts the store purchase, polls until it
 * ends, and saves a payment record to the save cache. It then sends the matching result call,
 * clears the record and consumes the product. Because the record is saved before the server call
 * and cleared only after it, a failure in between leaves the record stored. A cancelled or failed
 * purchase sets "1" and returns; a server or consume failure throws ServerErrorException.
 */
using System;
using System.Collections.Generic;
using Net;
using Net.User;
using Net.Payment;
using Net.Character;

using Engine;

namespace App
{
	/// <summary>
	/// Tickets
	/// </summary>

	public class TicketPurchase
	:ApiRequestBase
	{
		
		/// <summary>
		/// One ChargeManager per instance; its state drives both polling loops.
		/// </summary>
		private readonly ChargeManager cm = new ChargeManager ();

		/// <summary>
		/// Maps 5, 7 and 8 to store paths; any other id yields "market/ticket".
		/// </summary>
		public static string GetTicketPath (int TicketID)
		{
			
			string result = "market/ticket";
			
			if (TicketID == 5) {
				result = "market/ticket";
			}
			if (TicketID == 7) {
				result = "market/key";
			}
			if (TicketID == 8) {
				result = "market/ticket2";
			}

			return result;
		}

		
		private int TicketID = -1;		// 5=Ticket 7=key 8

		public TicketPurchase (int TicketID)
		{
			this.TicketID = TicketID;
			if (TicketID == 4) {
				return;
			}
			if (TicketID == 6) {
				return;
			}

			new Exception ();

		}

		
		public override void Request ()
		{
			//  KeyId=7, TicketId=8, Ticket=5
			
			// 支払い先情報を確認
			Net.Master.MasterPaymentResponseDto MyMPRD = null;
			{
				
				// If several entries share the itemId, the last one wins.
				List<Net.Master.MasterPaymentResponseDto> master = MasterDataCache.GetPaymentList (0);
				foreach (Net.Master.MasterPaymentResponseDto item in master) {
					if (item.itemId == this.TicketID) {
						MyMPRD = item;
					}
				}
				
				// もしなかったら　ダミーデータを送る
				if (MyMPRD == null) {
					// Fallback entry with placeholder values so the purchase can still proceed.
					MyMPRD = new Net.Master.MasterPaymentResponseDto ();
					MyMPRD.id = 0;
					MyMPRD.itemId = this.TicketID;
					MyMPRD.price = 1;
					MyMPRD.productId = "productId";
					MyMPRD.amount = 1;
					MyMPRD.displayPrice = 99;
					MyMPRD.wwItemimage = "anywhay/blank";
					MyMPRD.wwItemname = "anywhay/blank";
				}

				//通常決済
				this.cm.BuyItem (MyMPRD.productId);
			}
			
			
			// Polls every 16 ms until the purchase reaches success, cancel or failure, with no
			// limit on the wait.
			do {
				Utility.Sleep (16);
				
			} while (		this.cm.GetState () != ChargeManager.STATS.SUCCESS 
				      	&&	this.cm.GetState () != ChargeManager.STATS.CANCEL
			         	&&	this.cm.GetState () != ChargeManager.STATS.FILED	);





			// Cancel and failure return "1" without throwing and before any record is saved.
			if (this.cm.GetState () != ChargeManager.STATS.SUCCESS) {
				this.resultCode = "1";
				return;
			}
			

			// 支払いに帰ってきたデーター
			SaveCache.PaymentRecord SyuuseiPMRD;
			{
				SyuuseiPMRD = new SaveCache.PaymentRecord ();
				SyuuseiPMRD.amount = MyMPRD.amount;
				SyuuseiPMRD.paymentId = MyMPRD.id;
				SyuuseiPMRD.productId = MyMPRD.productId;
				SyuuseiPMRD.receipt = this.cm.GetReceipt ();
				SyuuseiPMRD.signature = this.cm.GetDataSignature ();
				SyuuseiPMRD.signedData = this.cm.GetPurchaseData ();
				SyuuseiPMRD.transactionId = this.cm.GetTransactionId ();
				SyuuseiPMRD.ItemName = MyMPRD.productId;
			}
			
			// 結果をストックにいれて、保存する。
			SaveCache.GetInstance ().PaymentResultSaveList.Add (SyuuseiPMRD);
			// Persisted before the server call so the receipt stays stored if a later step fails.
			SaveCache.SaveWithRetry ();


			// 支払いデータをサーバーに送ってやる。
			{
			
				// Platform code is 1 unless running on iPhone, where it is 2.
				int os = 1; //Android
				if (Engine.Environment.os == Engine.Environment.OS.IPHONE) {
					os = 2;
				}
					
					
				// Only ids 4 and 6 trigger a server call; for any other id the flow goes straight
				// to clearing the record.
				if (this.TicketID == 4) {
					Net.Payment.PaymentBoxResult a = new Net.Payment.PaymentBoxResult ();
					Net.Payment.PaymentBoxResultResponseDto b = a.ApiRequest (SyuuseiPMRD.paymentId, SyuuseiPMRD.amount, os, SyuuseiPMRD.receipt, SyuuseiPMRD.productId, SyuuseiPMRD.transactionId, SyuuseiPMRD.signedData, SyuuseiPMRD.signature);
					
					if (b == null) {
						this.resultCode = "1";
						throw new ServerErrorException ();
					}
					
					// A non-"0" code is stored and thrown, leaving the saved record in place and
					// the product unconsumed.
					if (!b.resultCode.Equals ("0")) {
						this.resultCode = b.resultCode;
						throw new ServerErrorException ();
					}

					// Applies the new character box size returned by the server.
					GameState.user.user.characterBox = b.characterBox;
				}
				if (this.TicketID == 6) {
					Net.Payment.PaymentFriendExtensionResult a = new Net.Payment.PaymentFriendExtensionResult ();

					Net.Payment.PaymentFriendExtensionResultResponseDto b = a.ApiRequest (SyuuseiPMRD.paymentId, SyuuseiPMRD.amount, os, SyuuseiPMRD.receipt, SyuuseiPMRD.productId, SyuuseiPMRD.transactionId, SyuuseiPMRD.signedData, SyuuseiPMRD.signature);
					
					if (b == null) {
						this.resultCode = "1";
						throw new ServerErrorException ();
					}
					
					if (!b.resultCode.Equals ("0")) {
						this.resultCode = b.resultCode;
						throw new ServerErrorException ();
					}

					// Applies the new friend capacity returned by the server.
					GameState.user.userRank.friendCapacity = b.friendCapacity;
				}

				
				// 検証データを消して保存して、クライアントの支払いを終了する
				{
					// Cleared only after the server has accepted the payment.
					SaveCache.GetInstance ().PaymentResultSaveList.Clear ();
					SaveCache.SaveWithRetry ();
					
					this.cm.ConsumeItem (MyMPRD.productId, true);
					
					do {
						Utility.Sleep (16);
						
					} while (		this.cm.GetState () != ChargeManager.STATS.Dummy 
					         	&& 	this.cm.GetState () != ChargeManager.STATS.CANCEL
					         	&&	this.cm.GetState () != ChargeManager.STATS.FILED	);
				}
			}
				
			
			// The consume step must end in the Dummy state; cancel or failure throws.
			if (this.cm.GetState () != ChargeManager.STATS.Dummy) {
				this.resultCode = "1";
				throw new ServerErrorException ();
			}
				
			// 正常に終了


			this.resultCode = "0";
		}
	}



}
