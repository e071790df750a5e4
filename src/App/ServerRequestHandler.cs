/*
 * Runs two kinds of upload one at a time, triggered by the sendKitty and sendFriend flags on
 * SaveCache. All state is static: loadingScreen is the request in flight, mode records which kind
 * was last started, conerr blocks new sends after a failure, and msgbox is the error dialog. On a
 * failed result Update shows the error and keeps mode, so RetryLastRequest can resend; on success
 * it resets mode and calls SaveCache.Save. CloseMessageBox and IsMessageBoxExiting re-enable the
 * footer buttons that Update disabled.
 */
using System;
using System.Runtime.CompilerServices;
using Engine;
namespace App
{
	internal class ServerRequestHandler
	{
		private static MessageScreen msgbox;
		private static LoadingScreen loadingScreen;
		private static PartyResultTask api_partyresult;
		private static FavoriteRequest api_favresult;
		private static bool conerr;
		/// <summary>
		/// Holds 0 when idle or after a success, 1 for a favourite send and 2 for a party send. It
		/// stays set after a failure so RetryLastRequest knows which request to resend.
		/// </summary>
		private static int mode;
		private static void SendFavoriteResult()
		{
			api_favresult = new FavoriteRequest();
			loadingScreen = new LoadingScreen(api_favresult, null, false);
			Screens.ScreenManager.GetInstance().AddScreen(loadingScreen);
			ServerRequestHandler.conerr = false;
			ServerRequestHandler.mode = 1;
		}
		private static void SendPartyResult()
		{
			api_partyresult = new PartyResultTask();
			loadingScreen = new LoadingScreen(api_partyresult, null, false);
			Screens.ScreenManager.GetInstance().AddScreen(loadingScreen);
			ServerRequestHandler.conerr = false;
			ServerRequestHandler.mode = 2;
		}
		/// <summary>
		/// Call this every frame. While a request is running it waits for 通信終了; when idle and no
		/// error is pending it starts at most one queued send, and party data goes before favourites. The send flag is cleared
		/// before the request, so if the request fails it is retried through RetryLastRequest, not
		/// sent again from the flag.
		/// </summary>
		public static void Update()
		{
			if (ServerRequestHandler.loadingScreen != null)
			{
				if (ServerRequestHandler.loadingScreen.GetState() == ApiRequestBase.状態.通信終了)
				{
					string text = ServerRequestHandler.loadingScreen.GetResultCode();
					string errorMessage = ServerRequestHandler.loadingScreen.GetErrorMessage();
					ServerRequestHandler.loadingScreen.ExitScreen();
					ServerRequestHandler.loadingScreen = null;
					// Any result code other than the string "0" counts as an error. An open box is
					// closed first, and because CloseMessageBox re-enables the footer,
					// DisableAllButtons must come after it.
					if (!text.Equals("0"))
					{
						if (ServerRequestHandler.msgbox != null)
						{
							ServerRequestHandler.CloseMessageBox();
						}
						FooterScreen.GetInstance().DisableAllButtons();
						ServerRequestHandler.msgbox = new MessageScreen(errorMessage, PopupDialog.DialogType.OK, "common/popupwindow_02");
						Screens.ScreenManager.GetInstance().AddScreen(ServerRequestHandler.msgbox);
						ServerRequestHandler.conerr = true;
					}
					else
					{
						ServerRequestHandler.conerr = false;
						ServerRequestHandler.mode = 0;
						SaveCache.Save();
					}
				}
			}
			else if (!ServerRequestHandler.conerr)
			{
				SaveCache instance = SaveCache.GetInstance();
				if (instance.sendKitty)
				{
					instance.sendKitty = false;
					ServerRequestHandler.SendPartyResult();
				}
				else
				{
					if (instance.sendFriend)
					{
						instance.sendFriend = false;
						ServerRequestHandler.SendFavoriteResult();
					}
				}
			}
		}
		/// <summary>
		/// Returns true only when no request is running and mode is still nonzero. Since a success
		/// resets mode, that happens only after a failure. While a request is in flight, or after a
		/// success, it returns false.
		/// </summary>
		public static bool exec()
		{
			bool result;
			if (ServerRequestHandler.loadingScreen != null)
			{
				result = false;
			}
			else
			{
				if (ServerRequestHandler.mode == 0)
				{
					result = false;
				}
				else
				{
					result = true;
				}
			}
			return result;
		}
		public static void RetryLastRequest()
		{
			// Does nothing unless the last request failed. The Send methods reset conerr, so
			// Update handles the new request normally. The error box is not closed here.
			if (ServerRequestHandler.conerr)
			{
				if (ServerRequestHandler.mode == 1)
				{
					ServerRequestHandler.SendFavoriteResult();
				}
				else
				{
					if (ServerRequestHandler.mode == 2)
					{
						ServerRequestHandler.SendPartyResult();
					}
				}
			}
		}
		public static void CloseMessageBox()
		{
			if (ServerRequestHandler.msgbox != null)
			{
				FooterScreen.GetInstance().EnableAllButtons();
				ServerRequestHandler.msgbox.ExitScreen();
				ServerRequestHandler.msgbox = null;
			}
		}
		public static bool IsMessageBoxExiting()
		{
			bool result;
			if (ServerRequestHandler.msgbox == null)
			{
				result = false;
			}
			else
			{
				// Re-enables the footer as a side effect whenever the box is exiting, but leaves
				// msgbox set. It therefore keeps returning true, and re-enabling the footer, on
				// every call until CloseMessageBox clears msgbox.
				if (ServerRequestHandler.msgbox.IsExiting)
				{
					FooterScreen.GetInstance().EnableAllButtons();
				}
				result = ServerRequestHandler.msgbox.IsExiting;
			}
			return result;
		}
	}
}
