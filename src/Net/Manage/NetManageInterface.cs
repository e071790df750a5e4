/*
 * Declares the HTTP calls: start a GET or POST, add body data and headers, set the timeout, then
 * read the response text and status code.
 */
namespace Net.Manage
{
	/// <summary>
	/// 通信処理インターフェース (HttpWebRequestManage の公開メンバー)
	/// </summary>
	public interface NetManageInterface {
		void GetRequest(string url);
		void PostRequest(string url);
		string GetText();
		string GetStatusCode();
		void addPostDataByte(string postData);
		void addHeader(string key, string values);
		void SetTimeOut(long ltimeout);
	}
}
