/*
 * Wraps the Android activity's in-app billing calls for buying and consuming items. It also turns
 * purchases queued in GetPurchasesList into payment records saved in SaveCache. When
 * DEBUG.DebugFlagV is set, every instance method skips the activity and returns fixed results;
 * GetState then reports SUCCESS unless the last ConsumeItem set Dummy. A purchase starts with
 * BuyItem and polls GetState. The caller then reads GetPurchaseData, GetDataSignature and
 * GetTransactionId, and ExitBilling clears the stored item and order id.
 */
using System;
using System.Collections.Generic;

using Net.Master;

namespace App
{

    public class ChargeManager
    {
        /// <summary>
        /// Holds the trimmed item id from the last BuyItem or ConsumeItem call. GetState reports
        /// NULL while it is null.
        /// </summary>
        private string itemid;

        private ChargeManager.STATS stats;
        private string billingorderid;

		/// <summary>
		/// One purchase waiting for ProcessPurchases. Its Sku is compared with the master productId
		/// after both are trimmed.
		/// </summary>
		public class GetPurchases{
			public string Sku;
            public string PurchaseData;
			public string Signature;
		}
		public static List<GetPurchases> GetPurchasesList = new List<GetPurchases>();

        public enum STATS
        {
            NULL,
            CONNECT,
            SUCCESS,
            FILED,
            CANCEL,
            Dummy
        }

        /// <summary>
        /// Billing setup on the activity is skipped in debug mode.
        /// </summary>
        public ChargeManager()
        {
			if (DEBUG.DebugFlagV)
			{
				return;
			}
			Engine.EntryPointAndroid.GetActivity().InitInAppBlling();
        }
		
        public bool IsEnabled()
        {
			return (!DEBUG.DebugFlagV || true);
        }
        /// <summary>
        /// Force lets the call go ahead even while the stored state is CONNECT, and it is also
        /// passed on to the activity.
        /// </summary>
        public void ConsumeItem(string itemid, bool Force = false)
        {
			if (DEBUG.DebugFlagV)
			{
				this.stats = ChargeManager.STATS.Dummy;
				return;
			}
			if (!Force && this.stats == ChargeManager.STATS.CONNECT)
			{
				return;
			}
			Engine.Utility.Sleep(250);
			itemid = itemid.Trim();
			this.itemid = itemid;
			Engine.EntryPointAndroid.GetActivity().BillingConsumeConsumeItem(itemid, Force);
        }
		/// <summary>
		/// Joins the saved uuid, an underscore and the regional time as a numeric string, so a uuid
		/// of abc gives abc_ followed by digits.
		/// </summary>
		private static string GetBillingOrderId()
		{
			return SaveCache.GetInstance().uuid  + "_" + Engine.Utility.DateTimeToNumString(Engine.Utility.GetRegionalTime());
		}

        public void BuyItem(string itemid)
        {
			if (DEBUG.DebugFlagV)
			{
				this.stats = ChargeManager.STATS.SUCCESS;
				return;
			}
			if (this.stats == ChargeManager.STATS.CONNECT)
			{
				return;
			}
			Engine.Utility.Sleep(250);
			itemid = itemid.Trim();
			this.itemid = itemid;
			// A new order id is made for each buy and kept for GetTransactionId until ExitBilling
			// clears it.
			this.billingorderid = GetBillingOrderId();
			Engine.EntryPointAndroid.GetActivity().BillingBuyConsumeItem(itemid);
        }

        public ChargeManager.STATS GetState()
        {
			if (DEBUG.DebugFlagV)
			{
				if (this.stats == ChargeManager.STATS.Dummy)
				{
					return this.stats;
				}
				return ChargeManager.STATS.SUCCESS;
			}
			if (this.itemid == null)
			{
				return ChargeManager.STATS.NULL;
			}
			return Engine.EntryPointAndroid.GetActivity().BillingState();
        }
        public void ExitBilling()
        {
			if (DEBUG.DebugFlagV)
			{
				return;
			}
			this.itemid = null;
			this.stats = ChargeManager.STATS.NULL;
			this.billingorderid = null;
			Engine.EntryPointAndroid.GetActivity().BillingExit();
        }
        public string GetReceipt()
        {
			if (DEBUG.DebugFlagV)
			{
				return "dummyreceipt" + System.Environment.TickCount;
			}
			// Outside debug mode the result is always empty, which matches the empty receipt that
			// ProcessPurchases stores.
			return string.Empty;
        }
        public string GetTransactionId()
        {
			if (DEBUG.DebugFlagV)
			{
				return "" + System.Environment.TickCount;
			}
			return this.billingorderid;
        }
		public string GetPurchaseData(){

			if (DEBUG.DebugFlagV)
			{
				return "dummyjson" + System.Environment.TickCount;
			}
			return Engine.EntryPointAndroid.GetActivity().BillingGetPurchaseData();
		}
		public string GetDataSignature(){

			if (DEBUG.DebugFlagV)
			{
				return "dummysignature" + System.Environment.TickCount;
			}
			return Engine.EntryPointAndroid.GetActivity().BillingGetDataSignature();
		}

		/// <summary>
		/// Returns false and leaves the queue untouched when master data is not loaded or the queue
		/// is empty. Otherwise each queued purchase whose Sku matches a payment entry becomes a
		/// PaymentRecord. Unmatched purchases are dropped when the queue is cleared, the save runs
		/// once at the end, and the result is true.
		/// </summary>
		public static bool ProcessPurchases()
		{
			bool result;
			if (MasterDataCache.data == null)
			{
				result = false;
			}
			else
			{
				bool flag = ChargeManager.GetPurchasesList.Count < 1;
				if (flag)
				{
					result = false;
				}
				else
				{
					for (int i = 0; i < ChargeManager.GetPurchasesList.Count; i++)
					{
						List<MasterPaymentResponseDto> listA = MasterDataCache.GetPaymentList(0);
						MasterPaymentResponseDto masterPaymentResponseDto = null;
						// The loop has no break, so if several entries share a productId, the last
						// one wins.
						for (int j = 0; j < listA.Count; j++)
						{
							bool flag2 = listA[j].productId.Trim().Equals(ChargeManager.GetPurchasesList[i].Sku.Trim());
							if (flag2)
							{
								masterPaymentResponseDto = listA[j];
							}
						}
						bool flag3 = masterPaymentResponseDto != null;
						if (flag3)
						{
							SaveCache.PaymentRecord item = default(SaveCache.PaymentRecord);
							item.amount = masterPaymentResponseDto.amount;
							item.paymentId = masterPaymentResponseDto.id;
							item.productId = ChargeManager.GetPurchasesList[i].Sku.Trim();
							item.receipt = string.Empty;
							item.signature = ChargeManager.GetPurchasesList[i].Signature;
							item.signedData = ChargeManager.GetPurchasesList[i].PurchaseData;
							// Each record gets a new id from GetBillingOrderId rather than the one
							// kept by BuyItem.
							item.transactionId = GetBillingOrderId();
							item.ItemName = GameState.TextProvider.GetText("MARKET_32", new object[]
							{
								MarketScene.FormatNumber(masterPaymentResponseDto.amount, 9)
							});
							SaveCache.GetInstance().PaymentResultSaveList.Add(item);
						}
					}
					ChargeManager.GetPurchasesList.Clear();
					SaveCache.SaveWithRetry();
					result = true;
				}
			}
			return result;
		}

    }
}
