/*
 * Runs a server request on a background thread behind a loading overlay, then either moves to a
 * follow-up screen or shows an error dialog. LoadContent builds a hidden gauge and outlined label
 * and starts RunWorker, which calls CheckServer: a one-time version check, the supplied request,
 * result-code checks and, with a session key, a master-data refresh at most every five minutes.
 * The worker writes error, dialogState, progress and loadState; Update polls loadState on the game
 * thread and reacts once the worker reaches END. Touch handles the dialog's OK button and the
 * maintenance close button.
 */
using System;
using System.Threading;
using Microsoft.Xna.Framework;
using Engine;
using Net;
using Net.Master;

namespace App
{
    class LoadingScreen : Engine.TouchScreen, IDisposable
    {
        /// <summary>
        /// Starts 3,000,000 ms behind the current tick count, so the first IsMasterCheckDue call in
        /// a process already sees far more than MasterCheckInterval elapsed. Being static, the
        /// interval is shared by every LoadingScreen instance.
        /// </summary>
        private static long lastMasterCheckTick = System.Environment.TickCount - (3000 * 1000);
        /// <summary>
        /// 300,000 ms of TickCount, which is five minutes between master-data checks.
        /// </summary>
        private const long MasterCheckInterval = 300 * 1000;
        /// <summary>
        /// Shared with UpdateScene.StartState: whichever runs first performs the VersionCheck, and
        /// the other skips it for the rest of the process.
        /// </summary>
        public static bool SessionChecked = false;

        /// <summary>
        /// The failure the worker saw; Update, Touch, GetErrorMessage and ExitScreen all branch on
        /// it.
        /// </summary>
        public enum ERROR
        {
            None,
            Congestion,
            NetworkError,
            UNKNOWN,
            Maintenance,
            VersionOutdated,
        };

        /// <summary>
        /// SET is written by the worker when a dialog is needed; Update turns it into SHOW when it
        /// opens the dialog, so the dialog is set up once.
        /// </summary>
        public enum DialogState
        {
            None,
            SET,
            SHOW,
        }

        /// <summary>
        /// Worker lifecycle: RUN while it runs, END from its finally block, and CATCH once Update
        /// has reacted to END, so that reaction happens once per run.
        /// </summary>
        public enum LoadState
        {
            None,
            RUN,
            END,
            CATCH,
        }

        private ERROR error;
        private DialogState dialogState;
        private LoadState loadState;
        private Engine.GaugeBar gauge;
        /// <summary>
        /// Gauge fill from 0 to 1. It stays 0 unless a master-data download starts, and both
        /// threads change it under syncRoot.
        /// </summary>
        private float progress;

        /// <summary>
        /// Five copies of the same text: four black ones offset by one pixel diagonally and a white
        /// one in the middle, which together draw outlined text.
        /// </summary>
        private readonly Engine.TextLabel[] text =
            new Engine.TextLabel[5];

        private Engine.Sprite popupWindow;
        private Engine.Sprite fullblack;
        private Engine.Sprite closeButton;

        /// <summary>
        /// Guards progress, the gauge and the labels, which the worker and Update change from
        /// different threads.
        /// </summary>
        private readonly object syncRoot = new object();
        /// <summary>
        /// While true, Update sets Ui.ShowRequested every frame; it is set true again whenever an
        /// error dialog opens.
        /// </summary>
        public bool LockInput = true;

        /// <summary>
        /// Released by Dispose(bool) when disposing is true.
        /// </summary>
        private System.Net.WebClient client = new System.Net.WebClient();

        /// <summary>
        /// The request the worker connects; GetResultCode and GetErrorMessage read its result code
        /// after the worker ends.
        /// </summary>
        private ApiRequestBase api = null;
        public ApiRequestBase Api
        {
            get
            {
                return api;
            }
        }

        /// <summary>
        /// When no next scene is set, decides whether GoNext closes this screen after a successful
        /// load.
        /// </summary>
        private bool autoclose = false;
        private Screens.GameScreen nextscene = null;

        /// <summary>
        /// The worker running RunWorker; Touch ignores all input while it is alive.
        /// </summary>
        private Thread thread = null;

        private bool disposed = false;

