/*
 * One user item, by userItemId, inside the list that SaleItemResult sends.
 */
namespace Net.Item {
	public class SaleItemRequestDto : CommonRequestDto{
		/// <summary>
        /// リクエストDTO： App_Dto_Request_Item_SaleItem
		/// </summary>
		
		public int userItemId;
		public string remoteClass = "App_Dto_Request_Item_SaleItem";
		
	}
}
