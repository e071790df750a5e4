/*
 * Shows the dialog that comes before a stage starts, first letting the player choose a helper
 * kitty and then confirming the start. LoadContent adds the footer and begins the tutorial. Bonus
 * stages (eventMode 2) go straight to confirmation; other modes first open a KittyBoxScene, and
 * Update polls it. When a kitty is chosen, Update stores its id and status, and ShowStartConfirm
 * builds the header, party and start-button sprites from the master data selected by eventMode,
 * areaIndex and stageIndex. In the confirm state, Touch either cancels back to StageSelectScene or
 * opens a LoadingScreen that starts the stage, and this screen then exits.
 */
namespace App
{
  using System.Collections.Generic;
  using Microsoft.Xna.Framework;
  using Engine;
  using Engine.Anime;
  using Net;
  using Net.User;
  using Net.Area;
  using Net.Master;

  /// <summary>
  /// 「ステージ開始ダイアログ」
  /// </summary>
  class StageStartScreen : Engine.TouchScreen
  {
    /// <summary>
    /// currentState starts at 0, so non-bonus stages begin in StateKittySelect without an explicit
    /// assignment. StateConfirmStart is set by ShowStartConfirm.
    /// </summary>
    private const int StateKittySelect = 0;
    private const int StateConfirmStart = 3;

    /// <summary>
    /// 現在の状態
    /// </summary>
    private int currentState;
    private KittyDetailScreen kittyDetail;

    private int helperStatus;
    private int selectedKittyId;
    private readonly int[][] iconRects = new int[][] 
    {
      new int[] { 0, 0, 105, 105 },
      new int[] { 0, 0, 25, 25 },
    };
    private readonly Sprite[] backgroundSprites = new Sprite[12];

    /// <summary>
    /// キティ選択表示用
    /// </summary>
    private KittyBoxScene kittyBox;
    private readonly Sprite[] spareSprites = new Sprite[40];

    /// <summary>
    /// eventMode 0 selects the event area tables and 2 selects the bonus tables; any other value
    /// selects the delivery tables. The same split is repeated in ShowStartConfirm and in Touch.
    /// </summary>
    private int eventMode;
    private int areaIndex;
    private int stageIndex;

    /// <summary>
    /// Holds the sprites that ShowStartConfirm creates, so that RemovePartySprites can delete them
    /// together. Slots 0 to 4 are filled with the start button, the header plate, the area name,
    /// the stage name and the kitty field, and each drawn character adds two more sprites.
    /// </summary>
    private readonly Sprite[] partySprites = new Sprite[20];
    private StageSelectScene.ScrollDrawBackground Background;
    public StageStartScreen(int selectEventMode_, int selectArea_, int selectStage_, StageSelectScene.ScrollDrawBackground Background)
    {
        // When CONST.エリアまとめ is set, the screen is disabled, and Draw renders the passed-in
        // scrolling background and kittyBox itself.
        if (CONST.エリアまとめ)
        {
            IsEnabled = false;
        }
        eventMode = selectEventMode_;
        areaIndex = selectArea_;
        stageIndex = selectStage_;
        this.Background = Background;
    }
    /// <summary>
    /// 初期化を実行する
    /// </summary>
    public override void LoadContent()
    {
      base.LoadContent();
      Manager.AddScreen(FooterScreen.CreateInstance(this));

      Tutorial.Begin(this);

      // Bonus stages skip selection, so kittyBox stays null. The state is set to confirmation
      // first, so Update never reads kittyBox in this mode.
      if (eventMode == 2)
      {
        // ボーナスステージの場合はキャラ選択を挟まない
        currentState = StateConfirmStart;
        ShowStartConfirm();
      }
      else
      {
        // キティ選択画面を先に表示する
        kittyBox = new KittyBoxScene(2);
        Manager.AddScreen(kittyBox);
      }

      // Runs after the first scene is in place, whether that is the confirmation or the kitty box.
      Tutorial.Run();
    }

    /// <summary>
    /// 破棄する
    /// </summary>
    public override void OnFirstFrame()
    {
      base.OnFirstFrame();
      Manager.RemoveScreen(FooterScreen.CreateInstance(this));
    }

