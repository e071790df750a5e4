/*
 * Replays purchases saved in SaveCache.PaymentResultSaveList before the game starts. The scene is
 * a stack of State objects. OnFirstFrame may first insist on Wi-Fi; after that, RouteToNextState
 * picks the next state from the saved list, the logged-in user and restoreAttempted. Records are
 * handled one at a time from index 0. RestoreState sends a record to the server and ConsumeState
 * consumes its product through the shared ChargeManager. A finished consumption or a declined
 * retry removes the record, saves the cache and routes again. Once the list is empty, a scene that
 * attempted a restore shows a final message and reloads MainGame, and one that found nothing runs
 * the normal startup load.
 */
using System;
using System.Collections.Generic;


using Engine;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace App
{
    /// <summary>
    /// トップ画面
    /// </summary>
    class RestorePurchaseScene : Engine.ScreenStack
    {
        /// <summary>
        /// Set by RestoreState. Once true, an empty record list leads to RestoreTitleState instead
        /// of the normal startup.
        /// </summary>
        bool restoreAttempted;
        /// <summary>
        /// Result code of the last accepted restore request, "0" or "9", read by
        /// RestoreSuccessState.
        /// </summary>
        string restoreResultCode = string.Empty;
        /// <summary>
        /// One ChargeManager shared by the states: ConsumeState starts a consume on it and then
        /// polls its state.
        /// </summary>
        private readonly ChargeManager cm = new ChargeManager();
        

        /// <summary>
        /// Constructor.
        /// </summary>
        public RestorePurchaseScene ()
        {
            // Runs in the constructor, before any state or request.
            ApiRequestBase.ConfigureServer(false);
        }

        //開始
        public override void OnFirstFrame()
        {
            // Only Android devices with no ICCID are checked, and only while Wi-Fi is off; all
            // other devices go straight to routing.
            if (Engine.Environment.os == Engine.Environment.OS.ANDROID && (Engine.Environment.DeviceID.iccid == null || Engine.Environment.DeviceID.iccid.Length <= 0))
            {
                if (Engine.Environment.IsWifiEnabled() == false)
                {
                    Add(new WifiCheckState());
                    return;
                }
            }
           
            RouteToNextState();
        }

        public override void ExitScreen()
        {
            base.ExitScreen();
        
            // Runs after the base exit, on every exit of this scene.
            GameState.CacheAllCharacterStatuses();
        }

        /// <summary>
        /// Called at the start and again by each state as it finishes; those states call Exit()
        /// before calling it.
        /// </summary>
        public void RouteToNextState()
        {
            //====== 課金漏れクリア
            if (SaveCache.GetInstance() != null)
            {
                if (SaveCache.GetInstance().PaymentResultSaveList != null)
                {
                    // A restore needs a user. With none, LoginState runs first and routes back
                    // here when it finishes.
                    if (SaveCache.GetInstance().PaymentResultSaveList.Count > 0)
                    {
                        if (GameState.user == null)
                        {
                            Add(new LoginState());
                        }
                        else
                        {
                            Add(new RestoreState());
                        }
                        
                        return;
                    }
                }
            }


            // Reached only when the list is empty or missing. After a restore attempt, the final
            // message replaces the normal startup.
            if (restoreAttempted)
            {
                Add(new RestoreTitleState());
                return;
            }

            // If the sprite cannot be created or its texture path is not "custombackground",
            // startup goes to WallpaperScene; otherwise it goes to MyPageScene.
            Engine.Sprite background = Engine.Sprite.CreateFromPath("custombackground", 0, 0);
            if (null == background || false == background.TexturePath.Equals("custombackground"))
            {
                Manager.AddScreen(new LoadingScreen(new StartupLoadTask(false), new WallpaperScene(true), false));
            }
            else
            {
                Manager.AddScreen(new LoadingScreen(new StartupLoadTask(false), new MyPageScene(false), false));
            }
        }

        /// <summary>
        /// Wi-Fi確認
        /// </summary>
        private class WifiCheckState : State
        {
            private RestorePurchaseScene Scene;
            private Engine.Sprite windowSprite;
            private Engine.TextLabel messageLabel;
            private Engine.Sprite okButton;

            public override void Initialize()
            {
                Scene = Parent as RestorePurchaseScene;

                Engine.Environment.DeviceID = null;

                // The window sits at 0.75, the label at +0.001 and the button at +0.002, which
                // fixes their draw order relative to one another.
                float 奥 = 0.75f;
                int offsetY = 0;

                windowSprite = Scene.SpriteGroup.AddWindow("common/popupwindow_02", 380, 284)
                    .Move(0, offsetY)
                    .SetLayer(奥);

                // The text sits 35 above the window centre and the button 105 below it.
                messageLabel = (Engine.TextLabel)Scene.SpriteGroup.AddText(GameState.TextProvider.GetText("WIFI_ON"), 0, 0)
                    .Move(-2, offsetY - 10 - 25)
                    .SetScale(0.8f)
                    .SetLayer(奥 + 0.001f)
                    ;

                okButton = Scene.SpriteGroup.AddSprite("common/button_ok", 0, 0)
                    .SetName("button_agree")
                    .Move(0, offsetY + 90 + 15)
                    .SetLayer(奥 + 0.002f)
                    .SetButton(true)
                    ;
            }

            public override void Update()
            {
                if (okButton.HitTouchPoint(true) == true)
                {
                    // Tapping OK while Wi-Fi is still off does nothing, so the dialog stays up
                    // until Wi-Fi is on.
                    if (Engine.Environment.IsWifiEnabled() == true)
                    {
                        Scene.SpriteGroup.Remove(windowSprite);
                        Scene.SpriteGroup.Remove(messageLabel);
                        Scene.SpriteGroup.Remove(okButton);
                        Exit();
                        Scene.RouteToNextState();
                    }
                }
            }

        }

        /// <summary>
        /// 未ログインで課金を復元
        /// </summary>
        private class LoginState : State
        {
            private RestorePurchaseScene Scene;
            private StartupLoadTask api_login;
            private LoadingScreen connect_login;

            public override void Initialize()
            {
                Scene = Parent as RestorePurchaseScene;

                // Runs the startup load task. When the LoadingScreen reports that communication
                // has ended, routing runs again, and a user that is still null leads to another
                // LoginState.
                api_login = new StartupLoadTask(false);
                connect_login = new LoadingScreen(api_login, null, false);

                Scene.Manager.AddScreen(connect_login);
            }

            public override void Update()
            {
                if (connect_login.GetState() == ApiRequestBase.状態.通信終了)
                {
                    connect_login.ExitScreen();
                    connect_login = null;
                    api_login = null;

                    Exit();
                    Scene.RouteToNextState();
                }
            }

        }

        /// <summary>
        /// 課金を復元
        /// </summary>
        private class RestoreState : State
        {
            RestorePurchaseScene Scene;
            PopupDialog messagebox;
            PaymentTask connect_api;
            LoadingScreen connect;
            public override void Initialize()
            {
                Scene = Parent as RestorePurchaseScene;

                // Set before the request, so the final RestoreTitleState message appears even if
                // the player later discards records.
                Scene.restoreAttempted = true;

                // Always the first record. It stays in the list until ConsumeState removes it or
                // the player answers NO in RestoreErrorState.
                SaveCache.PaymentRecord restore = SaveCache.GetInstance().PaymentResultSaveList[0];

                messagebox = new PopupDialog(PopupDialog.DialogType.NULL, "common/popupwindow_02");
                messagebox.ConfigureButtons(PopupDialog.DialogType.NULL);
                messagebox.SetLocalizedText("PURCHASE_RESTORE_START"
                    , restore.ItemName
                );
                messagebox.SetVisible(true);
                Scene.SpriteGroup.Add(messagebox);

                connect_api = new PaymentTask(restore.paymentId
                    , restore.amount
                    , restore.receipt
                    , restore.transactionId
                    , restore.signedData
                    , restore.signature
                    ,-1
                    , restore.productId
                    );

                connect = new LoadingScreen(connect_api, null, true);
                connect.IsVisibleBelow = false;

                Scene.Manager.AddScreen(connect);
            }

            public override void Update()
            {
                // The loading overlay is requested every frame while the request runs. LoadingScreen.Update
                // clears the request.
                Engine.Ui.ShowRequested = true;

                if (connect.GetState() == ApiRequestBase.状態.通信終了)
                {
                    // Codes "0" and "9" both go on to consumption, and the code is kept for the
                    // success message. Any other code opens the error dialog with the record still
                    // in place.
                    if (connect_api.GetResultCode() == "0" || connect_api.GetResultCode() == "9")  //消費する処理のみなので９はこない
                    {
                        Scene.restoreResultCode = connect_api.GetResultCode();
                        Exit();
                        Scene.Add(new ConsumeState());
                        Scene.SpriteGroup.Remove(messagebox);

                        connect.ExitScreen();
                        connect = null;
                        connect_api = null;
                    }
                    else
                    {
                        //もう一度リストアしてもらう
                        Exit();
                        Scene.Add(new RestoreErrorState());
                        Scene.SpriteGroup.Remove(messagebox);

                        connect.ExitScreen();
                        connect = null;
                        connect_api = null;
                    }
                }

            }

        }

        /// <summary>
        /// 必須アイテムの消費処理
        /// </summary>
        private class ConsumeState : State
        {
            RestorePurchaseScene Scene;
            PopupDialog messagebox;

            public override void Initialize()
            {
                Scene = Parent as RestorePurchaseScene;

                messagebox = new PopupDialog(PopupDialog.DialogType.NULL, "common/popupwindow_02");
                messagebox.ConfigureButtons(PopupDialog.DialogType.NULL);
                messagebox.SetLocalizedText("PURCHASE_RESTORE_CONSUMER"
                );
                messagebox.SetVisible(true);
                Scene.SpriteGroup.Add(messagebox);

                // Consumes the product of the record at index 0, the one just restored.
                Scene.cm.ConsumeItem(SaveCache.GetInstance().PaymentResultSaveList[0].productId,true);

            }


            public override void Update()
            {
                // Waits until the ChargeManager leaves CONNECT, whatever the outcome, then drops
                // the record and saves. The next routing therefore sees the following record.
                if (Scene.cm.GetState() != ChargeManager.STATS.CONNECT)
                {
                    //====== キャッシュ削除
                    SaveCache.GetInstance().PaymentResultSaveList.RemoveAt(0);
                    SaveCache.Save();

                    Scene.SpriteGroup.Remove(messagebox);

                    Exit();
                    Scene.Add(new RestoreSuccessState());
                }
            }

        }


        /// <summary>
        /// 課金復元完了
        /// </summary>
        private class RestoreSuccessState : State
        {
            RestorePurchaseScene Scene;
            PopupDialog messagebox;

            public override void Initialize()
            {
                Scene = Parent as RestorePurchaseScene;

                messagebox = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02");
                // Both result codes show the same text.
                if (Scene.restoreResultCode.Equals("9"))
                {
                    messagebox.SetLocalizedText("PURCHASE_RESTORE_SUCCESS"
                    );
                }
                else
                {
                    messagebox.SetLocalizedText("PURCHASE_RESTORE_SUCCESS"
                    );

                }
                messagebox.ConfigureButtons(PopupDialog.DialogType.OK);
                messagebox.SetVisible(true);
                Scene.SpriteGroup.Add(messagebox);
            }


            public override void Update()
            {
                if (messagebox.IsButtonPressed(PopupDialog.Button.OK))
                {
                    Exit();
                    Scene.RouteToNextState();
                }
            }

        }

        /// <summary>
        /// 対象物なし
        /// </summary>
        private class RestoreTitleState : State
        {
            RestorePurchaseScene Scene;
            PopupDialog messagebox;

            public override void Initialize()
            {
                Scene = Parent as RestorePurchaseScene;

                messagebox = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02");
                messagebox.SetLocalizedText("PURCHASE_RESTORE_TITLE"
                );

                messagebox.ConfigureButtons(PopupDialog.DialogType.OK);
                messagebox.SetVisible(true);
                Scene.SpriteGroup.Add(messagebox);
            }


            public override void Update()
            {
                if (messagebox.IsButtonPressed(PopupDialog.Button.OK))
                {
                    // OK loads a new MainGame, which replaces every current scene.
                    Screens.LoadingScreen.Load(Scene.Manager, true, null, new MainGame());
                }
            }

        }

        /// <summary>
        /// 課金エラー
        /// </summary>
        private class RestoreErrorState : State
        {
            RestorePurchaseScene Scene;
            PopupDialog messagebox;

            public override void Initialize()
            {
                Scene = Parent as RestorePurchaseScene;

                // The same first record that failed; its item name appears in the message.
                SaveCache.PaymentRecord restore = SaveCache.GetInstance().PaymentResultSaveList[0];

                messagebox = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02");
                messagebox.SetLocalizedText("PURCHASE_RESTORE_ERROR"
                    , restore.ItemName
                );

                // The dialog is created as an OK dialog, then its buttons are reconfigured to YES
                // and NO.
                messagebox.ConfigureButtons(PopupDialog.DialogType.YesNo);
                messagebox.SetVisible(true);
                Scene.SpriteGroup.Add(messagebox);
            }


            public override void Update()
            {
                // YES retries the same record with a fresh RestoreState.
                if (messagebox.IsButtonPressed(PopupDialog.Button.YES))
                {
                    Exit();
                    Scene.Add(new RestoreState());
                    return;
                }
                // NO discards the record, saves, and routes again. Any remaining records are tried
                // next, and restoreAttempted stays true.
                if (messagebox.IsButtonPressed(PopupDialog.Button.NO))
                {
                    //====== キャッシュ削除
                    SaveCache.GetInstance().PaymentResultSaveList.RemoveAt(0);
                    SaveCache.Save();

                    Exit();
                    Scene.RouteToNextState();
                }
            }

        }

    }
}
