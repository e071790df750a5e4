/*
 * Sends one HTTP request per call and keeps the response body as text. Headers, POST data and
 * timeout are stored first through addHeader, addPostDataByte and SetTimeOut. GetRequest or
 * PostRequest then builds a fresh HttpWebRequest from them in Initialize and writes any body, and
 * SendRequest reads the whole response into text, which GetText returns.
 */
using System.Collections;
using System.Net;
using System.IO;
using System.Text;
using System.Threading;
using System.Security.Cryptography;
using System.Net.Sockets;

namespace Net.Manage
{
	public class HttpWebRequestManage : NetManageInterface{
		
		protected Hashtable headers = new Hashtable();
		protected string text = null;
		protected byte[] postData = null;
		/// <summary>
		/// Zero means no timeout is applied and the HttpWebRequest defaults stay in force.
		/// </summary>
		protected long timeout = 0;
		protected string statusCode = null;
		
		private HttpWebRequest httpWebRequest;
				
		/// <summary>
		/// リソース初期化
		/// </summary>
		private void Initialize(string url, string method) {
			httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(url);
			// 初期化ステート
			httpWebRequest.Method = method;
			// ヘッダーを追加
			foreach(DictionaryEntry header in headers) {
				httpWebRequest.Headers.Set((string)header.Key, (string)header.Value);
			}
			// タイムアウトを設定
			if(timeout != 0) {
				// The timeout is in milliseconds; a long above int.MaxValue does not fit and wraps
				// on this cast.
				httpWebRequest.Timeout = (int)timeout;
				httpWebRequest.ReadWriteTimeout = (int)timeout;
			}
			httpWebRequest.AllowWriteStreamBuffering = true;
			httpWebRequest.AllowAutoRedirect = true;
			httpWebRequest.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;
			httpWebRequest.KeepAlive = true;
			httpWebRequest.Pipelined = true;
		}
		
		/// <summary>
		/// GETメソッドを用いて、サーバからHTTPによる応答を受取る
		/// </summary>
		/// <param name = "url">接続するサーバのURL</param>
		public void	GetRequest(string url) {
			Initialize(url, "GET");
			SendRequest();
		}
		
		/// <summary>
		/// POSTメソッドを用いて、サーバへリクエストを行います
		/// </summary>
		/// <param name = "url">接続するサーバのURL</param>
		public void PostRequest(string url) {
			Initialize(url, "POST");
			// With no stored data nothing is written to the request stream.
			if(postData != null) {
				byte[] byteArray = postData;
				httpWebRequest.ContentLength = byteArray.Length;
				// The request stream must be written and closed before GetResponse, which is why
				// the using block ends before SendRequest.
				using (Stream reqStream = httpWebRequest.GetRequestStream()) {
					reqStream.Write(byteArray, 0, byteArray.Length);
				}
			}
			SendRequest();
		}
				
		/// <summary>
		/// サーバとのリクエストを送信し、応答を受信する
		/// </summary>
		private void SendRequest() {
			Stream stream = null;
			StreamReader reader = null;
			try {
				// GetResponse throws WebException for error statuses and network failures, so text
				// keeps its previous value.
				HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse();
				stream = response.GetResponseStream();
				reader = new StreamReader(new BufferedStream(stream));
				text = reader.ReadToEnd();
			} finally {
				if (reader != null) reader.Close();
				if (stream != null) stream.Close();
			}
		}
		
		/// <summary>
		/// サーバとの応答したテキストを取得
		/// </summary>
		public string GetText(){
			return text;
		}
		
		/// <summary>
		/// ステートコード取得
		/// </summary>
		public string GetStatusCode(){
			return string.Empty;
		}
		
		/// <summary>
		/// POST送信用データ格納
		/// </summary>
		public void addPostDataByte (string postData){
			// Encoded as UTF-8; the bytes stay stored and are sent again by every later
			// PostRequest on this instance.
			this.postData = Encoding.UTF8.GetBytes(postData);
		}
		
		/// <summary>
		/// ヘッダーデータ格納
		/// </summary>
		public void addHeader (string key, string values){
			// Hashtable.Add throws ArgumentException if the key was already added.
			headers.Add (key, values);
		}
		
		/// <summary>
		/// タイムアウト設定（ミリ秒指定）
		/// </summary>
		public void SetTimeOut(long ltimeout){
			this.timeout = ltimeout;
		}
		
	}
}