    public override void UnloadContent()
    {
      base.UnloadContent();
      // Pairs with the Tutorial.Begin(this) call in LoadContent.
      Tutorial.ClearScene();
    }
    public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
    {
      base.Update(gameTime, otherScreenHasFocus, false);
      // While a LoadingScreen exists, this screen does no further logic. base.Update has already
      // run above.
      if (Manager.ContainsScreenOfType(typeof(LoadingScreen)))
      {
        // ステージ開始・ステージ開始の引継ぎダイアログが表示されている場合は、そいつに処理を任せる
        return;
      }

      // A closing tutorial popup uses up the whole frame: the popup is closed, the connection is
      // retried, and normal handling resumes on the next frame.
      if (Tutorial.IsPopupExiting())
      {
        Tutorial.ClosePopupMessage();
        Tutorial.RetryConnection();
        return;
      }

      Tutorial.Update();
      Tutorial.exec();

      if (currentState == StateKittySelect)
      {
        #region キャラ情報を見せている

        // While the list is showing, SelectedAction 0 means nothing has been decided yet.
        if (kittyBox.IsListVisible)
        {
          if (kittyBox.SelectedAction == 0)
          {
            // 開くのはまかせない
            return;
          }
        }
        else
        {
          // -1 returns to stage select for the same mode and area. For 0, the kitty id and status
          // are copied before ShowStartConfirm runs, because it looks up the helper from these two
          // fields.
          if (kittyBox.SelectedAction == -1)
          {
            Manager.AddScreen(new StageSelectScene(eventMode, areaIndex, 1));
            ExitScreen();
          }

          if (kittyBox.SelectedAction == 0)
          {
            selectedKittyId = kittyBox.SelectedKittyId;
            helperStatus = kittyBox.CurrentStatus;
            ShowStartConfirm();
            return;
          }
        }

        #endregion
      }
    }
    public override void Touch(TouchPoint tl, int Count)
    {
        // While a tutorial script runs, touches are swallowed unless the tutorial waits in state
        // 55324, which lets a tap on the start button through.
        if (Tutorial.CanRunTutorial() && Tutorial.GetWaitState() != 55324 && Tutorial.HasScript())
        {
            Tutorial.HasPopup();
            return;
        }
      if (currentState == StateKittySelect)
      {
        return;
      }
      if (currentState == StateConfirmStart)
      {
        // A touch that the footer blocks counts as a cancel. It is checked before the quick-tap
        // filter, so it applies to any touch.
        if (FooterScreen.GetInstance().IsTouchBlocked(tl))
        {
          Sound.QueueSe(2);
          OnCancel();
          return;
        }

        if (!tl.IsQuickTap(36)) { return; }

        #region ステージ開始を決めた

        Sprite spr = SpriteGroup.Search("btnStart");
        if (spr != null && spr.Hit(tl, true))
        {
            if (Tutorial.CanRunTutorial() && Tutorial.GetWaitState() == 55324)
            {
                Tutorial.ClosePopup();
                GameState.IntSlotB = 18;
            }

          Sound.QueueSe(1);
          FooterScreen.GetInstance().IsActive = false;

          // When helperStatus is 5, AreaStageStart receives 0 instead of the kitty id.
          // StageLoadingScreen still receives the original selectedKittyId and helperStatus.
          int pos = selectedKittyId;
          if (helperStatus == 5)
          {
            pos = 0;
          }

          if (eventMode == 0)
          {
            // 通常
            MasterStageResponseDto stageMst = MasterDataCache.EventAreaStages[areaIndex][stageIndex];
            // LoadingScreen receives both the start request and the screen to show after it. Only
            // the bonus branch passes true as the last StageLoadingScreen argument.
            Manager.AddScreen(new LoadingScreen(new AreaStageStart(MasterDataCache.EventAreas[areaIndex], stageMst, pos), new StageLoadingScreen(MasterDataCache.EventAreas[areaIndex], stageMst, selectedKittyId, helperStatus, 0, false), false));
          }
          else if (eventMode == 2)
          {
            // ボーナスステージ
            MasterStageResponseDto stageMst = MasterDataCache.BonusAreaStages[areaIndex][stageIndex];
            Manager.AddScreen(new LoadingScreen(new AreaStageStart(MasterDataCache.BonusAreas[areaIndex], stageMst, pos), new StageLoadingScreen(MasterDataCache.BonusAreas[areaIndex], stageMst, selectedKittyId, helperStatus, 0, true), false));
          }
          else
          {
            // マルチステージ
            MasterStageResponseDto stageMst = MasterDataCache.DeliveryAreaStages[areaIndex][stageIndex];
            Manager.AddScreen(new LoadingScreen(new AreaStageStart(MasterDataCache.DeliveryAreas[areaIndex], stageMst, pos), new StageLoadingScreen(MasterDataCache.DeliveryAreas[areaIndex], stageMst, selectedKittyId, helperStatus, 0, false), false));
          }
          ExitScreen();
        }

        #endregion
      }
    }

