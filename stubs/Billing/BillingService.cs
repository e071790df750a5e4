// Stand-in for Google Play in-app billing (play.billing.v3): there is no store on this machine, so the account is
// unpaid: the inventory is empty and no purchase succeeds. Only a test's own call (ApproveNextPurchaseForTest) lets one through.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace play.billing.v3
{
	public interface IPlayListener
	{
		void Connected();
		void Disconnected();
	}

	public static class Security
	{
		public static bool ExpectSignature = true;
	}

	public class Purchase
	{
		public string Sku;
		public string PurchaseData;
		public string DataSignature;
	}

	public class Inventory
	{
		readonly List<Purchase> purchases = new List<Purchase>();
		public IEnumerable<Purchase> Purchases => purchases;
		internal void Add(Purchase purchase) { purchases.Add(purchase); }
		public void ErasePurchase(string sku) { purchases.RemoveAll(p => p.Sku == sku); }
	}

	public class Response
	{
		public bool Success;
	}

	public class GetPurchasesResponse : Response
	{
		public IList<Purchase> Items = new List<Purchase>();
	}

	public abstract class Request
	{
		protected Request(int requestId) { RequestId = requestId; }
		public int RequestId { get; }
		internal abstract Response Answer(BillingService service);
	}

	public class GetPurchases : Request
	{
		// Every item type answers from the one inventory.
		public GetPurchases(string itemType, int requestId) : base(requestId) { }
		internal override Response Answer(BillingService service)
		{
			return new GetPurchasesResponse { Success = true, Items = new List<Purchase>(service.CurrentInventory.Purchases) };
		}
	}

	public class Buy : Request
	{
		readonly string sku, developerPayload;
		public Buy(string sku, int requestId, string itemType, string developerPayload) : base(requestId)
		{
			this.sku = sku;
			this.developerPayload = developerPayload;
		}

		internal override Response Answer(BillingService service)
		{
			lock (BillingService.approved)
			{
				if (!BillingService.approved.Remove(sku))
					return new Response { Success = false };
			}
			var purchase = new Purchase
			{
				Sku = sku,
				PurchaseData = Newtonsoft.Json.JsonConvert.SerializeObject(new { productId = sku, purchaseState = 0, developerPayload, purchaseToken = "test." + RequestId }),
				DataSignature = string.Empty,
			};
			service.CurrentInventory.Add(purchase);
			service.PurchaseData = purchase.PurchaseData;
			service.DataSignature = purchase.DataSignature;
			return new Response { Success = true };
		}
	}

	public class ConsumePurchase : Request
	{
		readonly Purchase purchase;
		public ConsumePurchase(Purchase purchase, int requestId) : base(requestId) { this.purchase = purchase; }
		internal override Response Answer(BillingService service)
		{
			foreach (Purchase p in service.CurrentInventory.Purchases)
				if (p == purchase)
					return new Response { Success = true };
			return new Response { Success = false };
		}
	}

	public class BillingService
	{
		internal static readonly List<string> approved = new List<string>();

		// For tests only: the next Buy of this SKU succeeds.
		public static void ApproveNextPurchaseForTest(string sku)
		{
			lock (approved)
				approved.Add(sku);
		}

		readonly IPlayListener listener;

		public BillingService(Android.App.Activity activity, IPlayListener listener, string publicKey)
		{
			this.listener = listener;
		}

		public Inventory CurrentInventory { get; } = new Inventory();
		public string PurchaseData { get; internal set; }
		public string DataSignature { get; internal set; }

		public Task<bool> Connect()
		{
			listener.Connected();
			return Task.FromResult(true);
		}

		public Task<T> SendRequest<T>(Request request) where T : Response
		{
			return Task.FromResult((T)request.Answer(this));
		}

		// No purchase screen is ever started here, so no activity result is the service's.
		public bool HandleActivityResult(int requestCode, int resultCode, Android.Content.Intent data)
		{
			return false;
		}
	}
}
