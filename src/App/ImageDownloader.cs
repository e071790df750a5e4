/*
 * Downloads named files into the local content cache on background threads. Add rebuilds the base
 * URL from the server host, the language and a version folder, then pushes the name onto a shared
 * stack. Update, called from the draw loop, frees finished thread slots and starts at most one new
 * thread per call. Each DownloadThread pops one name, fetches it and exits, pushing the name back
 * on failure. The stack and the failure counter are changed under syncRoot.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;

namespace App {
	/**
	* 外部ファイルのダウンロードに関するクラスです。
	*/
	public static class ImageDownloader {
		
		private static string userName = null;
		private static string password = null;

		// 3GS上だと待たされ杉間があるのでここの設定は重要です。
		
		// サーバ正式決定時にここを書き換えること
		private const bool UseProductionServer = false;
		
		private static string baseUrl = "http://downloads.example/images/system/";
		
		/**
		* ダウンロードのリクエストをキューへ追加します。
		* 
		* @param FileName ダウンロードするファイル名
		*/
		public static void Add( string FileName ) {
			string r;
			if (Engine.Environment.os == Engine.Environment.OS.ANDROID) {
				r = ("2.01").Replace(".", string.Empty);
			} else {
				r = ("2.01").Replace(".", string.Empty);
			}
			baseUrl = "http://" + ConnectionUtil.GetServerHost() + "/images/system/"
				+ Engine.Environment.Language + "/" + r + "/";
				
			lock( syncRoot ) {
				queue.Push( FileName );
			}
		}
		
		/// <summary>
		/// Three slots cap concurrent downloads at three; a null slot is free.
		/// </summary>
		private static System.Threading.Thread[] threads = new System.Threading.Thread[3];
		
		/**
		* ダウンロードを行います。描画ループで回してください。
		*/
		public static void Update() {
			// ポーリング
			for ( int i = 0; i < threads.Length ; i++ ) {
				if ( threads[i] != null ) {
					if ( threads[i].ThreadState == System.Threading.ThreadState.Aborted || threads[i].ThreadState == System.Threading.ThreadState.Stopped ) {
						threads[i] = null;
					}
				}
			}
			
			// スレッドのリソースが空いていれば使用する
			lock (syncRoot ) {
				if ( queue.Count > 0 ) {
					for ( int i= 0; i < threads.Length ; i++ ) {
						if ( threads[i] == null ) {
							threads[i] = new System.Threading.Thread( DownloadThread );
							threads[i].IsBackground = true;
							threads[i].Priority = System.Threading.ThreadPriority.Lowest;
							threads[i].Start();
							// Only one thread starts per call, so three queued names take three
							// Update calls before all three are being fetched.
							return;
						}
					}
				}
			}
		}
		
		/**
		* Downloadスレッド<br>
		* このスレッドがファイルをダウンロードするメインスレッドです。
		*/
		private static void DownloadThread() {
			
			string  url = string.Empty;
			
			try {
				lock (syncRoot ) {
					// Pop throws on an empty stack, which happens when more threads start than
					// names remain; the catch ends that thread without doing anything.
					url = queue.Pop();
				}
			} catch (Exception) {
				return;
			}
			
			//★アンパサンド対策
			url = Engine.FileStore.EscapeAmpersand(url);
			
			string sDir;
			string fileName;
			
			// Example: url "ui/icons/a.png" gives sDir "ui/icons/", and the file is written to the
			// cache path for Content/ui/icons/a.png.
			sDir = url.Replace( System.IO.Path.GetFileName( url ), string.Empty );
			fileName = Engine.Environment.GetCachePath( "Content" + System.IO.Path.DirectorySeparatorChar + url );
			
			string savePath = Engine.Environment.GetCachePath( "Content" + System.IO.Path.DirectorySeparatorChar + sDir );
			
			System.IO.Directory.CreateDirectory( savePath );
			
			using ( System.Net.WebClient webclient = new System.Net.WebClient() ) {
				if (userName != null) {
					webclient.Credentials = new System.Net.NetworkCredential( userName, password );
				}
				try
				{
					// Backslashes become slashes so that local path separators form a valid URL.
					string downLoadPath = (baseUrl + url).Replace( "\\", "/" );
					System.IO.File.Delete(fileName);
					webclient.DownloadFile( downLoadPath, fileName );
					SuccessCount++;
				}
				catch (Exception)
				{
					lock (syncRoot ) {
						FailureCount++;
						// The name goes back on the stack, so a later Update starts a thread that
						// retries it before any older entry.
						queue.Push( url );
					}
				}
			}
		}

		public static int SuccessCount = 0;
		
		public static int FailureCount = 0;
		
		/**
		* 外部ファイルダウンロードキュー。
		*/
		private static System.Collections.Generic.Stack<string> queue = new System.Collections.Generic.Stack<string>();
		
		// スレッドセーフな何か
		private static readonly object syncRoot = new object();
	}
}
