/*
 * Creates a network implementation from a type code; every code, known or not, yields a new
 * HttpWebRequestManage.
 */
namespace Net.Manage
{
	public class NetFactory {
		public const int HTTP_WEB_REQUEST = 0;	// HttpWebRequestManageインスタンス取得
		public const int UNITY_WEB = 1;
	  	
		public static NetManageInterface GetInstance(int type){
			switch (type) {
			case HTTP_WEB_REQUEST:
				return new HttpWebRequestManage();
			case UNITY_WEB:
				return new HttpWebRequestManage();
			default:
				return new HttpWebRequestManage();
			}
		}
	}
}
