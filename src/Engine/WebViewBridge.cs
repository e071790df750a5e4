/*
 * Opens, hides and queries web views hosted by the Android activity, each selected by an index.
 * OpenWebView fills a request header dictionary, by default adding an Authorization header signed
 * for the URL and a Target-Server header, and hands it to the activity with one of the layout
 * positions. Open and hide swallow any exception, while GetURL lets exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


using Debug = System.Diagnostics.Debug;

namespace Engine
{
    public static class WebViewBridge
    {
        #region いくつかのパラメータ
        /// <summary>
        /// Layout presets passed through to the activity.
        /// </summary>
        public enum WebViewPosition
        {
            /// <summary>
            /// 画面中央に表示
            /// </summary>
            CENTER,
            /// <summary>
            /// 左側に表示
            /// </summary>
            LEFT,
            T1,
            /// <summary>
            /// 左側下
            /// </summary>
            T2,
            /// <summary>
            /// ヘッダー除き・見切れ押さない
            /// </summary>
            T3,
            /// <summary>
            /// 黒を消さない・全ての設定を見切れ押さない
            /// </summary>
            FULL,
            /// <summary>
            /// 前回表示されていたパラメータを使って表示
            /// </summary>
            NULL,
        }
        static WebViewPosition bpos = WebViewPosition.NULL;
        static string burl = String.Empty;
        public static bool IsOpen = false;
        #endregion
        #region OpenWebView(表示)
        public static void OpenWebView(int index, WebViewPosition pos, String url,Dictionary<String,String> header = null,bool isAuth = true)
        {
            try
            {
                // A missing dictionary becomes empty so Auth can add to it; a caller's dictionary
                // is changed in place.
                if (header == null)
                {
                    header = new Dictionary<String, string>();
                }
   
                // With isAuth false only the caller's headers are sent.
                if (isAuth)
		 {
                    Auth(url, header);
                }
                EntryPointAndroid.GetActivity().ShowWebView(index, pos, url, header);
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #region Auth(認証ヘッダー)
        /// <summary>
        /// Builds a GET signature for the URL with a fresh nonce and the current auth token, then
        /// overwrites any existing Authorization and Target-Server entries.
        /// </summary>
        private static void Auth(String url,Dictionary<String,String> header)
        {
            Auth auth = new Auth();
            auth.SetMethod("GET");
            auth.SetUrl(url);
            auth.SetAppId("YOUR_APP_ID");
            // A new nonce each call, so each open is signed on its own.
            auth.SetAuthNonce(NetUtil.GetNonce());
            auth.SetAuthVersion("1.0");
            auth.SetAuthToken(NetUtil.GetAuthToken());
            auth.SetSecretKey("YOUR_SECRET_KEY");
           
            String authorization = auth.GetAuthorization();
            header["Authorization"] = authorization;
            header["Target-Server"] = Share.ProductType;
        }
        #endregion
        #region HideWebView(非表示)
        public static void HideWebView(int index)
        {
            try
            {
                // Any failure while hiding is ignored.
                EntryPointAndroid.GetActivity().HidewWebview(index);
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #region GetURL(URL取得)
        public static String GetURL(int index)
        {
            // Not wrapped in a try, so exceptions from the activity reach the caller.
            return EntryPointAndroid.GetActivity().GetURLWebview(index);
        }
        #endregion
    }
}