        public LoadingScreen(ApiRequestBase api, Screens.GameScreen nextscene = null, bool autoclose = false)
        {
            // The request does not run here; it starts only when LoadContent starts the worker.
            IsEnabled = false;
            this.api = api;
            SetNextScene(nextscene);
            this.autoclose = autoclose;
        }

        /// <summary>
        /// 次のシーンを設定する
        /// </summary>
        /// <param name="nextscene"></param>
        public void SetNextScene(Screens.GameScreen nextscene)
        {
            this.nextscene = nextscene;
        }
        

        /// <summary>
        /// Clears leftover message-window text and buttons and brings this screen to the front. The
        /// gauge and labels are built hidden before the worker starts, so UpdateMasterData can show
        /// them from the worker thread.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            Engine.Ui.MessageWindow.SetText(string.Empty);
            Engine.Ui.MessageWindow.ConfigureButtons(PopupDialog.DialogType.NULL);
            Manager.BringToFront(this);

            gauge = GaugeBar.Create(
                "mypage/mypage_rankgauge_bg",
                "mypage/mypage_rankgauge_frame",
                "mypage/mypage_rankgauge_gauge"
                );
            gauge.Move(0, 157).SetVisible(false);
            SpriteGroup.Add(gauge);

            text[0] = SpriteGroup.AddText(GameState.TextProvider.GetText("UPDATE_DOWNLOAD"), 0, 0);
            // Each copy is placed from the first label's height so all five sit around y 165 minus
            // that height, differing only by the one-pixel offsets.
            text[0].Move(1, 165 - text[0].H + 1).SetVisible(false).SetColor(Color.Black);
            text[1] = SpriteGroup.AddText(GameState.TextProvider.GetText("UPDATE_DOWNLOAD"), 0, 0);
            text[1].Move(1, 165 - text[0].H - 1).SetVisible(false).SetColor(Color.Black);
            text[2] = SpriteGroup.AddText(GameState.TextProvider.GetText("UPDATE_DOWNLOAD"), 0, 0);
            text[2].Move(-1, 165 - text[0].H + 1).SetVisible(false).SetColor(Color.Black);
            text[3] = SpriteGroup.AddText(GameState.TextProvider.GetText("UPDATE_DOWNLOAD"), 0, 0);
            text[3].Move(-1, 165 - text[0].H - 1).SetVisible(false).SetColor(Color.Black);
            text[4] = SpriteGroup.AddText(GameState.TextProvider.GetText("UPDATE_DOWNLOAD"), 0, 0);
            text[4].Move(0, 165 - text[0].H).SetVisible(false).SetColor(Color.White);

            // loadState stays None, and Update does nothing, until the worker begins.
            StartThread();
        }

        /// <summary>
        /// Skips when the previous worker's ThreadState is exactly Background. Otherwise a new
        /// lowest-priority thread runs RunWorker, which the Congestion retry in Touch relies on.
        /// </summary>
        private void StartThread()
        {
            if (thread != null && thread.ThreadState == System.Threading.ThreadState.Background)
            {
                return;
            }

            thread = new Thread(RunWorker);
            // A background thread does not keep the process alive.
            thread.IsBackground = true;
            thread.Priority = ThreadPriority.Lowest;
            thread.Start();
        }

        /// <summary>
        /// Decides error and dialogState for the whole load. Every early return leaves dialogState
        /// SET, and reaching the end with error None means success.
        /// </summary>
        private void CheckServer()
        {
            // The version check runs once per process. A "300" result maps to Maintenance and ends
            // the load before the supplied request is sent.
            if (!SessionChecked)
            {
                VersionCheck versionApi = new VersionCheck();
                versionApi.Connect();
                SessionChecked = true;
                if (versionApi.GetResultCode().Equals("300"))
                {
                    error = ERROR.Maintenance;

                    dialogState = DialogState.SET;

                    // Maintenance and VersionOutdated close the other screens, and ExitScreen on
                    // this class also refuses to exit for both.
                    ExitOtherScreens();
                    return;
                }
            }

            Utility.GC();

            // The reset matters on a retry from Touch, where the previous run left Congestion and
            // SET.
            error = ERROR.None;
            dialogState = DialogState.None;

            try
            {
                api.Connect();
            }
            catch (System.Net.WebException ex)
            {
                // A protocol error carries an HTTP response, and a non-OK status there means
                // UNKNOWN. Every other WebException, timeouts included, is treated as Congestion,
                // which Touch lets the user retry.
                if (ex.Status == System.Net.WebExceptionStatus.ProtocolError)
                {
                    System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)ex.Response;
                    if (response.StatusCode != System.Net.HttpStatusCode.OK)
                    {
                        error = ERROR.UNKNOWN;
                        dialogState = DialogState.SET;
                        return;
                    }
                }
                error = ERROR.Congestion;
                dialogState = DialogState.SET;
                return;
            }
            catch (ServerErrorException)
            {
                error = ERROR.NetworkError;
                dialogState = DialogState.SET;
            }
            catch (Exception)
            {
                error = ERROR.UNKNOWN;
                dialogState = DialogState.SET;
                return;
            }

