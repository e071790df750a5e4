// Stand-in for Google Play in-app billing (play.billing.v3): there is no store on this machine, so the account is
// unpaid: the inventory is empty and no purchase succeeds.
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
		public Buy(string sku, int requestId, string itemType, string developerPayload) : base(requestId) { }

		internal override Response Answer(BillingService service)
		{
			return new Response { Success = false };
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
		readonly IPlayListener listener;

		public BillingService(Android.App.Activity activity, IPlayListener listener, string publicKey)
		{
			// Google Play billing checks each purchase's signature against the app's public key;
			// this stub keeps neither the key nor the activity and checks nothing.
			this.listener = listener;
		}

		public Inventory CurrentInventory { get; } = new Inventory();
		public string PurchaseData { get; }
		public string DataSignature { get; }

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