    public override void Draw(GameTime gameTime)
    {
      // The passed-in background keeps scrolling every frame until ExitEnd is set. The reference
      // is then dropped, so the background is no longer drawn.
      if (CONST.エリアまとめ && Background != null)
      {
          Background.Update();
          Background.DrawScrolling(0);
          if (Background.ExitEnd)
          {
              Background = null;
          }
      }

      using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
      {
        SpriteGroup.Draw(Manager.SpriteBatch);
      }
      // kittyBox and its pager are drawn after the sprite group, so they appear over it. The pager
      // is skipped while isPickup is set.
      if (CONST.エリアまとめ && kittyBox != null)
      {
          kittyBox.Draw(null);
          if (!kittyBox.isPickup && kittyBox.pager != null)
          {
              kittyBox.pager.Draw(null);
          }
      }
    }

    /// <summary>
    /// 背景部材を削除する
    /// </summary>
    private void RemoveBackgroundSprites()
    {
      #region 前処理

      // Removes every slot of backgroundSprites, whether or not it was ever filled.
      for (int i = 0; i < backgroundSprites.Length; i++)
      {
        SpriteGroup.Remove(backgroundSprites[i]);
      }

      #endregion
    }

    /// <summary>
    /// ステージ開始・ステージ開始の引継ぎ をきめてもらう
    /// </summary>
    private void ShowStartConfirm()
    {
      currentState = StateConfirmStart;

      #region 部材作成

      // The footer title, hint and back button are set first. The back button is hidden while the
      // tutorial can run.
      FooterScreen.GetInstance().SetTitleSprite("startstage/header_title_startstage");
      FooterScreen.GetInstance().SetHintFormatted(true, "HINT_STAGE_START", new object[0]);
      FooterScreen.GetInstance().SetBackButtonVisible(!Tutorial.CanRunTutorial());

      string stageName;
      string areaName;
      if (eventMode == 0)
      {
          stageName = MasterDataCache.EventAreaStages[areaIndex][stageIndex].name;
          areaName = MasterDataCache.EventAreas[areaIndex].name;
      }
      else if (eventMode == 2)
      {
          stageName = MasterDataCache.BonusAreaStages[areaIndex][stageIndex].name;
          areaName = MasterDataCache.BonusAreas[areaIndex].name;
      }
      else
      {
          stageName = MasterDataCache.DeliveryAreaStages[areaIndex][stageIndex].name;
          areaName = MasterDataCache.DeliveryAreas[areaIndex].name;
      }
      // ボタン：ステージ開始
      partySprites[0] = SpriteGroup.AddSprite("startstage/startstage_button_start", 0, 0).Move(0f, 100.0f).SetName("btnStart").SetButton(true);
      // During the tutorial, the start button flashes white and then black, 15 each, repeating
      // without end.
      if (Tutorial.CanRunTutorial())
      {
          Anime.Add(partySprites[0], new 無限(
                  new ColorFlash(15, Color.White),
                  new ColorFlash(15, Color.Black)
                  ));
      }
      int x;
      int y;

      // 背景
      x = 0;
      y = -130;
      partySprites[1] = SpriteGroup.AddSprite("stage/stage_button_select", 0, 0).Move(x, y).SetLayer(0.4f);
      // With y = -130, the area name is placed at -146 and the stage name at -116.
      partySprites[2] = SpriteGroup.AddText(areaName, 0, 0).Move(0.0f, y - 31 + 15).SetScale(1.0f).SetColor(new Color(104, 239, 255));
      partySprites[3] = SpriteGroup.AddText(stageName, 0, 0).Move(0.0f, y - 1 + 15).SetScale(1.0f).SetColor(new Color(194, 255, 140));

      // 背景
      int index = 5;
      x = -134;
      y = -22;
      partySprites[4] = SpriteGroup.AddSprite("startstage/startstage_kitty_field", 0, 0).Move(0, y + 30).SetLayer(0.4f);

      int[] ids = new int[4];
      int[] partsIds = new int[4];
      // 協力者を描画していく

      // 自分の参加を先に格納
      int spos;
      // Deck slots 1 to 4 are read. Each slot that does not return -2 and yields a character is
      // placed by its orderNum, so orderNum 1 goes to index 0. Entries of ids where nothing is
      // placed stay 0, and the drawing loop skips them.
      for (spos = 0; spos < 4; spos++)
      {
        if (GameState.GetDeckCharacterIndex(spos + 1) != -2)
        {
          Net.User.UserCharacterResponseDto transfer = GameState.GetDeckCharacter(spos + 1);
          if (transfer != null)
          {
            index = transfer.orderNum - 1;
            ids[index] = transfer.characterId;
            partsIds[index] = transfer.characterPartsId;
            ++index;
          }
        }
      }

      // 交換キャラは必ず入ります
      spos = SaveCache.GetInstance().helper_character_position;
      // The helper always takes the slot stored in the save data and replaces any deck character
      // already there. That position must be 0 to 3, or the array write throws.
      Net.Area.HelpUserResponseDto ch = GameState.FindHelpUser(selectedKittyId, helperStatus);
      ids[spos] = ch.characterId;
      partsIds[spos] = ch.characterPartsId;

      // Characters are laid out right to left, 90 units apart, counting only the ones drawn. Four
      // members are placed at x = 138, 48, -42 and -132.
      int ox = 136;
      for (spos = 0; spos < 4; spos++)
      {
        if (ids[spos] == 0) { continue; }

        // キャラ単純描画
        Sprite kittySprite = GameState.GetItemSprite(partsIds[spos], 0, 0, 0, 0).SetLayer(0.41f);
        SpriteGroup.Add(kittySprite);
        partySprites[index++] = kittySprite;

        // キャラアニメ描画
        AnimatedSprite runner = SpriteGroup.AddTexture(MasterDataCache.FindCharacter(ids[spos]).imageName, null);
        runner.Move(ox + 2, y - 38);
        runner.SetSpeed(0.5f).PlayMotion("走る");
        // Runner layers fall by 0.1 per slot, from 0.9 down to 0.6, and each item sprite is given
        // a layer 0.1 below its runner's.
        runner.SetLayer(0.9f - (spos * 0.1f));
        partySprites[index] = runner;

        // The item sprite is attached to its runner at offset (-25, 50) with 0.7 scale, so it
        // follows the running animation.
        kittySprite.SetParent(runner, -25, 50);
        kittySprite.SetScale(0.7f, 0.7f);
        kittySprite.SetLayer(0.8f - (spos * 0.1f));

        // 座標移動
        ox -= 90;

        ++index;
      }

      #endregion
    }

    /// <summary>
    /// 背景を削除する
    /// </summary>
    private void RemovePartySprites()
    {
      #region 前処理

      // Removes every slot of partySprites, including slots that ShowStartConfirm left unfilled.
      for (int i = 0; i < partySprites.Length; i++)
      {
        SpriteGroup.Remove(partySprites[i]);
      }

      #endregion
    }

    /// <summary>
    /// キャンセルボタンが押された
    /// </summary>
    private void OnCancel()
    {
      // 一旦背景を消して、次の画面を作る
      RemovePartySprites();

      // これで消えるので、現在の画面を消す
      Manager.AddScreen(new StageSelectScene(eventMode, areaIndex, 1));
      // Party sprites are cleared first, then StageSelectScene is added, and only then does this
      // screen exit.
      ExitScreen();
    }
  }
}