            // A null result code after the call is treated as UNKNOWN, which also keeps the Equals
            // calls below from running on null.
            if (api.GetResultCode() == null)
            {
                error = ERROR.UNKNOWN;
                dialogState = DialogState.SET;
                return;
            }

            // Result codes are compared as strings: "300" maps to Maintenance and "8" to
            // VersionOutdated, both of which close other screens, and any other error the request
            // reports maps to NetworkError.
            if (api.GetResultCode().Equals("300"))
            {
                error = ERROR.Maintenance;
                dialogState = DialogState.SET;
                ExitOtherScreens();
                return;
            }

            if (api.GetResultCode().Equals("8"))
            {
                error = ERROR.VersionOutdated;
                dialogState = DialogState.SET;
                ExitOtherScreens();
                return;
            }

            if (api.IsError())
            {
                error = ERROR.NetworkError;
                dialogState = DialogState.SET;
                return;
            }
            

            // Master data is refreshed only after a successful request, only with a session key,
            // and at most once per MasterCheckInterval.
            if (HasSessionKey() && IsMasterCheckDue())
            {
                UpdateMasterData();
            }
        }

        /// <summary>
        /// Sends the cached hash to MasterDataCheck and downloads the full list when the check
        /// returns null or result code "0", showing the gauge meanwhile. Any exception hides the
        /// gauge and becomes UNKNOWN.
        /// </summary>
        private void UpdateMasterData()
        {
            try
            {
                // If no cache can be loaded, this placeholder is kept as the hash and checkres
                // stays null, so a full download always follows.
                string masterHash = "MasterDataHashIsNULL";
                MasterDataCheckResponseDto checkres = null;
                if (MasterDataCache.data == null) { MasterDataCache.LoadCacheFile(); }
                if (MasterDataCache.data != null)
                {
                    masterHash = MasterDataCache.data.masterDataHash.Trim();
                    MasterDataCheck api = new MasterDataCheck();
                    checkres = api.ApiRequest(masterHash);
                }

                //通信エラー、またはマスターデータが変更されていたら
                if (checkres == null || checkres.resultCode.Equals("0"))
                {
                    Manager.BringToFront(this);

                    lock (syncRoot)
                    {
                        // A value above zero also lets Update's RUN branch creep the gauge toward
                        // 1 while the download blocks this thread.
                        progress = 0.01f;
                        gauge.SetGauge(progress).SetVisible(true);
                        foreach (TextLabel s in text)
                        {
                            s.SetVisible(true);
                        }
                    }

                    MasterDataList api = new MasterDataList();

                    MasterDataListResponseDto res = api.ApiRequest(masterHash);
                    // The cache is replaced and saved only when the response has an area list;
                    // otherwise the old cache is kept.
                    if (res.masterAreaList != null)
                    {
                        MasterDataCache.data = res;

                        MasterDataCache.SaveCache();
                    }
                    // Fills the rest of the gauge in 0.01 steps about every 16 ms. From a gauge
                    // Update has moved to 0.3, that is about 70 steps, roughly 1.1 s.
                    while (progress < 1.0f)
                    {
                        lock (syncRoot)
                        {
                            //ダウンロードが終わった感を出す
                            progress += 0.01f;
                            gauge.SetGauge(progress);
                        }
                        Utility.Sleep(16);
                    }
                    // Resetting to zero also stops Update's creep; the 250 ms pause follows before
                    // returning.
                    lock (syncRoot)
                    {
                        progress = 0.0f;
                        gauge.SetGauge(progress).SetVisible(false);
                        foreach (TextLabel s in text)
                        {
                            s.SetVisible(false);
                        }
                    }

                    Utility.Sleep(250);
                }

                // Also reached when the hash matched and nothing was downloaded. An exception
                // skips it, so the next load checks again.
                lastMasterCheckTick = System.Environment.TickCount;
            }
            catch (Exception)
            {
                lock (syncRoot)
                {
                    progress = 0.0f;
                    gauge.SetGauge(progress).SetVisible(false);
                    Array.ForEach<TextLabel>(text, (s) => s.SetVisible(false));
                }
                error = ERROR.UNKNOWN;
                dialogState = DialogState.SET;
            }
        }

        /// <summary>
        /// スレッドで小分けにして通信を処理する。
        /// </summary>
        public void RunWorker()
        {
            // Runs on the worker thread. Any exception escaping CheckServer becomes UNKNOWN, and
            // the finally block always sets END so Update reacts even after a failure.
            loadState = LoadState.RUN;

            try
            {
                CheckServer();
            }
            catch (Exception)
            {
                error = ERROR.UNKNOWN;
                dialogState = DialogState.SET;
            }
            finally
            {
                loadState = LoadState.END;
            }
        }

        /// <summary>
        /// Example: a check stamped at tick 1,000,000 is due again once TickCount exceeds
        /// 1,300,000.
        /// </summary>
        private static bool IsMasterCheckDue()
        {
            return ((System.Environment.TickCount - lastMasterCheckTick) > MasterCheckInterval);
        }

        private static void ShowBlackout()
        {
            if (FooterScreen.GetInstance() != null)
            {
                FooterScreen.GetInstance().SetBlackoutVisible(true);
            }
        }

        private static void HideBlackout()
        {
            // Does nothing when no FooterScreen instance exists.
            if (FooterScreen.GetInstance() != null)
            {
                FooterScreen.GetInstance().SetBlackoutVisible(false);
            }
        }
        /// <summary>
        /// True only after the worker finished without setting any error; false while it is still
        /// running or has not started.
        /// </summary>
        public bool IsLoadSucceeded()
        {
            return (loadState == LoadState.END || loadState == LoadState.CATCH) && error == ERROR.None;
        }

        public bool HasError()
        {
            return error != ERROR.None;
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Passes false for coveredByOtherScreen whatever the caller passed.
            base.Update(gameTime, otherScreenHasFocus, false);

            if (LockInput)
            {
                Ui.ShowRequested = true;
            }
            
            if (loadState == LoadState.None)
            {
                return;
            }

            // While the worker runs and a download has shown the gauge, each frame closes 1/750 of
            // the remaining gap. From 0.01 the next value is 0.01 + 0.99/750 ≈ 0.0113, so the
            // gauge slows down and never reaches 1 on its own.
            if (loadState == LoadState.RUN)
            {
                lock (syncRoot)
                {
                    if (progress > 0.0f)
                    {
                        progress += (1.0f - progress) / 750.0f;
                        gauge.SetGauge(progress);
                    }
                }
            }
            else if (loadState == LoadState.END)
            {
                // Switching to CATCH first makes this branch run only once per worker run.
                loadState = LoadState.CATCH;
                gauge.SetVisible(false);
                Array.ForEach<TextLabel>(text, (s) => s.SetVisible(false));

                // With no dialog pending the load succeeded, and GoNext moves on.
                if (dialogState == DialogState.SET)
                {
                    LockInput = true;
                    dialogState = DialogState.SHOW;
                    ErrorDialog();
                    if (error == ERROR.NetworkError)
                    {
                        if (api.GetResultCode() != "15")
                        {
                            ErrorDialog();
                        }
                    }
                    else if (error == ERROR.Maintenance)
                    {
                        
                        // Maintenance has empty message text. A full-screen web view opens at
                        // CONST.MaintenanceUrl with a dark panel, a popup frame of 80% of the
                        // adjusted width and base height, and a close button placed 40% of each
                        // dimension right of and above the origin.
                        ErrorDialog();
                        Ui.ShowRequested = false;
                        Engine.WebViewBridge.OpenWebView(0, Engine.WebViewBridge.WebViewPosition.FULL, CONST.MaintenanceUrl, null, true);
                        fullblack = Engine.Sprite.CreateFromPath("blackpanel", 0, 0);
                        fullblack.SetScale(30).MultiplyAlpha(192);
                        popupWindow = Engine.Sprite.CreateFromPath("common/popupwindow_05", 0, 0).SetSize((int)((Engine.ScreenInfo.GetAdjustedWidth()) * 0.8f), (int)((Engine.ScreenInfo.BaseHeight) * 0.8f));
                        closeButton = Engine.Sprite.CreateFromPath("common/button_cross", 0, 0).Move((int)(((Engine.ScreenInfo.GetAdjustedWidth()) / 2) * 0.8), (int)(-((Engine.ScreenInfo.BaseHeight) / 2) * 0.8));
                        Manager.BringToFront(this);
                    }
                }
                else
                {
                    GoNext();
                }
            }
            else if (loadState == LoadState.CATCH)
            {
                // Maintenance stays in CATCH until WebViewBridge.IsOpen is true. It then reloads
                // MainGame and calls base.ExitScreen directly, since this class's ExitScreen
                // refuses to exit during Maintenance.
                if (error == ERROR.Maintenance)
                {
                    Ui.ShowRequested = false;
                    if (WebViewBridge.IsOpen)
                    {
                        Screens.LoadingScreen.Load(Manager, true, null, new MainGame());
                        base.ExitScreen();
                        WebViewBridge.HideWebView(0);
                    }
                }
            }
        }

        private void GoNext()
        {
            // Loads nextscene through the loading screen when one is set. Otherwise the screen
            // closes only when autoclose is set, and stays up when it is not.
            if (nextscene != null)
            {
                Screens.LoadingScreen.Load(Manager, true, null, nextscene);
                ExitScreen();
                return;
            }

            if (autoclose)
            {
                ExitScreen();
            }

        }

        /// <summary>
        /// Maps loadState onto the request states: None to 何もしていない, RUN to 通信中, and END or CATCH to
        /// 通信終了.
        /// </summary>
        public ApiRequestBase.状態 GetState()
        {
            if (loadState == LoadState.None)
            {
                return ApiRequestBase.状態.何もしていない;
            }
            if (loadState == LoadState.RUN)
            {
                return ApiRequestBase.状態.通信中;
            }
            return ApiRequestBase.状態.通信終了;
        }

        public string GetResultCode()
        {
            return api.GetResultCode();
        }

        public override void Touch(TouchPoint tl, int Count)
        {
            // Ignores every touch while the worker is alive, so the dialog cannot be acted on
            // mid-request.
            if (thread != null && thread.IsAlive)
            {
                return;
            }
             

            // OK on the dialog: Congestion clears the dialog and runs the worker again,
            // NetworkError and UNKNOWN reload MainGame, and VersionOutdated opens the store page.
            // Maintenance has no OK branch here.
            if (Ui.MessageWindow.IsButtonPressed(PopupDialog.Button.OK))
            {
                Engine.Sound.QueueSe(1);
                if (error == ERROR.Congestion)
                {
                    //サーバーエラー
                    //もう一度ページを読み込む
                    Ui.MessageWindow.SetText(string.Empty);
                    Ui.MessageWindow.ConfigureButtons(PopupDialog.DialogType.NULL);
                    StartThread();
                }
                else if (error == ERROR.NetworkError)
                {
                    Screens.LoadingScreen.Load(Manager, true, null, new MainGame());
                }
                else if (error == ERROR.UNKNOWN)
                {
                    Screens.LoadingScreen.Load(Manager, true, null, new MainGame());
                }
                else if (error == ERROR.VersionOutdated)
                {
                    Utility.OpenUrl(CONST.WEBVIEW_STORE);
                }
            }

            // closeButton exists only after the maintenance branch of Update, so this applies only
            // then. A pending resume has the same effect as hitting the button.
            if (tl.IsQuickTap(36) && closeButton != null)
            {
                if (closeButton.Hit(tl, true) || Engine.MainGame.GetInstance().ResumePending)
                {
                    Engine.Sound.QueueSe(2);
                    WebViewBridge.HideWebView(0);
                    Screens.LoadingScreen.Load(Manager, true, null, new MainGame());
                }
            }
        }

        public override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
        {
            // Overlay sprites are drawn after the sprite group, so the dark panel, popup and close
            // button sit on top in that order.
            using (new Engine.SpriteBatchScope(Engine.SpriteBatchScope.DrawMode2.DEFAULT))
            {
                SpriteGroup.Draw(Manager.SpriteBatch);

                if (fullblack != null)
                {
                    fullblack.Draw(Manager.SpriteBatch);
                }

                if (popupWindow != null)
                {
                    popupWindow.Draw(Manager.SpriteBatch);
                }

                if (closeButton != null)
                {
                    closeButton.Draw(Manager.SpriteBatch);
                }
            }
        }

        private static bool HasSessionKey()
        {
            return NetUtil.GetSessionKey() != null;
        }

        public override void UnloadContent()
        {
            // Clears the footer blackout and message window before stopping the worker. A worker
            // in exactly Background state is aborted, and any exception from that is swallowed so
            // base.UnloadContent still runs.
            HideBlackout();
            Engine.Ui.MessageWindow.SetText(string.Empty);
            Engine.Ui.MessageWindow.ConfigureButtons(PopupDialog.DialogType.NULL);
            try
            {
                if (thread != null)
                {
                    if (thread.ThreadState == System.Threading.ThreadState.Background)
                    {
                        thread.Abort();
                    }
                    thread = null;
                }
            }
            catch (Exception)
            {

            }

            base.UnloadContent();
        }

        private void ErrorDialog()
        {
            // Always an OK-only dialog; the text comes from GetErrorMessage.
            Engine.Ui.MessageWindow.ConfigureButtons(PopupDialog.DialogType.OK);
            Engine.Ui.MessageWindow.SetText(GetErrorMessage());
        }

        public string GetErrorMessage()
        {
            // Congestion, UNKNOWN and VersionOutdated get fixed texts and Maintenance gets empty
            // text. Any other case uses the request's trimmed result code.
            if (error == ERROR.Congestion) { return GameState.TextProvider.GetText("SEVER_ERROR_CONGESTION"); }
            if (error == ERROR.UNKNOWN) { return GameState.TextProvider.GetText("SEVER_ERROR_GOTO_TITLE"); }
            if (error == ERROR.VersionOutdated) { return GameState.TextProvider.GetText("SEVER_ERROR_APP_VERSION_UP"); }
            if (error == ERROR.Maintenance) { return string.Empty; }

            if (api == null)
            {
                return string.Empty;
            }

            string errorcode = api.GetResultCode();
            if (errorcode == null) { return string.Empty; }

            errorcode = errorcode.Trim();

            // Example: code " 12 " trims to "12". If RESULTCODE_12 exists, the message is that
            // text followed by RESULTCODE formatted with "12"; codes 7, 13, 16, 17 and 26 get the
            // RESULTCODE_ text alone.
            if (GameState.TextProvider.isText("RESULTCODE_" + errorcode))
            {
              if (errorcode.Equals("7") || errorcode.Equals("13") || errorcode.Equals("16") || errorcode.Equals("17") || errorcode.Equals("26"))
              {
                return GameState.TextProvider.GetText("RESULTCODE_" + errorcode);
              }
              else
              {
                return GameState.TextProvider.GetText("RESULTCODE_" + errorcode) + GameState.TextProvider.GetText("RESULTCODE", errorcode);
              }
            }

            // A code with no RESULTCODE_ text falls back to a generic message formatted with the
            // code.
            return GameState.TextProvider.GetText("SEVER_ERROR_GOTO_TITLE2", errorcode);
        }

        public override void ExitScreen()
        {
            // Maintenance and VersionOutdated keep the screen up, so GoNext and other callers
            // cannot close it. The maintenance path in Update calls base.ExitScreen to get past
            // this.
            if (error == ERROR.Maintenance)
            {
                //メンテナンス表示中は戻る処理は行わない
                return;
            }

            if (error == ERROR.VersionOutdated)
            {
                //バージョンアップが必要な場合は戻る処理は行わない
                return;
            }

            base.ExitScreen();
        }

        #region
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose pattern: the WebClient is released only when called from Dispose, not from the
        /// finalizer, and the disposed flag makes repeat calls no-ops.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (client != null)
                    {
                        client.Dispose();
                    }
                }
                // Note disposing has been done.
                disposed = true;
            }
        }

        ~LoadingScreen()
        {
            Dispose(false);
        }

        #endregion
    }
}
