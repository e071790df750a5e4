/*
 * Shows the next stage's background for a few frames while the battle scene is set up underneath
 * it. LoadContent frees many cached image folders unless the stage is a gacha stage. It then adds
 * the shared footer in an inactive state, and for a gacha stage it starts a StageGachaDataRequest
 * through a LoadingScreen. Update runs a script keyed on FrameCount. Frame 0 runs a GC. Frame 1
 * waits for the gacha load by resetting the count to 0 until the load succeeds. Frame 2 adds the
 * AdventureScene, and frame 14 turns the background off and exits. Touch ignores input throughout.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using App;
using Net.Area;
using Net.Master;
using Engine;

namespace App
{
    //============================================================================================
    // 戦闘開始
    //--------------------------------------------------------------------------------------------
    // 次のステージの背景を先に描画し、縁の下で本番の戦闘の準備を行う
    //============================================================================================
    internal class StageLoadingScreen : TouchScreen
    {

        // 開始前に解放する画像フォルダ
        private static readonly string[] ReleaseFolders = new string[] { "startstage/", "screw/", "result/", "other/", "opening/", "obs/", "mypage/", "market/", "kittyui/", "kittybox/", "kitty/", "keyitem/", "item/", "idsearch/", "gasya/", "gasha/", "friends/", "enemy/", "effect/", "boss/", "bg/", "areaimage/", "anywhay/", "adventure/" };

        private SpecialAreaResponseDto area = null;
        private MasterStageResponseDto stg = null;
        /// <summary>
        /// These stage and helper values are passed through unchanged to AdventureScene.
        /// </summary>
        private int helpuserid = 0;
        private int helperstatus;
        private int distance;
        /// <summary>
        /// Skips the cache release and adds the gacha background load.
        /// </summary>
        private bool isGachaStage = false;
        private StageGachaDataRequest api = null;
        /// <summary>
        /// Kept until the load succeeds, then exited and cleared.
        /// </summary>
        private LoadingScreen loadingScreen = null;

        //========================================================================================
        //	コンストラクタ
        //========================================================================================
        public StageLoadingScreen(SpecialAreaResponseDto area, MasterStageResponseDto stg, int helpuserid, int helperstatus, int distance, bool isGachaStage)
        {
            this.area = area;
            this.stg = stg;
            this.helpuserid = helpuserid;
            this.helperstatus = helperstatus;
            this.distance = distance;
            this.isGachaStage = isGachaStage;
            // When CONST.エリアまとめ is set, background drawing is switched off here and Draw returns
            // without drawing.
            if (CONST.エリアまとめ) Engine.DrawBackground.isDraw = false;
        }

        //========================================================================================
        //	初期化
        //========================================================================================
        public override void LoadContent()
        {
            // Gacha stages keep their cached images. Other stages release every listed folder,
            // then prune the dead cache entries.
            if (isGachaStage == false)
            {
                foreach (string folder in ReleaseFolders) Engine.Sprite.ReleaseCached(folder, false);
                Engine.Sprite.PruneDeadCache();
            }
            base.LoadContent();
            // The footer is added and frozen through IsActive, so it neither updates, draws nor
            // takes taps while loading.
            Manager.AddScreen(FooterScreen.CreateInstance(this));
            FooterScreen.GetInstance().IsActive = false;
            Engine.TouchManager.Clear();
            // This screen is then placed above the footer.
            Manager.BringToFront(this);

            //---
            // 事前に背景を取りに行っておく
            //---
            if (isGachaStage)
            {
                api = new StageGachaDataRequest();
                loadingScreen = new LoadingScreen(api, null, false);
                Screens.ScreenManager.GetInstance().AddScreen(loadingScreen);
            }
        }

        //========================================================================================
        //	フッターを前面に出す
        //========================================================================================
        public override void OnFirstFrame()
        {
            base.OnFirstFrame();
            // On the first frame the footer is re-parented to this screen and brought to the front
            // again.
            Manager.BringToFront(FooterScreen.CreateInstance(this));
        }

        //========================================================================================
        //	更新
        //========================================================================================
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, false);
            Engine.Ui.ShowRequested = true;
            // FrameCount 0 only runs a collection and returns, so later steps start on the next
            // frame.
            if (FrameCount == 0)
            {
                Engine.Utility.GC();
                return;
            }
            if (FrameCount == 1)
            {
                if (isGachaStage)
                {
                    // Once the gacha load succeeds, the loader is exited and dropped, and the step
                    // returns so frame 2 follows.
                    if (loadingScreen.IsLoadSucceeded())
                    {
                        loadingScreen.ExitScreen();
                        api = null;
                        loadingScreen = null;

                        // 選択されたステージの背景取得済みの状況
                        GameState.user.lastStageGachaState = 4;
                        return;
                    }
                    else
                    {
                        // Restarting the count repeats the frame 0 step and checks the load again
                        // on the following frame, until it succeeds.
                        FrameCount = 0;
                    }
                }
            }
            if (FrameCount == 2) {
                // The battle scene is created on frame 2, then this screen returns to the front
                // and keeps drawing the background until frame 14.
                Manager.AddScreen(new AdventureScene(area, stg, helpuserid, helperstatus, distance, isGachaStage));
                Manager.BringToFront(this);
                return;
            }

            if (FrameCount == 14)
            {
                // Background drawing is turned off before the screen exits, leaving the scene to
                // the AdventureScene.
                DrawBackground.isDraw = false;
                ExitScreen();
            }
        }

        //========================================================================================
        //	入力
        //========================================================================================
        public override void Touch(TouchPoint tl, int Count)
        {
        }

        //========================================================================================
        //	描画
        //========================================================================================
        public override void Draw(GameTime gameTime)
        {
            if (CONST.エリアまとめ) return;
            DrawBackground.Draw();
        }

    }

}
