/*
 * Runs the screen where a player strengthens one character: a quick tap picks the base from the
 * box, drags or detail-screen buttons fill up to four material slots with other characters or
 * items, and bt_decide sends a synthesis request, then plays a movie and an animated level-up
 * popup. setSlots holds the five set slots, index 4 being the base and 0–3 the materials, while
 * activeSlots points at boxSlots or itemSlots depending on the tab shown in the KittyBoxScreen
 * list. Touch drives the MODE state machine, and every drag ends in SwapPanels, which lets
 * CheckExchange veto the move before copies are written back into the arrays. Update refreshes the
 * cost and experience preview every 15 frames, waits on the LoadingScreen until the request
 * succeeds and then calls MixRun, and in Result mode steps the popup animation that show_lvup
 * built.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using Engine;
using Net.Character;
using Net.Master;
using Net.User;

using ListKind = App.KittyBoxMenuScreen.ListKind;
using MenuState = App.KittyBoxMenuScreen.MenuState;
using PanelKind = App.PossessionScreen.PanelKind;
using SlotInfo = App.KittyBoxMenuScreen.SlotInfo;

namespace App
{

    class KittyMixScreen : TouchScreen
    {
        const int lineh = 32;  // 行幅

        const int bx1=-5,bx2=30 ,by=-10;   // HPリストの位置

        /// <summary>
        /// Sentinel values stored in SlotInfo.number, and copied into id and attribute, for an
        /// empty slot and a locked slot; real entries carry a nonnegative index, which is why
        /// checks such as number &gt;= 0 mean the slot holds something.
        /// </summary>
        const int PANEL_TYPE_EMPTY = -1;
        const int PANEL_TYPE_LOCKED = -2;

        /// <summary>
        /// Symbol indices passed to FlashMovie: MixRun starts the movie on xfl_DORO, Touch switches
        /// to xfl_END when that symbol finishes, and the result popup opens when xfl_END finishes.
        /// </summary>
        const int xfl_DORO = 3;
        const int xfl_END = 4;

        /// <summary>
        /// Touch dispatches on this value: Default picks the base from the box, Select edits the
        /// set slots, WARN waits on a message box, STATUS and ITEM wait on detail screens, MIX
        /// plays the movie and Result runs the level-up popup that Update animates.
        /// </summary>
        public enum MODE
        {
            Default,
            Select,
            MIX,
            Result,
            ITEM,
            STATUS,
            WARN,
        }

        PanelInfoScreen menu_bar_popup;
        KittyDetailScreen kitty_info;
        ItemDetailScreen item_info;
        public int extraBoxSlots;
        public int extraItemSlots;
        /// <summary>
        /// Box list screen; SelectBaseKitty replaces it with a new instance at another position,
        /// and ResetMix sets it to null before Init builds a fresh one, so Update returns early
        /// while it is null.
        /// </summary>
        KittyBoxScreen kits = null;
        PartySelectScreen MenuWindow_Kitty;
        Sprite bt_decide;
        /// <summary>
        /// Set once the player confirms the synthesis; while true, Select-mode touches are ignored,
        /// and a quick tap in Result mode clears it.
        /// </summary>
        bool mix_decision;
        MessageScreen msg_dialog;
        /// <summary>
        /// Drag state in Select mode: 0 idle, 1 pressed on a slot, 3 dragging with the floating
        /// PanelInfoScreen shown; FindDropTarget and a plain release put it back to 0.
        /// </summary>
        int pop_flag;
        /// <summary>
        /// Set every frame while the request or the movie is running; CheckExchange then refuses
        /// any swap and FindDropTarget clears the pending target. show_lvup clears it when the
        /// result popup opens.
        /// </summary>
        bool popup_down = false;
        GaugeBar gauge;
        /// <summary>
        /// Base character's experience before synthesis, taken in MixRun; it is the starting point
        /// of the result gauge.
        /// </summary>
        int old_exp_;
        /// <summary>
        /// Frame counter within one gauge fill of the result animation, running from 0 to
        /// required_count (20) and restarting after each level-up burst.
        /// </summary>
        int lv_up = 0;
        /// <summary>
        /// Number of gained levels the result animation has already shown; Update compares it with
        /// the real level difference every frame.
        /// </summary>
        int hp_up = 0;
        /// <summary>
        /// Frames since the last LevelUp! burst; drives the fade of the kitty2 sprite and the
        /// banner bounce.
        /// </summary>
        int lv_timer;
        /// <summary>
        /// Makes StatusUpdate call Tutorial.Run only the first time mixing becomes possible.
        /// </summary>
        bool displayed_levelup;
        MODE mode;
        MenuState my_kitty;
        int item_count;
        /// <summary>
        /// Set when a detail screen is opened by a tap in Select mode, so that backtomix skips one
        /// Tutorial.Run call.
        /// </summary>
        bool display_last;
        Sprite level_up;
        Sprite lup_main;
        public SpriteList popupGroup;
        MessageScreen back_kitty;
        Sprite level_gauge_CL;
        bool mix_enable;

        /// <summary>
        /// While connect is non-null, Update polls it each frame; on success it is exited and
        /// MixRun reads connect_api.GetResult().
        /// </summary>
        LoadingScreen connect;
        SynthesisTask connect_api;
        /// <summary>
        /// Movie drawn by Draw and advanced there by xfl_speed frames per call; Touch drops it when
        /// its last symbol ends.
        /// </summary>
        FlashMovie xfl;
        int xfl_movie;

        /// <summary>
        /// Indices 0–3 hold materials and index 4 holds the base; every loop in this class relies
        /// on that split.
        /// </summary>
        public readonly SlotInfo[] setSlots = new SlotInfo[5]; // メインのブロック
        /// <summary>
        /// Init points this at boxSlots, and the Select tab buttons switch it between boxSlots and
        /// itemSlots; it aliases those arrays rather than copying them, so writes through
        /// activeSlots change whichever array it currently refers to.
        /// </summary>
        public SlotInfo[] activeSlots = new SlotInfo[2];
        /// <summary>
        /// Sized from the box capacity here; the constructor replaces both arrays with larger ones
        /// when the user owns more characters or items than that capacity.
        /// </summary>
        public readonly SlotInfo[] boxSlots = new SlotInfo[GameState.user.user.characterBox];
        public readonly SlotInfo[] itemSlots = new SlotInfo[GameState.user.user.characterBox];

        /// <summary>
        /// SlotInfo is a value type (array elements get fields written without any allocation), so
        /// these hold copies: the source and target of a pending swap, which SwapPanels writes back
        /// into the arrays using their indexInPanel and list.
        /// </summary>
        SlotInfo select_panel = default(SlotInfo);
        SlotInfo drop_panel = default(SlotInfo);

        readonly PopupDialog[] popups = new PopupDialog[2];
        public int[] partyIndices = new int[4];
        /// <summary>
        /// Number of movie frames Draw advances per call; set to 2 by touches in MIX mode and back
        /// to 1 when the movie ends.
        /// </summary>
        int xfl_speed = 1;

        // レベルアップ
        const string lvupstr = "LevelUp!";
        /// <summary>
        /// One entry per character of lvupstr (eight). lvup flags a pending banner bounce, lv_y
        /// holds the vertical offset and lv_spd its velocity; Update's bounce loop moves index 0,
        /// and show_lvup zeroes every entry.
        /// </summary>
        readonly bool[] lvup = new bool[lvupstr.Length];
        readonly float[] lv_y = new float[lvupstr.Length];
        readonly float[] lv_spd = new float[lvupstr.Length];

        readonly List<WeakReference> Garbages = new List<WeakReference>();

        /// <summary>
        /// Current hue phase (0–5) per color index passed to rainbow, so the index argument must
        /// stay within 0–7.
        /// </summary>
        int[] rainbow_phase = new int[8];
        /// <summary>
        /// Filled by MixRun: the base's record, and its status before and after synthesis, which
        /// show_lvup and Update compare to draw the result.
        /// </summary>
        Net.User.UserCharacterResponseDto mix_kitty = new Net.User.UserCharacterResponseDto();
        GameState.CharacterStatus old_status = new GameState.CharacterStatus();
        GameState.CharacterStatus new_status = new GameState.CharacterStatus();

        /// <summary>
        /// Counts category-8 items and sizes the slot arrays. When the user holds more characters
        /// than characterBox, extraBoxSlots is the overflow, e.g. a box of 40 with 43 characters
        /// gives 3 and a 43-entry boxSlots; items are handled the same way for itemSlots. Otherwise
        /// both stay 0.
        /// </summary>
        public KittyMixScreen()
        {
            item_count = GameState.CountCategory8Items();
            if (GameState.GetCharacterCount() > GameState.user.user.characterBox)
            {
                extraBoxSlots = GameState.GetCharacterCount() - GameState.user.user.characterBox;
            }
            if (GameState.user.userItemList.Count > GameState.user.user.characterBox)
            {
                extraItemSlots = GameState.user.userItemList.Count - GameState.user.user.characterBox;
            }
            // These replace the arrays built by the field initializers; setSlots and activeSlots
            // keep their sizes, while the box and item arrays grow by the overflow counts computed
            // above.
            setSlots = new SlotInfo[5];
            activeSlots = new SlotInfo[2];
            boxSlots = new SlotInfo[GameState.user.user.characterBox + extraBoxSlots];
            itemSlots = new SlotInfo[GameState.user.user.characterBox + extraItemSlots];
        }

        /// <summary>
        /// Adds the shared footer first and adjusts it, then runs Init, which itself calls
        /// FooterScreen.GetInstance() and so needs the instance to exist.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            Manager.AddScreen(FooterScreen.CreateInstance(this));
            FooterScreen.GetInstance().SetFooterVisible(false);
            FooterScreen.GetInstance().SetHintPosition(true);

            Init();
        }

        /// <summary>
        /// Init added the party strip and the box list after the footer, so the footer is brought
        /// back in front of them on the first frame.
        /// </summary>
        public override void OnFirstFrame()
        {
            base.OnFirstFrame();
            Manager.BringToFront(FooterScreen.CreateInstance(this));
        }

        /// <summary>
        /// Rebuilds everything for choosing a base: empties the five set slots, fills boxSlots from
        /// the user's characters in index order, packs eligible items into itemSlots, and creates
        /// the party strip, the box list, the hidden bt_decide button and a popup. ResetMix calls
        /// it again after clearing SpriteGroup and exiting the old screens, so everything shown is
        /// created anew here.
        /// </summary>
        void Init()
        {
            mode = MODE.Default;
            FooterScreen.GetInstance().SetBackButtonVisible(true);

            partyIndices = GameState.GetDeckSlots();

            int i = 0;
            for (i = 0; i < 5; i++)
            {
                // Every set slot starts empty, so each one receives the EMPTY sentinel in id and
                // attribute and PanelKind.None before its index and list are recorded.
                setSlots[i].number = PANEL_TYPE_EMPTY;
                if (setSlots[i].number == PANEL_TYPE_EMPTY)
                {
                    setSlots[i].id = setSlots[i].number;
                    setSlots[i].attribute = setSlots[i].number;
                    setSlots[i].panel = PanelKind.None;
                }
                else if (setSlots[i].number == PANEL_TYPE_LOCKED)
                {
                    setSlots[i].id = setSlots[i].number;
                    setSlots[i].attribute = setSlots[i].number;
                    setSlots[i].panel = PanelKind.Extra1;
                }
                else
                {
                    setSlots[i].id = GameState.Kitty(setSlots[i].number).characterId;
                    setSlots[i].panel = PanelKind.Kitty;
                    setSlots[i].attribute = GameState.GetMasterCharacterByIndex(setSlots[i].number).attributeId;
                    setSlots[i].global_id = GameState.Kitty(setSlots[i].number).id;
                    setSlots[i].screw = GameState.Kitty(setSlots[i].number).characterPartsId;
                    if (GameState.GetDeckPositionOfIndex(i) > 0)
                    {
                        activeSlots[i].useparty = true;
                    }
                    else
                    {
                        activeSlots[i].useparty = false;
                    }
                }
                // indexInPanel and list tell SwapPanels and the hit tests where a copy of this
                // slot belongs once it is moved.
                setSlots[i].indexInPanel = i;
                setSlots[i].list = ListKind.SET;
            }
            // キャラのボックス状態を設定
            for (i = 0; i < (GameState.user.user.characterBox + extraBoxSlots); i++)
            {
                // A box entry refers to the character at the same index in GameState's list;
                // positions past the character count become empty, and the overflow slots leave
                // room for every owned character.
                if (GameState.GetCharacterCount() > i)
                {
                    boxSlots[i].number = i;
                }
                else
                {
                    boxSlots[i].number = PANEL_TYPE_EMPTY;
                }
                if (boxSlots[i].number == PANEL_TYPE_EMPTY)
                {
                    boxSlots[i].id = boxSlots[i].number;
                    boxSlots[i].attribute = boxSlots[i].number;
                    boxSlots[i].panel = PanelKind.None;
                }
                else if (boxSlots[i].number == PANEL_TYPE_LOCKED)
                {
                    boxSlots[i].id = boxSlots[i].number;
                    boxSlots[i].attribute = boxSlots[i].number;
                    boxSlots[i].panel = PanelKind.Extra1;
                }
                else
                {
                    boxSlots[i].id = GameState.Kitty(boxSlots[i].number).characterId;
                    boxSlots[i].panel = PanelKind.Kitty;
                    boxSlots[i].attribute = GameState.GetMasterCharacterByIndex(boxSlots[i].number).attributeId;
                    boxSlots[i].global_id = GameState.Kitty(boxSlots[i].number).id;
                    boxSlots[i].screw = GameState.Kitty(boxSlots[i].number).characterPartsId;
                    // A deck position above zero marks the character as in the party;
                    // CheckExchange uses useparty to keep party members out of the material slots.
                    if (GameState.GetDeckPositionOfIndex(i) > 0)
                    {
                        boxSlots[i].useparty = true;
                    }
                    else
                    {
                        boxSlots[i].useparty = false;
                    }
                    // Max-level characters are flagged and dimmed; touchSetScene refuses them as a
                    // base, and CheckExchange refuses moving one into slot 4 or swapping the base
                    // with one.
                    if (GameState.IsMaxLevelCharacter(boxSlots[i].global_id))
                    {
                        boxSlots[i].lvmax = true;
                        boxSlots[i].dark = true;
                    }
                    else
                    {
                        boxSlots[i].lvmax = false;
                        boxSlots[i].dark = false;
                    }
                }
                boxSlots[i].indexInPanel = i;
                boxSlots[i].list = ListKind.BOX;
            }
            // In both branches add_break ends up equal to userItemList.Count, e.g. 45 items with a
            // box of 40 gives 40 + 5; with 30 items the list count is used directly.
            int item_slot_count = 0;
            int add_break = GameState.user.user.characterBox + extraItemSlots;
            if (extraItemSlots <= 0)
            {
                add_break = GameState.user.userItemList.Count;
            }
            int j;
            int item_type;
            for (i = 0; i < add_break; i++)
            {
                // Only items whose master category is 8 or 10 are listed, packed from index 0:
                // number keeps the index into userItemList, while indexInPanel is the packed
                // position.
                item_type = MasterDataCache.Item(GameState.user.userItemList[i].itemId).itemCategoryId;
                if ((item_type == 8) || (item_type == 10))
                {
                    itemSlots[item_slot_count].id = GameState.user.userItemList[i].itemId;
                    itemSlots[item_slot_count].global_id = GameState.user.userItemList[i].id;
                    itemSlots[item_slot_count].panel = PanelKind.Item;
                    itemSlots[item_slot_count].attribute = 6;
                    itemSlots[item_slot_count].number = i;
                    itemSlots[item_slot_count].indexInPanel = item_slot_count;
                    itemSlots[item_slot_count].list = ListKind.BOX;
                    item_slot_count++;
                }
            }

            // Positions from item_slot_count up to characterBox become empty entries with
            // PanelKind.None and the EMPTY sentinel, so the item tab shows blanks after the listed
            // items.
            for (j = 0; j < GameState.user.user.characterBox; j++)
            {
                if (item_slot_count <= j)
                {
                    itemSlots[j].id = PANEL_TYPE_EMPTY;
                    itemSlots[j].attribute = 0;
                    itemSlots[j].panel = PanelKind.None;
                    itemSlots[j].global_id = PANEL_TYPE_EMPTY;
                    itemSlots[j].number = PANEL_TYPE_EMPTY;
                    itemSlots[j].indexInPanel = j;
                    itemSlots[j].list = ListKind.BOX;
                }
            }
            // From here activeSlots refers to the same array as boxSlots, so the base chosen in
            // Default mode is always read from and reset in boxSlots.
            activeSlots = boxSlots;
            // Party strip built from setSlots; its SlotSprites are what HitTestSlots tests as
            // source 0.
            MenuWindow_Kitty = new PartySelectScreen(setSlots, 60, -135, setSlots.Length, 4);
            Manager.AddScreen(MenuWindow_Kitty);
            MenuWindow_Kitty.IsVisibleBelow = false;
            // Counters shown on the list's tabs: character count, capacity, listed item count and
            // exchange count.
            my_kitty.tab = 1;
            my_kitty.kty = GameState.GetCharacterCount();
            my_kitty.ktyMax = GameState.user.user.characterBox;
            my_kitty.item = item_count;
            my_kitty.exchangeCount = GameState.user.user.characterBox;

            // The sort choice is read from save slot 4 here and from slot 3 once a base is chosen;
            // a saved -1 is treated as sort 0.
            int sortid = SaveCache.GetInstance().sortNumberSave[4];
            if (sortid == -1)
            {
                sortid = 0;
            }
            // HitTestSlots is called with 4 and 2 and turns a hit into an index with 4 × 2 = 8
            // entries per page, so the page layout given here and the hit-test arguments must stay
            // in step.
            kits = new KittyBoxScreen(activeSlots, 3, -90, 4, 2, GameState.user.user.characterBox + extraBoxSlots, my_kitty, 8, 0, sortid, true);
            kits.sortSlot = 4;
            Manager.AddScreen(kits);

            // 融合を実行するボタン
            bt_decide = SpriteGroup.AddSprite("kittybox/button_strangemix", 196, 108)
                .SetPosition(215f, 180f)
                .SetColor(Color.DarkGray)
                .SetButton(true);
            bt_decide.visible = false;

            popups[0] = (PopupDialog)SpriteGroup.Add(
                new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02")
                    .SetText(GameState.TextProvider.GetText("STRENGTHENING", new object[0]))
                ).SetLayer(5.2f);
            popups[0].visible = false;

            FooterScreen.GetInstance().SetTitleSprite("header/header_title_strangemix");
            FooterScreen.GetInstance().SetHintFormatted(true, "POWERUP_SELECT", new object[0]);

            // Starts the tutorial for this screen; Update and Touch consult its state on every
            // call.
            Tutorial.Begin(this);
            Tutorial.Run();
        }

        /// <summary>
        /// Returns to the box menu directly, without the loading screen go_to_box uses: restores
        /// the footer, exits both child screens and then this screen.
        /// </summary>
        void back_to_boxtop()
        {
            Manager.AddScreen(new KittyBoxMenuScreen());
            FooterScreen.GetInstance().SetFooterVisible(true);
            FooterScreen.GetInstance().SetBackButtonVisible(false);
            kits.ExitScreen();
            MenuWindow_Kitty.ExitScreen();
            ExitScreen();
        }

        /// <summary>
        /// Runs each frame: tutorial popup handling first, then the cost and experience preview
        /// every 15 frames, polling of the pending request, the base's gauge values, and in Result
        /// mode the level-up animation.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Passes false for coveredByOtherScreen whatever the real value is, so the base update
            // runs as if uncovered while detail screens or dialogs sit above.
            base.Update(gameTime, otherScreenHasFocus, false);

            if (Tutorial.IsPopupExiting())
            {
                Tutorial.ClosePopupMessage();
                Tutorial.RetryConnection();
                return;
            }

            Tutorial.Update();
            // When Tutorial.exec() returns true the rest of the frame is skipped, and the screen
            // leaves for the box menu unless GameState.IntSlotB is 31.
            if (Tutorial.exec())
            {
                if (GameState.IntSlotB != 31)
                {
                    back_to_boxtop();
                }
                return;
            }

            // 表示フレーム
            if (FrameCount % 15 == 0)
            {
                StatusUpdate();
                float synExpCorrection = 0;
                if (setSlots[4].panel == PanelKind.Kitty)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        if (setSlots[i].panel == PanelKind.Kitty)
                        {
                            var mckrdto = GameState.FindCharacterByDbId(setSlots[i].global_id);
                            var mckmio = GameState.BuildCharacterStatus(mckrdto);
                            // Slot 4 is the base itself and gives no experience to itself.
                            if (i != 4)
                            {
                                float rate = 1.0f;
                                if ((setSlots[4].attribute == setSlots[i].attribute))
                                {
                                    rate = 1.5f;
                                }
                                synExpCorrection += (float)(mckmio.lvinfo.givingSynthesisExperienceCorrection *
                                    MasterDataCache.FindCharacter(mckrdto.characterId).givingSynthesisExperience * rate);
                            }
                        }
                        else if (setSlots[i].panel == PanelKind.Item && i != 4)
                        {
                            synExpCorrection += (float)(MasterDataCache.FindKeyItem(setSlots[i].id).givingSynthesisExperience);
                        }
                    }
                }
                else
                {
                    synExpCorrection = 0;
                }

                kits.expGain = synExpCorrection;
            }

            // connect exists from SynthesisRun until the request succeeds. On success it is
            // removed and MixRun applies the result; on every frame while it exists, any floating
            // drag popup is hidden, the pending drop target is cleared and popup_down is set, so
            // no swap can finish.
            if (connect != null)
            {
                if (connect.IsLoadSucceeded())
                {
                    connect.ExitScreen();
                    connect = null;

                    MixRun();
                }

                if (menu_bar_popup != null)
                {
                    menu_bar_popup.touchState = 0;
                    menu_bar_popup.SetVisible(false);
                }

                drop_panel.ResetFully();
                popup_down = true;
            }

            // While the movie plays, popup_down is held so drags still cannot complete.
            if (xfl != null)
            {
                popup_down = true;
            }

            if (kits == null)
            {
                return;
            }

            // With a base chosen, the list shows its current level experience against the amount
            // its level needs; without one, those values are 0 and the tab counters are refreshed
            // instead.
            if (setSlots[4].panel == PanelKind.Kitty)
            {
                var mckrdto = GameState.FindCharacterByDbId(setSlots[4].global_id);
                var mckmio = GameState.BuildCharacterStatus(mckrdto);
                kits.expNow = mckrdto.characterLevelExperience;
                kits.expMax = mckmio.lvinfo.experience;
            }
            else
            {
                kits.expNow = 0;
                kits.expMax = 0;
                kits.tab.kty = GameState.GetCharacterCount();
                kits.tab.item = GameState.CountCategory8Items();
            }
            // The list shows the current synthesis cost from ResultMoney.
            kits.sellTotal = ResultMoney();

            // Default and Select end here; only Result mode with an open popup has work below.
            if (mode == MODE.Default)
            {
                return;
            }
            if (mode == MODE.Select)
            {
                kits.tab.kty = GameState.GetCharacterCount();
                kits.tab.item = GameState.CountCategory8Items();
                return;
            }
            // Steps the result popup one frame. plus_hp_ is the number of levels gained. The gauge
            // fills over required_count (20) frames per level: from the old experience fraction to
            // full, once more per further level, and a last pass up to the new experience.
            // Example: level 5 → 7 gives two fills, each ending in a LevelUp! burst, then a final
            // fill to the new experience; with no level gained it just slides from old to new
            // experience over 20 frames.
            if (mode == MODE.Result && popupGroup != null)
            {
                int plus_hp_ = 0;
                int required_count = 20;
                float new_exp = GameState.FindCharacterByDbId(setSlots[4].global_id).characterLevelExperience;
                GameState.CharacterStatus mkn = null;
                if (GameState.FindCharacterByDbId(setSlots[4].global_id) != null)
                {
                    mkn = GameState.BuildCharacterStatus(GameState.FindCharacterByDbId(setSlots[4].global_id));
                }
                plus_hp_ = (mkn.lvinfo.levelNum - old_status.lvinfo.levelNum);

                if (plus_hp_ != hp_up && hp_up == 0 && lv_up == 0)
                {
                    // Starts the first fill at the old fraction: e.g. 30 of 60 experience gives
                    // lv_up = 10, so that fill has 10 frames left.
                    lv_up = (int)(((float)old_exp_ / (float)old_status.lvinfo.experience) * required_count);
                }

                if (gauge != null && mkn != null)
                {
                    if (plus_hp_ == 0)
                    {
                        if (lv_up > required_count) lv_up = required_count;
                        // No level gained: interpolates linearly from the old to the new
                        // experience, e.g. 20 → 50 of 100 reaches 20 + 30 / 20 × 10 = 35 at frame
                        // 10, i.e. a gauge value of 0.35.
                        gauge.SetGauge((old_exp_ + (new_exp - old_exp_) / required_count * lv_up) / mkn.lvinfo.experience);
                    }
                    else if (plus_hp_ > 0)
                    {
                        // After the last level has been shown the gauge fills from empty to the
                        // new experience fraction; before that each pass fills from empty to full
                        // as lv_up goes 0 → 20.
                        if (plus_hp_ == hp_up)
                        {
                            if (lv_up > required_count) lv_up = required_count;
                            gauge.SetGauge(new_exp / required_count * lv_up / mkn.lvinfo.experience);
                        }
                        else
                        {
                            gauge.SetGauge(100f / required_count * lv_up / 100f);
                        }
                    }

                    // lv_up grows each frame; passing 20 while levels remain sets every lvup flag,
                    // restarts lv_timer, counts the level in hp_up and restarts the fill.
                    if (hp_up <= plus_hp_)
                    {
                        lv_up++;
                        if ((lv_up > required_count) && (hp_up < plus_hp_))
                        {
                            for (int h = 0; h < lvupstr.Length; h++)
                            {
                                lvup[h] = true;
                                lv_timer = 0;
                            }
                            hp_up++;
                            lv_up = 0;
                        }
                    }
                }

                if (lup_main != null)
                {
                    if (hp_up == 0)
                    {
                        lup_main.visible = false;
                    }
                    else
                    {
                        lup_main.visible = true;
                    }
                }
                // Once every gained level has been shown, the new stats and the close button
                // appear. In between, each stat shows old + (new − old) / (levels still to show +
                // 1), e.g. HP 100 → 130 over three levels shows 100 + 30 / 3 = 110 after the
                // first. Before the first level is shown, the new values and the close button stay
                // hidden; with no level gained they show at once.
                if (hp_up >= plus_hp_)
                {
                    ((NumberLabel)popupGroup.Search("new_lv").SetVisible(true)).SetText("grennum18", new_status.lvinfo.levelNum + "").SetPosition(125f, -10f + lv_y[0] * 0.5f);
                    ((NumberLabel)popupGroup.Search("new_hp").SetVisible(true)).SetText("pinknum18", new_status.HitPoints + "").SetPosition(125f, 22f + lv_y[1] * 0.5f);
                    ((NumberLabel)popupGroup.Search("new_at").SetVisible(true)).SetText("skynum18", new_status.attack + "").SetPosition(125f, 54f + lv_y[2] * 0.5f);
                    ((NumberLabel)popupGroup.Search("new_mc").SetVisible(true)).SetText("orannum18", new_status.magic + "").SetPosition(125f, 86f + lv_y[3] * 0.5f);
                    level_gauge_CL.SetVisible(true);
                }
                else if (hp_up > 0)
                {
                    ((NumberLabel)popupGroup.Search("new_lv").SetVisible(true)).SetText("grennum18", (old_status.lvinfo.levelNum + hp_up) + "").SetPosition(125f, -10f + lv_y[0] * 0.5f);
                    ((NumberLabel)popupGroup.Search("new_hp").SetVisible(true)).SetText("pinknum18", (old_status.HitPoints +
                        (new_status.HitPoints - old_status.HitPoints) / ((plus_hp_ - hp_up) + 1)) + "").SetPosition(125f, 22f + lv_y[1] * 0.5f);
                    ((NumberLabel)popupGroup.Search("new_at").SetVisible(true)).SetText("skynum18", (old_status.attack +
                        (new_status.attack - old_status.attack) / ((plus_hp_ - hp_up) + 1)) + "").SetPosition(125f, 54f + lv_y[2] * 0.5f);
                    ((NumberLabel)popupGroup.Search("new_mc").SetVisible(true)).SetText("orannum18", (old_status.magic +
                        (new_status.magic - old_status.magic) / ((plus_hp_ - hp_up) + 1)) + "").SetPosition(125f, 86f + lv_y[3] * 0.5f);
                }
                else
                {
                    popupGroup.Search("new_lv").SetVisible(false);
                    popupGroup.Search("new_hp").SetVisible(false);
                    popupGroup.Search("new_at").SetVisible(false);
                    popupGroup.Search("new_mc").SetVisible(false);
                    level_gauge_CL.SetVisible(false);
                }

                // kitty2, the second copy of the character sprite, grows 5% and fades each frame
                // after a burst, since lv_timer counts only while an lvup flag is set. Example: at
                // lv_timer 10 it has scale 1.5 and alpha (int)(255 − 12.75 × 10) = 127.
                int lup_hight = -202;
                bool is_level_up = false;
                for (int h = 0; h < lvupstr.Length; h++)
                {
                    if (lvup[h])
                    {
                        is_level_up = true;
                    }
                }
                if (is_level_up) lv_timer++;
                if ((lv_timer < required_count) && hp_up <= plus_hp_ && lv_up < required_count)
                {
                    popupGroup.Search("kitty2").SetVisible(true);
                    popupGroup.Search("kitty2").SetScale(1.0f + 0.05f * lv_timer).SetAlpha((int)(255f - 255f / required_count * lv_timer));
                }
                else
                {
                    popupGroup.Search("kitty2").SetVisible(false);
                }

                // Only when the level changed: the LevelUp! banner is created on first need and
                // bounces. A new burst sets its velocity to −5, and each frame adds 0.9 and moves
                // it while the offset stays above zero, giving −4.1, −7.3, −9.6 and so on; once it
                // would come back to zero it rests and its flag clears. It stays hidden until the
                // first level has been shown.
                if (old_status.lvinfo.levelNum != new_status.lvinfo.levelNum)
                {
                    for (int c = 0; c < 1; c++)
                    {
                        if (lvup[c] && lv_timer > c && lv_y[c] == 0)
                        {
                            lv_spd[c] = -5;
                        }

                        if ((lv_y[c] + lv_spd[c] + 0.9f) < 0)
                        {
                            lv_spd[c] += 0.9f;
                            lv_y[c] += lv_spd[c];
                        }
                        else if ((lv_timer) > (c * 2))
                        {
                            lv_spd[c] = 0;
                            lv_y[c] = 0;
                            lvup[c] = false;
                        }

                        if (level_up == null)
                        {
                            level_up = popupGroup.AddSprite("kittybox/level_ver1", 0, 0);
                            level_up.SetPosition(0f, lup_hight);
                        }
                        level_up.SetLayer(1.51f).SetPosition(0f, lup_hight + lv_y[c]);
                        if (hp_up == 0)
                        {
                            level_up.visible = false;
                        }
                        else
                        {
                            level_up.visible = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cycles a color through six hue phases tracked in rainbow_phase[i]. A pure black input
        /// (alpha aside) is first seeded from Phase, e.g. phase 0 gives (min, min, max). Each call
        /// then moves one channel by speed toward max or min; when the step would reach or pass the
        /// limit it clamps and moves to the next phase, and phase 5 returns to 0. Example with
        /// speed 10, min 0, max 255 in phase 0: R goes 0, 10 … 250, then clamps to 255 and phase 1
        /// starts lowering B. Alpha is set from the argument on every call.
        /// </summary>
        public Color rainbow(Color cr, int speed, int maxColor, int minColor, int Phase, int i, int alpha)
        {
            cr.A = (byte)alpha;
            if (cr.R == 0 && cr.G == 0 && cr.B == 0)
            {
                rainbow_phase[i] = Phase;
                if (rainbow_phase[i] == 0)
                {
                    cr.R = (byte)minColor;
                    cr.G = (byte)minColor;
                    cr.B = (byte)maxColor;
                }
                if (rainbow_phase[i] == 1)
                {
                    cr.R = (byte)maxColor;
                    cr.G = (byte)minColor;
                    cr.B = (byte)maxColor;
                }
                if (rainbow_phase[i] == 2)
                {
                    cr.R = (byte)maxColor;
                    cr.G = (byte)minColor;
                    cr.B = (byte)minColor;
                }
                if (rainbow_phase[i] == 3)
                {
                    cr.R = (byte)maxColor;
                    cr.G = (byte)maxColor;
                    cr.B = (byte)minColor;
                }
                if (rainbow_phase[i] == 4)
                {
                    cr.R = (byte)minColor;
                    cr.G = (byte)maxColor;
                    cr.B = (byte)minColor;
                }
                if (rainbow_phase[i] == 5)
                {
                    cr.R = (byte)minColor;
                    cr.G = (byte)maxColor;
                    cr.B = (byte)maxColor;
                }
            }

            if (rainbow_phase[i] == 0)
            {
                if (cr.R + speed < maxColor)
                {
                    cr.R += (byte)speed;
                }
                else
                {
                    cr.R = (byte)maxColor;
                    rainbow_phase[i]++;
                }
            }
            else if (rainbow_phase[i] == 1)
            {
                if (cr.B - speed > minColor)
                {
                    cr.B -= (byte)speed;
                }
                else
                {
                    cr.B = (byte)minColor;
                    rainbow_phase[i]++;
                }
            }
            else if (rainbow_phase[i] == 2)
            {
                if (cr.G + speed < maxColor)
                {
                    cr.G += (byte)speed;
                }
                else
                {
                    cr.G = (byte)maxColor;
                    rainbow_phase[i]++;
                }
            }
            else if (rainbow_phase[i] == 3)
            {
                if (cr.R - speed > minColor)
                {
                    cr.R -= (byte)speed;
                }
                else
                {
                    cr.R = (byte)minColor;
                    rainbow_phase[i]++;
                }
            }
            else if (rainbow_phase[i] == 4)
            {
                if (cr.B + speed < maxColor)
                {
                    cr.B += (byte)speed;
                }
                else
                {
                    cr.B = (byte)maxColor;
                    rainbow_phase[i]++;
                }
            }
            else if (rainbow_phase[i] == 5)
            {
                if (cr.G - speed > minColor)
                {
                    cr.G -= (byte)speed;
                }
                else
                {
                    cr.G = (byte)minColor;
                    rainbow_phase[i] = 0;
                }
            }
            return cr;
        }

        /// <summary>
        /// Maps a touch to the boxSlots entry under it, with the page offset already in the index,
        /// or a default SlotInfo on a miss; passing null for the party screen tests only the box
        /// list.
        /// </summary>
        SlotInfo GetBoxPanel(TouchPoint tl)
        {
            if (HitTestSlots(tl, 4, 2, kits, null)[0] != -1)
            {
                return boxSlots[HitTestSlots(tl, 4, 2, kits, null)[0]];
            }
            return default(SlotInfo);
        }

        /// <summary>
        /// Leaves for the box menu through a loading screen, unlike back_to_boxtop; each child
        /// screen is exited only if it exists.
        /// </summary>
        void go_to_box()
        {
            Sound.QueueSe(2);
            Screens.LoadingScreen.Load(Manager, true, null, new Screens.GameScreen[] { new KittyBoxMenuScreen() });
            if (FooterScreen.GetInstance() != null)
            {
                FooterScreen.GetInstance().SetFooterVisible(true);
                FooterScreen.GetInstance().SetBackButtonVisible(false);
            }
            if (kits != null)
            {
                kits.ExitScreen();
            }
            if (MenuWindow_Kitty != null)
            {
                MenuWindow_Kitty.ExitScreen();
            }
            ExitScreen();
        }

        /// <summary>
        /// Default-mode touch handling. While a detail screen is active, a touch that
        /// FooterScreen.IsTouchBlocked reports only closes that screen; otherwise such a touch
        /// leaves for the box menu. Both are ignored at tutorial wait state 4937. A quick tap on a
        /// box character that is not max level makes it the base.
        /// </summary>
        void touchSetScene(TouchPoint tl)
        {
            if (kitty_info != null && kitty_info.IsActive)
            {
                if (FooterScreen.GetInstance().IsTouchBlocked(tl))
                {
                    if (Tutorial.CanRunTutorial() && Tutorial.GetWaitState() == 4937)
                    {
                        return;
                    }
                    kitty_info.ExitScreen();
                    kitty_info = null;
                    return;
                }
            }
            else
            {
                if (FooterScreen.GetInstance().IsTouchBlocked(tl))
                {
                    if (Tutorial.CanRunTutorial() && Tutorial.GetWaitState() == 4937)
                    {
                        return;
                    }
                    Sound.QueueSe(2);
                    go_to_box();
                    return;
                }
                if (tl.IsQuickTap(36) && GetBoxPanel(tl).panel == PanelKind.Kitty && !GetBoxPanel(tl).lvmax)
                {
                    // At tutorial wait state 4937 choosing a base also closes the tutorial popup
                    // and sets GameState.IntSlotB to 8.
                    if (Tutorial.CanRunTutorial() && Tutorial.GetWaitState() == 4937)
                    {
                        Tutorial.ClosePopup();
                        GameState.IntSlotB = 8;
                    }
                    Sound.QueueSe(1);
                    SelectBaseKitty(GetBoxPanel(tl).global_id);
                }
            }
        }

        /// <summary>
        /// Copies the chosen character into slot 4 as the base, with its party and max-level flags,
        /// and switches to Select mode. The old list is exited and a new one is built at another
        /// position using the sort saved in slot 3.
        /// </summary>
        void SelectBaseKitty(int gid)
        {
            mode = MODE.Select;
            Tutorial.Run();
            Net.User.UserCharacterResponseDto netdata = GameState.FindCharacterByDbId(gid);
            MasterCharacterResponseDto mcrdto = MasterDataCache.FindCharacter(netdata.characterId);
            setSlots[4].attribute = mcrdto.attributeId;
            setSlots[4].dark = false;
            setSlots[4].global_id = gid;
            setSlots[4].id = netdata.characterId;
            setSlots[4].screw = netdata.characterPartsId;
            setSlots[4].panel = PanelKind.Kitty;
            setSlots[4].number = 4;
            setSlots[4].indexInPanel = 4;
            setSlots[4].list = ListKind.SET;
            setSlots[4].useparty = false;
            if (GameState.IsCharacterInDeck(gid))
            {
                setSlots[4].useparty = true;
            }
            setSlots[4].lvmax = false;
            if (GameState.IsMaxLevelCharacter(gid))
            {
                setSlots[4].lvmax = true;
            }
            // The same strip rebuild is used after swaps with the changed slot indices; -99 fills
            // both index arguments here.
            MenuWindow_Kitty.BuildSlotsWithChoices(setSlots, 5, MenuWindow_Kitty.OriginX, MenuWindow_Kitty.OriginY, -99, -99);
            MenuWindow_Kitty.IsVisibleBelow = true;
            kits.ExitScreen();
            // The base's own entry is cleared with Reset so it cannot also be picked as a
            // material, and every character in the box is undimmed, so max-level ones can now be
            // dragged in as materials.
            for (int i = 0; i < activeSlots.Length; i++)
            {
                if (activeSlots[i].panel == PanelKind.Kitty)
                {
                    if (activeSlots[i].global_id == gid)
                    {
                        activeSlots[i].Reset();
                    }
                    boxSlots[i].dark = false;
                }
            }
            bt_decide.visible = true;
            Manager.BringToFront(menu_bar_popup);
            FooterScreen.GetInstance().SetHintFormatted(false, "", new object[0]);

            int sortid = SaveCache.GetInstance().sortNumberSave[3];
            if (sortid == -1)
            {
                sortid = 0;
            }
            my_kitty.tab = 2;
            kits = new KittyBoxScreen(activeSlots, -100, 0, 4, 2, GameState.user.user.characterBox + extraBoxSlots, my_kitty, 4, 0, sortid, true);
            kits.sortSlot = 3;
            if (Tutorial.CanRunTutorial())
            {
                kits.AllowTutorial();
            }
            Manager.AddScreen(kits);
        }

        /// <summary>
        /// Discards the whole selection, meaning sprites, the list, the party strip, the drag popup
        /// and any detail screen, and runs Init again, returning to Default mode with empty set
        /// slots. Select mode calls it on a footer touch.
        /// </summary>
        void ResetMix()
        {
            Sound.QueueSe(2);
            SpriteGroup.Clear();
            if (kits != null)
            {
                kits.ExitScreen();
            }
            kits = null;
            if (MenuWindow_Kitty != null)
            {
                MenuWindow_Kitty.ExitScreen();
            }
            MenuWindow_Kitty = null;
            if (menu_bar_popup != null)
            {
                menu_bar_popup.ExitScreen();
            }
            menu_bar_popup = null;
            if (kitty_info != null)
            {
                kitty_info.ExitScreen();
            }
            kitty_info = null;
            Init();
        }

        // ここらがタッチ処理の監視
        public override void Touch(TouchPoint tl, int Count)
        {
            if (tl.IsQuickTap(36) && kits.TabButtons[0] != null)
            {
                kits.TabButtons[0].Hit(tl, true);
            }

            if (Tutorial.CanRunTutorial() && Tutorial.GetWaitState() != 4937)
            {
                if (Tutorial.GetWaitState() == 16322)
                {
                    if (!bt_decide.Hit(TouchManager.GetFirstTouch(), true))
                    {
                        TouchManager.ReleaseTouch();
                        return;
                    }
                }
                else if (Tutorial.HasScript())
                {
                    Tutorial.HasPopup();
                    return;
                }
            }

            if (mode == MODE.Select)
            {
                if (!mix_decision)
                {
                    if (FooterScreen.GetInstance().IsTouchBlocked(tl))
                    {
                        Sound.QueueSe(2);
                        ResetMix();
                        return;
                    }
                    // Tab 0 shows characters from boxSlots, including overflow slots, and tab 1
                    // items from itemSlots with characterBox entries. Both rebind activeSlots,
                    // which changes which CheckExchange rules apply and which array SwapPanels
                    // writes, and both return to page 0 and request a sort.
                    if (tl.IsQuickTap(36))
                    {
                        if (kits.TabButtons[0].Hit(tl, true))
                        {
                            Sound.QueueSe(1);
                            kits.currentPage = 0;
                            activeSlots = boxSlots;
                            kits.SetPanelData(activeSlots, GameState.user.user.characterBox + extraBoxSlots, PanelKind.Kitty);
                            kits.sortRequested = true;
                        }
                        else if (kits.TabButtons[1].Hit(tl, true))
                        {
                            Sound.QueueSe(1);
                            kits.currentPage = 0;
                            activeSlots = itemSlots;
                            kits.SetPanelData(activeSlots, GameState.user.user.characterBox, PanelKind.Item);
                            kits.sortRequested = true;
                        }
                    }
                }
                if (mix_decision)
                {
                    return;
                }
                // A new press records the slot it started on: HitTestSlots returns [index, 1] for
                // a box entry (index includes the page), [index, 0] for a set slot, and [-1, -1]
                // on a miss, which clears select_panel.
                if (pop_flag == 0 && tl.IsTapped())
                {
                    pop_flag = 1;
                    if (HitTestSlots(tl, 4, 2, kits, MenuWindow_Kitty)[1] == 1)
                    {
                        select_panel = activeSlots[HitTestSlots(tl, 4, 2, kits, MenuWindow_Kitty)[0]];
                        return;
                    }
                    if (HitTestSlots(tl, 4, 2, kits, MenuWindow_Kitty)[1] == 0)
                    {
                        select_panel = setSlots[HitTestSlots(tl, 4, 2, kits, MenuWindow_Kitty)[0]];
                        return;
                    }
                    select_panel.ResetFully();
                    return;
                }
                // Once the finger has moved away, a drag starts for any slot holding something or
                // locked: a PanelInfoScreen follows the finger, created once and then reused
                // through Refresh, and the original slot is hidden until FindDropTarget shows it
                // again.
                if (pop_flag == 1)
                {
                    if (PossessionScreen.HasMovedAway(tl))
                    {
                        if (select_panel.number >= 0 || select_panel.number == PANEL_TYPE_LOCKED)
                        {
                            pop_flag = 3;
                            if (menu_bar_popup == null)
                            {
                                menu_bar_popup = new PanelInfoScreen(select_panel, 0, tl.GetX(), tl.GetY());
                                Manager.AddScreen(menu_bar_popup);
                            }
                            else
                            {
                                menu_bar_popup.Refresh(select_panel, tl.GetX(), tl.GetY());
                                menu_bar_popup.panelSprites[0].SetVisible(true);
                                menu_bar_popup.panelSprites[1].SetVisible(true);
                                menu_bar_popup.panelSprites[2].SetVisible(true);
                            }
                            if (select_panel.list == ListKind.SET)
                            {
                                MenuWindow_Kitty.SetSlotVisible(select_panel, false);
                            }
                            else if (select_panel.list == ListKind.BOX)
                            {
                                kits.SetPageItemVisible(select_panel, false);
                            }
                        }
                    }
                    // A release without a drag is a tap: it may hit bt_decide, open a detail view
                    // of a character or item, or do nothing.
                    if ((tl.IsReleased() || tl.GetState() == TouchPoint.KIND.RELEASE) && pop_flag != 3)
                    {
                        pop_flag = 0;
                        StatusUpdate();
                        // With mixing allowed, a rare material first raises the YesNo warning
                        // handled in WARN mode; otherwise the request is sent at once. When not
                        // allowed, ResultMoney is 0 with no base or no materials and gives
                        // MIX_LACK2, a max-level base gives MIX_LACK3, and the remaining cases
                        // give MIX_LACK1.
                        if (bt_decide.Hit(tl, true))
                        {
                            if (mix_enable)
                            {
                                if (Tutorial.CanRunTutorial() && Tutorial.GetWaitState() == 16322)
                                {
                                    Tutorial.ClosePopup();
                                    GameState.IntSlotB = 9;
                                }
                                // The list is locked until the WARN dialog closes or the result
                                // popup is dismissed.
                                kits.touchLocked = true;
                                Sound.QueueSe(1);
                                if (RareKittyNum() > 0)
                                {
                                    msg_dialog = msgbox("MIX_WARN_RARE", PopupDialog.DialogType.YesNo);
                                    mode = MODE.WARN;
                                    return;
                                }
                                mix_decision = true;
                                SynthesisRun();
                                return;
                            }
                            if (ResultMoney() == 0)
                            {
                                msg_dialog = msgbox("MIX_LACK2", PopupDialog.DialogType.OK);
                            }
                            else if (setSlots[4].lvmax)
                            {
                                msg_dialog = msgbox("MIX_LACK3", PopupDialog.DialogType.OK);
                            }
                            else
                            {
                                msg_dialog = msgbox("MIX_LACK1", PopupDialog.DialogType.OK);
                            }
                            mode = MODE.WARN;
                            return;
                        }
                        // A tap on a character opens its detail screen: from a set slot in remove
                        // mode, from the box in add and material mode. STATUS mode then waits for
                        // its add button or for it to close.
                        if (tl.IsQuickTap(800) && select_panel.number >= 0 && select_panel.panel == PanelKind.Kitty)
                        {
                            Sound.QueueSe(1);
                            kitty_info = new KittyDetailScreen(GameState.FindCharacterByDbId(select_panel.global_id));
                            if (select_panel.list == ListKind.SET)
                            {
                                kitty_info.SetRemoveMode();
                            }
                            else
                            {
                                kitty_info.SetAddMode();
                                kitty_info.SetSozaiMode();
                            }
                            Manager.AddScreen(kitty_info);
                            kits.touchActive = false;
                            mode = MODE.STATUS;
                            display_last = true;
                            return;
                        }
                        // A tap on an item opens its detail screen, and ITEM mode waits for it to
                        // close.
                        if (tl.IsQuickTap(800) && select_panel.number >= 0 && select_panel.panel == PanelKind.Item)
                        {
                            Sound.QueueSe(1);
                            item_info = new ItemDetailScreen(select_panel.id);
                            Manager.AddScreen(item_info);
                            kits.touchActive = false;
                            mode = MODE.ITEM;
                            return;
                        }
                        if (select_panel.number == PANEL_TYPE_LOCKED)
                        {
                            return;
                        }
                    }
                }
                else if (pop_flag == 3 && (tl.IsReleased() || tl.GetState() == TouchPoint.KIND.RELEASE || popup_down))
                {
                    DropPanel(tl);
                    return;
                }
            }
            else if (mode == MODE.STATUS)
            {
                if (back_kitty != null)
                {
                    if (back_kitty.IsExiting)
                    {
                        back_kitty = null;
                    }
                    return;
                }

                if (kitty_info.Hit("AddButton", TouchManager.GetFirstTouch()))
                {
                    int add_id = kitty_info.Kitty.id;
                    if (!PickFromBox(add_id) && !PickFromSet(add_id))
                    {
                        return;
                    }
                    string error = SwapPanels();
                    if (error == null)
                    {
                        kitty_info.IsExiting = true;
                        kitty_info.IsActive = false;
                    }
                    else
                    {
                        back_kitty = new MessageScreen(error, PopupDialog.DialogType.OK, "common/popupwindow_02");
                        Screens.ScreenManager.GetInstance().AddScreen(back_kitty);
                    }
                    TouchManager.ReleaseTouch();
                    return;
                }
                // Once the detail screen is no longer active, backtomix restores the Select
                // layout.
                if (!kitty_info.IsActive)
                {
                    backtomix();
                    return;
                }
            }
            else if (mode == MODE.ITEM)
            {
                // Waits for the item detail screen to close, then restores the list, the strip,
                // the footer and bt_decide and returns to Select.
                if (!item_info.IsOpen)
                {
                    item_info = null;
                    kits.touchActive = true;
                    mode = MODE.Select;
                    if (!Tutorial.CanRunTutorial())
                    {
                        FooterScreen.GetInstance().SetBackButtonVisible(true);
                    }
                    kits.IsVisibleBelow = true;
                    MenuWindow_Kitty.IsVisibleBelow = true;
                    FooterScreen.GetInstance().IsVisibleBelow = true;
                    bt_decide.visible = true;
                    return;
                }
            }
            else if (mode == MODE.MIX)
            {
                if (tl.GetState() == TouchPoint.KIND.TOUCH && xfl_movie != xfl_END)
                {
                    xfl_speed = 2;
                }
                else
                {
                    xfl_speed = 2;
                }
                if (xfl.IsSymbolFinished(xfl_movie))
                {
                    if (xfl_movie == xfl_END)
                    {
                        xfl_speed = 1;
                        Garbages.Add(new WeakReference(xfl));
                        xfl = null;
                        mode = MODE.Result;
                        show_lvup();
                        return;
                    }
                    Sound.QueueSe(15);
                    xfl_movie = xfl_END;
                    xfl.ResetFrame();
                    return;
                }
            }
            else if (mode == MODE.Result)
            {
                if (tl.IsQuickTap(36))
                {
                    mix_decision = false;
                    if (level_gauge_CL.Hit(tl, true))
                    {
                        Sound.QueueSe(1);
                        popupGroup.Clear();
                        popupGroup = null;
                        SpriteGroup.Remove(level_up);
                        level_up = null;
                        kitty_info = new KittyDetailScreen(GameState.FindCharacterByDbId(setSlots[4].global_id));
                        Manager.AddScreen(kitty_info);
                        kits.touchActive = false;
                        mode = MODE.STATUS;
                        kits.touchLocked = false;
                        kits.RefreshPage(kits.currentPage, activeSlots);
                        MenuWindow_Kitty.BuildSlots(setSlots, 5, MenuWindow_Kitty.OriginX, MenuWindow_Kitty.OriginY);
                        return;
                    }
                }
            }
            else if (mode == MODE.WARN)
            {
                if (tl.IsQuickTap(36) && msg_dialog != null)
                {
                    if (msg_dialog.MessageBox.IsButtonPressed(PopupDialog.Button.YES))
                    {
                        msg_dialog.ExitScreen();
                        msg_dialog = null;
                        mix_decision = true;
                        SynthesisRun();
                        return;
                    }
                    if (msg_dialog != null && msg_dialog.MessageBox.IsButtonPressed(PopupDialog.Button.NO))
                    {
                        mode = MODE.Select;
                        kits.touchLocked = false;
                        FooterScreen.GetInstance().SetBackButtonVisible(true);
                        msg_dialog.ExitScreen();
                        msg_dialog = null;
                        kits.touchLocked = false;
                        return;
                    }
                    if (msg_dialog.MessageBox.IsButtonPressed(PopupDialog.Button.OK))
                    {
                        mode = MODE.Select;
                        msg_dialog.ExitScreen();
                        msg_dialog = null;
                        kits.touchLocked = false;
                        if (!Tutorial.CanRunTutorial())
                        {
                            FooterScreen.GetInstance().SetBackButtonVisible(true);
                            return;
                        }
                    }
                }
            }
            else if (mode == MODE.Default)
            {
                touchSetScene(tl);
            }
        }

        /// <summary>
        /// Prepares a set-to-box move for character gid: the source is the last set slot holding
        /// it, the target the lowest empty activeSlots entry, or entry 0 when none is empty, which
        /// then trades places with it. Returns false when gid is in no set slot.
        /// </summary>
        bool PickFromSet(int gid)
        {
            int from_index = -1;
            for (int i = 0; i < setSlots.Length; i++)
            {
                if (setSlots[i].panel == PanelKind.Kitty && setSlots[i].global_id == gid)
                {
                    from_index = i;
                }
            }
            if (from_index == -1)
            {
                return false;
            }
            int to_index = -1;
            for (int i = activeSlots.Length - 1; i >= 0; i--)
            {
                if (activeSlots[i].panel == PanelKind.None)
                {
                    to_index = i;
                }
            }
            if (to_index == -1)
            {
                to_index = 0;
            }
            // The box entry becomes select_panel and the set slot drop_panel, so SwapPanels takes
            // its box-to-set path to perform the move.
            drop_panel = setSlots[from_index];
            select_panel = activeSlots[to_index];
            return true;
        }

        /// <summary>
        /// Prepares a box-to-set move for character gid: the source is the last activeSlots entry
        /// holding it, the target the lowest empty set slot including slot 4, or slot 0 when all
        /// five hold something. Returns false when gid is not in the current list.
        /// </summary>
        bool PickFromBox(int gid)
        {
            int from_index = -1;
            for (int i = 0; i < activeSlots.Length; i++)
            {
                if (activeSlots[i].panel == PanelKind.Kitty && activeSlots[i].global_id == gid)
                {
                    from_index = i;
                }
            }
            if (from_index == -1)
            {
                return false;
            }
            int to_index = -1;
            for (int i = setSlots.Length - 1; i >= 0; i--)
            {
                if (setSlots[i].panel == PanelKind.None)
                {
                    to_index = i;
                }
            }
            if (to_index == -1)
            {
                to_index = 0;
            }
            drop_panel = setSlots[to_index];
            select_panel = activeSlots[from_index];
            return true;
        }

        /// <summary>
        /// Restores the Select layout after a character detail screen closes: list touch, strip,
        /// footer and bt_decide.
        /// </summary>
        void backtomix()
        {
            kitty_info = null;
            kits.touchActive = true;
            mode = MODE.Select;
            if (!Tutorial.CanRunTutorial())
            {
                FooterScreen.GetInstance().SetBackButtonVisible(true);
            }
            kits.IsVisibleBelow = true;
            MenuWindow_Kitty.IsVisibleBelow = true;
            FooterScreen.GetInstance().IsVisibleBelow = true;
            bt_decide.visible = true;
            MenuWindow_Kitty.LastMode = 0;
            // Tutorial.Run is skipped once when the detail screen was opened by a tap, and
            // display_last is cleared for the next time.
            if (Tutorial.CanRunTutorial() && !display_last)
            {
                Tutorial.Run();
            }
            display_last = false;
        }

        /// <summary>
        /// Finishes a drag: FindDropTarget records the target, then SwapPanels checks and applies
        /// the move.
        /// </summary>
        void DropPanel(TouchPoint tl)
        {
            FindDropTarget(tl);
            SwapPanels();
        }

        /// <summary>
        /// Applies the pending move from select_panel to drop_panel if CheckExchange allows it,
        /// then redraws and clears both in every case. Returns null on success, otherwise the error
        /// text.
        /// </summary>
        string SwapPanels()
        {
            string ret = CheckExchange();
            if (ret == null)
            {
                if (select_panel.list == ListKind.SET)
                {
                    if (drop_panel.list == ListKind.SET)
                    {
                        // select_panel and drop_panel are copies, so writing the first slot does
                        // not disturb the values used for the second; each written entry then gets
                        // the index of its new position. Example: dragging set slot 1 onto slot 3
                        // puts the old slot 1 at 3 with indexInPanel 3 and the old slot 3 at 1
                        // with indexInPanel 1.
                        setSlots[drop_panel.indexInPanel] = select_panel;
                        setSlots[select_panel.indexInPanel] = drop_panel;
                        setSlots[drop_panel.indexInPanel].indexInPanel = drop_panel.indexInPanel;
                        setSlots[select_panel.indexInPanel].indexInPanel = select_panel.indexInPanel;
                    }
                    else if (drop_panel.list == ListKind.BOX)
                    {
                        // Between set and box the list field is rewritten too, so each copy
                        // carries the kind of array it now lives in.
                        activeSlots[drop_panel.indexInPanel] = select_panel;
                        setSlots[select_panel.indexInPanel] = drop_panel;
                        activeSlots[drop_panel.indexInPanel].indexInPanel = drop_panel.indexInPanel;
                        setSlots[select_panel.indexInPanel].indexInPanel = select_panel.indexInPanel;
                        activeSlots[drop_panel.indexInPanel].list = drop_panel.list;
                        setSlots[select_panel.indexInPanel].list = select_panel.list;
                    }
                }
                if (select_panel.list == ListKind.BOX)
                {
                    if (drop_panel.list == ListKind.SET)
                    {
                        setSlots[drop_panel.indexInPanel] = select_panel;
                        activeSlots[select_panel.indexInPanel] = drop_panel;
                        setSlots[drop_panel.indexInPanel].indexInPanel = drop_panel.indexInPanel;
                        activeSlots[select_panel.indexInPanel].indexInPanel = select_panel.indexInPanel;
                        setSlots[drop_panel.indexInPanel].list = drop_panel.list;
                        activeSlots[select_panel.indexInPanel].list = select_panel.list;
                    }
                    else if (drop_panel.list == ListKind.BOX)
                    {
                        activeSlots[drop_panel.indexInPanel] = select_panel;
                        activeSlots[select_panel.indexInPanel] = drop_panel;
                        activeSlots[drop_panel.indexInPanel].indexInPanel = drop_panel.indexInPanel;
                        activeSlots[select_panel.indexInPanel].indexInPanel = select_panel.indexInPanel;
                    }
                }
            }
            // The redraw runs even when CheckExchange refused the move; the box page gets the
            // box-side indices and the strip the set-side ones, with -99 where there is no second
            // index.
            if (select_panel.list == ListKind.BOX || drop_panel.list == ListKind.BOX)
            {
                if (select_panel.list == ListKind.BOX && drop_panel.list == ListKind.BOX)
                {
                    kits.ShowPage(kits.currentPage, activeSlots, select_panel.indexInPanel, drop_panel.indexInPanel);
                }
                else if (select_panel.list == ListKind.BOX)
                {
                    kits.ShowPage(kits.currentPage, activeSlots, select_panel.indexInPanel, -99);
                    MenuWindow_Kitty.BuildSlotsWithChoices(setSlots, 5, MenuWindow_Kitty.OriginX, MenuWindow_Kitty.OriginY, drop_panel.indexInPanel, -99);
                }
                else if (drop_panel.list == ListKind.BOX)
                {
                    kits.ShowPage(kits.currentPage, activeSlots, drop_panel.indexInPanel, -99);
                    MenuWindow_Kitty.BuildSlotsWithChoices(setSlots, 5, MenuWindow_Kitty.OriginX, MenuWindow_Kitty.OriginY, select_panel.indexInPanel, -99);
                }
            }
            else
            {
                MenuWindow_Kitty.BuildSlotsWithChoices(setSlots, 5, MenuWindow_Kitty.OriginX, MenuWindow_Kitty.OriginY, select_panel.indexInPanel, drop_panel.indexInPanel);
            }
            select_panel.ResetFully();
            drop_panel.ResetFully();
            return ret;
        }

        /// <summary>
        /// Returns the text of the first rule the pending move breaks, or null; the order matters
        /// because the first match wins. boxSlots == activeSlots and itemSlots == activeSlots
        /// compare references, i.e. which tab is showing.
        /// </summary>
        string CheckExchange()
        {
            // No drop target, or a request or movie is running.
            if (drop_panel.list == ListKind.NONE || popup_down)
            {
                return GameState.TextProvider.GetText("MIX_EXCHANGE_ERROR_1", new object[0]);
            }
            // A party member may not go into a material slot (0–3).
            if (drop_panel.list == ListKind.SET && select_panel.useparty && drop_panel.indexInPanel < 4)
            {
                return GameState.TextProvider.GetText("MIX_EXCHANGE_ERROR_2", new object[0]);
            }
            // An item may not become the base.
            if (drop_panel.list == ListKind.SET && drop_panel.indexInPanel == 4 && select_panel.panel == PanelKind.Item)
            {
                return GameState.TextProvider.GetText("MIX_EXCHANGE_ERROR_3", new object[0]);
            }
            // Dragging a material slot onto a party member would move that member into the
            // material slot.
            if (select_panel.list == ListKind.SET && drop_panel.useparty && select_panel.indexInPanel != 4)
            {
                return GameState.TextProvider.GetText("MIX_EXCHANGE_ERROR_4", new object[0]);
            }
            // On the character tab, an item may not be dropped into the box list.
            if (boxSlots == activeSlots && select_panel.panel == PanelKind.Item && drop_panel.list == ListKind.BOX)
            {
                return GameState.TextProvider.GetText("MIX_EXCHANGE_ERROR_5", new object[0]);
            }
            // On the character tab, a box character may not replace an item in the set, since the
            // item would go into the character list.
            if (boxSlots == activeSlots && select_panel.panel == PanelKind.Kitty && drop_panel.panel == PanelKind.Item && select_panel.list == ListKind.BOX && drop_panel.list == ListKind.SET)
            {
                return GameState.TextProvider.GetText("MIX_EXCHANGE_ERROR_6", new object[0]);
            }
            // On the item tab, a character may not be dropped into the item list.
            if (itemSlots == activeSlots && select_panel.panel == PanelKind.Kitty && drop_panel.list == ListKind.BOX)
            {
                return GameState.TextProvider.GetText("MIX_EXCHANGE_ERROR_7", new object[0]);
            }
            // On the item tab, a box item may not replace a character in the set.
            if (itemSlots == activeSlots && select_panel.panel == PanelKind.Item && drop_panel.panel == PanelKind.Kitty && select_panel.list == ListKind.BOX && drop_panel.list == ListKind.SET)
            {
                return GameState.TextProvider.GetText("MIX_EXCHANGE_ERROR_8", new object[0]);
            }
            // The base may not be swapped with an item.
            if (select_panel.panel == PanelKind.Kitty && drop_panel.panel == PanelKind.Item && select_panel.indexInPanel == 4)
            {
                return GameState.TextProvider.GetText("MIX_EXCHANGE_ERROR_9", new object[0]);
            }
            // A locked slot may not be dragged into the box list.
            if (select_panel.panel == PanelKind.Extra1 && drop_panel.list == ListKind.BOX)
            {
                return GameState.TextProvider.GetText("MIX_EXCHANGE_ERROR_10", new object[0]);
            }
            // Favorites may move only into slot 4: a favorite from the box may go nowhere else, a
            // favorite in the set may move only to slot 4, and a set slot may not be dropped on a
            // favorite in the box, nor a non-favorite on a favorite in the set, since either would
            // move the favorite.
            if ((select_panel.list == ListKind.BOX && GameState.IsKittyFavorite(select_panel.global_id) && drop_panel.indexInPanel != 4)
                || (select_panel.list == ListKind.SET && drop_panel.list == ListKind.BOX && GameState.IsKittyFavorite(drop_panel.global_id))
                || (select_panel.list == ListKind.SET && drop_panel.list == ListKind.SET && GameState.IsKittyFavorite(select_panel.global_id) && drop_panel.indexInPanel != 4)
                || (select_panel.list == ListKind.SET && drop_panel.list == ListKind.SET && !GameState.IsKittyFavorite(select_panel.global_id) && GameState.IsKittyFavorite(drop_panel.global_id)))
            {
                return GameState.TextProvider.GetText("MIX_EXCHANGE_ERROR_11", new object[0]);
            }
            // A max-level character may not become the base in either direction of the swap.
            if ((drop_panel.lvmax && select_panel.indexInPanel == 4) || (select_panel.lvmax && drop_panel.indexInPanel == 4))
            {
                return GameState.TextProvider.GetText("MIX_EXCHANGE_ERROR_12", new object[0]);
            }
            return null;
        }

        /// <summary>
        /// Ends a drag: resets pop_flag, shows the hidden source slot again, hides the list's
        /// noGetIcon and the strip's SelectionFrame, then records the slot under the finger as
        /// drop_panel or clears it on a miss, which makes CheckExchange refuse. While popup_down is
        /// set the target is cleared without a hit test.
        /// </summary>
        void FindDropTarget(TouchPoint tl)
        {
            pop_flag = 0;
            if (select_panel.list == ListKind.BOX)
            {
                kits.SetPageItemVisible(select_panel, true);
            }
            else if (select_panel.list == ListKind.SET)
            {
                MenuWindow_Kitty.SetSlotVisible(select_panel, true);
            }
            kits.noGetIcon.SetVisible(false);
            MenuWindow_Kitty.SelectionFrame.SetVisible(false);
            if (popup_down)
            {
                menu_bar_popup.touchState = 0;
                drop_panel.ResetFully();
                return;
            }

            if (HitTestSlots(tl, 4, 2, kits, MenuWindow_Kitty)[1] == 1)
            {
                drop_panel = activeSlots[HitTestSlots(tl, 4, 2, kits, MenuWindow_Kitty)[0]];
                return;
            }
            if (HitTestSlots(tl, 4, 2, kits, MenuWindow_Kitty)[1] == 0)
            {
                drop_panel = setSlots[HitTestSlots(tl, 4, 2, kits, MenuWindow_Kitty)[0]];
                return;
            }
            drop_panel.ResetFully();
        }

        /// <summary>
        /// Builds the result popup from what MixRun stored: the base's sprite twice (kitty, and
        /// kitty2 which Update pulses), its name, the gauge set from old_exp_ and the new status,
        /// old stats on the left and new stats named new_lv, new_hp, new_at and new_mc that Update
        /// reveals, and the close button. It resets the animation counters and LevelUp! arrays,
        /// clears popup_down and marks the base max-level when the new status says so.
        /// </summary>
        void show_lvup()
        {
            if (popupGroup == null)
            {
                popupGroup = new SpriteList();
            }
            popupGroup.AddSprite("kittybox/kittybox_levelup_window", 0, 0);
            // The level-up effect sprite is added only when the level changed, so lup_main stays
            // null or keeps an earlier sprite otherwise.
            if (old_status.lvinfo.levelNum != new_status.lvinfo.levelNum)
            {
                lup_main = popupGroup.AddSprite("kittybox/effect_level_up", 0, 0).Move(0f, -115f).SetScale(0.4f);
                Anime.Add(lup_main, new Engine.Anime.AnimeEffect[] {
                    new Engine.Anime.無限(new Engine.Anime.AnimeEffect[] { new Engine.Anime.Delay(800000, 3600000f) })
                });
            }
            popupGroup.Add(GameState.CreateItemSprite(mix_kitty.characterId, mix_kitty.characterPartsId).Move(0f, -130f)).SetName("kitty");
            popupGroup.Add(GameState.CreateItemSprite(mix_kitty.characterId, mix_kitty.characterPartsId).Move(0f, -130f)).SetName("kitty2");
            popupGroup.AddText(MasterDataCache.FindCharacter(mix_kitty.characterId).name, 0, 0).Move(0f, -60f);
            gauge = GaugeBar.Create("kittybox/mypage_expgauge_bg", "kittybox/mypage_expgauge_frame", "kittybox/mypage_expgauge_gauge");
            gauge.SetGauge(old_exp_ / new_status.lvinfo.experience);
            popupGroup.Add(gauge).SetPosition(0f, -40f);
            lv_up = 0;
            lv_timer = 0;
            hp_up = 0;
            popupGroup.AddFontText("grennum18", old_status.lvinfo.levelNum, 0, 0).SetOrigin(Sprite.Anchor.MiddleRight).Move(-5f, -10f);
            popupGroup.AddFontText("pinknum18", old_status.HitPoints, 0, 0).SetOrigin(Sprite.Anchor.MiddleRight).Move(-5f, 22f);
            popupGroup.AddFontText("skynum18", old_status.attack, 0, 0).SetOrigin(Sprite.Anchor.MiddleRight).Move(-5f, 54f);
            popupGroup.AddFontText("orannum18", old_status.magic, 0, 0).SetOrigin(Sprite.Anchor.MiddleRight).Move(-5f, 86f);
            popupGroup.AddFontText("grennum18", new_status.lvinfo.levelNum, 0, 0).SetOrigin(Sprite.Anchor.MiddleRight).Move(125f, -10f).SetName("new_lv");
            popupGroup.AddFontText("pinknum18", new_status.HitPoints, 0, 0).SetOrigin(Sprite.Anchor.MiddleRight).Move(125f, 22f).SetName("new_hp");
            popupGroup.AddFontText("skynum18", new_status.attack, 0, 0).SetOrigin(Sprite.Anchor.MiddleRight).Move(125f, 54f).SetName("new_at");
            popupGroup.AddFontText("orannum18", new_status.magic, 0, 0).SetOrigin(Sprite.Anchor.MiddleRight).Move(125f, 86f).SetName("new_mc");
            level_gauge_CL = popupGroup.AddSprite("common/button_close", 0, 0).Move(0f, 130f);
            popup_down = false;
            for (int i = 0; i < lvupstr.Length; i++)
            {
                lv_spd[i] = 0f;
                lv_y[i] = 0f;
                lvup[i] = false;
            }
            if (new_status.lvinfo.maxLevelFlag == 1)
            {
                setSlots[4].lvmax = true;
            }
        }

        /// <summary>
        /// Recomputes mix_enable and bt_decide: mixing is allowed when a material slot and the base
        /// slot hold entries, the user's gameMoney covers ResultMoney and the base is not max
        /// level. Otherwise the button stays dark grey. The first time it is allowed Tutorial.Run
        /// is called; during the tutorial the button flashes instead of turning white and the
        /// list's tutorial finger stops.
        /// </summary>
        void StatusUpdate()
        {
            mix_enable = false;
            bt_decide.SetColor(Color.DarkGray).SetButton(true);
            if (IsPartyClear() && IsBoxClear())
            {
                MenuWindow_Kitty.HideTutorialArrow();
                if (GameState.user.user.gameMoney >= ResultMoney() && !setSlots[4].lvmax)
                {
                    mix_enable = true;
                    if (displayed_levelup == false)
                    {
                        Tutorial.Run();
                        displayed_levelup = true;
                    }
                    if (Tutorial.CanRunTutorial())
                    {
                        Anime.Add(bt_decide, new Engine.Anime.AnimeEffect[] {
                            new Engine.Anime.無限(new Engine.Anime.AnimeEffect[] {
                                new Engine.Anime.ColorFlash(15, Color.White),
                                new Engine.Anime.ColorFlash(15, Color.Black)
                            })
                        });
                        kits.StopTutorialFinger();
                        return;
                    }
                    bt_decide.SetColor(Color.White).SetButton(true);
                }
            }
        }

        /// <summary>
        /// True when slot 4, the base, holds an entry (number &gt;= 0).
        /// </summary>
        bool IsBoxClear()
        {
            bool ret = false;
            ret = setSlots[4].number >= 0;
            return ret;
        }

        /// <summary>
        /// True when at least one material slot 0–3 holds an entry (number &gt;= 0).
        /// </summary>
        bool IsPartyClear()
        {
            bool ret = false;
            for (int i = 0; i < 4; i++)
            {
                if (setSlots[i].number >= 0)
                {
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Sprites are drawn inside the batch scope with the popup over them; the movie is drawn
        /// after the scope and advanced by xfl_speed frames per Draw call.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
            {
                SpriteGroup.Draw(Manager.SpriteBatch);
                if (popupGroup != null)
                {
                    popupGroup.Draw(Manager.SpriteBatch);
                }
            }
            if (xfl != null)
            {
                xfl.Draw(Manager.SpriteBatch, xfl_movie, 0, 0, false);
                xfl.AdvanceFrame(xfl_speed);
            }
        }

        /// <summary>
        /// Returns [index, source]. When bsw is given its five slots are tested first (source 0,
        /// index 0–4); then the w_ × h_ sprites of the current list page (source 1, index offset by
        /// the page). Example with 4 × 2 on page 2, sprite 3 hit: 3 + 8 × 2 = 19. A miss gives [-1,
        /// -1].
        /// </summary>
        public static int[] HitTestSlots(TouchPoint tl, int w_, int h_, KittyBoxScreen bl, PartySelectScreen bsw)
        {
            int[] result = new int[] { -1, -1 };
            if (bsw != null)
            {
                for (int i = 0; i < 5; i++)
                {
                    if (bsw.SlotSprites[i][0] != null && bsw.SlotSprites[i][0].Hit(tl, true))
                    {
                        result[0] = i;
                        result[1] = 0;
                        return result;
                    }
                }
            }
            for (int i = 0; i < w_ * h_; i++)
            {
                if (i < bl.KittySprites.Length && bl.KittySprites[i][0] != null && bl.KittySprites[i][0].Hit(tl, true))
                {
                    result[0] = i + w_ * h_ * bl.currentPage;
                    result[1] = 1;
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the request from the base's user character id, each material character's id, and
        /// each material item of category 10, 8 or 11 by user item id; items of other categories
        /// are left out. A LoadingScreen runs the SynthesisTask, and Update calls MixRun once it
        /// succeeds.
        /// </summary>
        void SynthesisRun()
        {
            Net.User.UserCharacterResponseDto netdata = GameState.FindCharacterByDbId(setSlots[4].global_id);
            List<SynthesisResultCharacterRequestDto> characters = new List<SynthesisResultCharacterRequestDto>();
            for (int i = 0; i < 4; i++)
            {
                if (setSlots[i].panel == PanelKind.Kitty)
                {
                    Net.User.UserCharacterResponseDto material = GameState.FindCharacterByDbId(setSlots[i].global_id);
                    SynthesisResultCharacterRequestDto request = new SynthesisResultCharacterRequestDto();
                    request.userCharacterId = material.id;
                    characters.Add(request);
                }
            }
            List<SynthesisResultItemRequestDto> items = new List<SynthesisResultItemRequestDto>();
            for (int i = 0; i < 4; i++)
            {
                if (setSlots[i].panel == PanelKind.Item)
                {
                    if (MasterDataCache.Item(setSlots[i].id).itemCategoryId == 10 || MasterDataCache.Item(setSlots[i].id).itemCategoryId == 8 || MasterDataCache.Item(setSlots[i].id).itemCategoryId == 11)
                    {
                        SynthesisResultItemRequestDto request = new SynthesisResultItemRequestDto();
                        request.userItemId = setSlots[i].global_id;
                        items.Add(request);
                    }
                }
            }
            connect_api = new SynthesisTask(netdata.id, items, characters);
            connect = new LoadingScreen(connect_api, null, true);
            Manager.AddScreen(connect);
        }

        /// <summary>
        /// Applies the server result. It first saves the base's record, status and experience for
        /// the result animation, then writes the returned character, experience, level, parts id
        /// and ids into the record FindCharacterByDbId returned, and builds the movie. Only valid
        /// after connect_api has a result.
        /// </summary>
        void MixRun()
        {
            Net.User.UserCharacterResponseDto netdata = GameState.FindCharacterByDbId(setSlots[4].global_id);
            MasterCharacterResponseDto mcrdto = MasterDataCache.FindCharacter(netdata.characterId);
            GameState.CharacterStatus mio = GameState.GetCharacterStatusByGid(netdata.id);

            mix_kitty = netdata;
            old_status = mio;
            old_exp_ = mix_kitty.characterLevelExperience;

            netdata.characterId = connect_api.GetResult().characterId;
            netdata.characterLevelExperience = connect_api.GetResult().characterLevelExperience;
            netdata.characterLevelNum = connect_api.GetResult().characterLevelNum;
            netdata.characterPartsId = connect_api.GetResult().characterPartsId;
            netdata.id = connect_api.GetResult().userCharacterId;
            netdata.userItemId = connect_api.GetResult().userItemId;

            // Each category-10 material item whose id is greater than the current characterPartsId
            // gives that id to the parts id; since later slots compare against the updated value,
            // the highest such id wins.
            for (int i = 0; i < 4; i++)
            {
                if (setSlots[i].panel == PanelKind.Item && MasterDataCache.Item(setSlots[i].id).itemCategoryId == 10 &&
                    netdata.characterPartsId < setSlots[i].id)
                {
                    netdata.characterPartsId = setSlots[i].id;
                    GameState.RemoveItemByUserItemId(setSlots[i].id);
                }
            }
            // The new status is read after the record update, so old_status and new_status differ
            // by exactly the server's result.
            var mio2 = GameState.FindCharacterStatusByGid(netdata.id);
            new_status = mio2;
            kits.touchActive = false;
            mode = MODE.MIX;

            // Texture slots: 0–2 the base, three per material slot at 3 + i × 3 (3, 6, 9, 12), 15
            // the result text for resultStatus 1–3 (other values set nothing), 16 the base's new
            // parts item, and 17–20 each material character's parts item.
            xfl = new FlashMovie("powerup");
            xfl_movie = xfl_DORO;
            xfl.SetTexture(0, ScrewSprite.GetImageName(mcrdto.id));
            xfl.SetTexture(1, "anywhay/blankpanel");
            xfl.SetTexture(2, "anywhay/blankpanel");

            for (int i = 0; i < 4; i++)
            {
                int keyframe = 3 + i * 3;
                if (setSlots[i].panel == PanelKind.Kitty)
                {
                    Net.User.UserCharacterResponseDto nkm = GameState.FindCharacterByDbId(setSlots[i].global_id);
                    MasterCharacterResponseDto nmkm = MasterDataCache.FindCharacter(nkm.characterId);
                    xfl.SetTexture(keyframe, ScrewSprite.GetImageName(nmkm.id));
                    xfl.SetTexture(keyframe + 1, "anywhay/blankpanel");
                    xfl.SetTexture(keyframe + 2, "anywhay/blankpanel");
                }
                else if (setSlots[i].panel == PanelKind.Item)
                {
                    xfl.SetTextureFromSheet(keyframe, "item/item", MasterDataCache.Item(setSlots[i].id).imageName);
                    xfl.SetTexture(keyframe + 1, "anywhay/blankpanel");
                    xfl.SetTexture(keyframe + 2, "anywhay/blankpanel");
                }
                else
                {
                    xfl.SetTexture(keyframe, "blank");
                    xfl.SetTexture(keyframe + 1, "blank");
                    xfl.SetTexture(keyframe + 2, "blank");
                }
            }

            switch (connect_api.GetResult().resultStatus)
            {
                case 1:
                    xfl.SetTexture(15, "gasya/powerup_text1");
                    break;
                case 2:
                    xfl.SetTexture(15, "gasya/powerup_text2");
                    break;
                case 3:
                    xfl.SetTexture(15, "gasya/powerup_text3");
                    break;
            }

            xfl.SetTextureFromSheet(16, "item/item", MasterDataCache.Item(netdata.characterPartsId).imageName);
            for (int i = 0; i < 4; i++)
            {
                if (setSlots[i].panel == PanelKind.Kitty)
                {
                    Net.User.UserCharacterResponseDto nkm = GameState.FindCharacterByDbId(setSlots[i].global_id);
                    xfl.SetTextureFromSheet(17 + i, "item/item", MasterDataCache.Item(nkm.characterPartsId).imageName);
                }
                else
                {
                    xfl.SetTexture(17 + i, "blank");
                }
            }

            // Hides the screens under the movie, removes the materials from GameState through
            // ClearMaterials, and saves the cache.
            kits.IsVisibleBelow = false;
            MenuWindow_Kitty.IsVisibleBelow = false;
            FooterScreen.GetInstance().IsVisibleBelow = false;
            bt_decide.visible = false;
            ClearMaterials();

            if (Tutorial.CanRunTutorial())
            {
                Anime.Clear();
            }
            SaveCache.Save();
        }

        // 元の交換元パネルを空にする
        void ClearMaterials()
        {
            for (int i = 0; i < 4; i++)
            {
                if (setSlots[i].panel == PanelKind.Kitty)
                {
                    GameState.RemoveCharacterByDbId(setSlots[i].global_id);
                    setSlots[i].panel = PanelKind.None;
                    setSlots[i].number = PANEL_TYPE_EMPTY;
                    MenuWindow_Kitty.BuildSlotsWithChoices(setSlots, 5, MenuWindow_Kitty.OriginX, MenuWindow_Kitty.OriginY, i, -99);
                }
                if (setSlots[i].panel == PanelKind.Item)
                {
                    GameState.RemoveItemByUserItemId(setSlots[i].global_id);
                    setSlots[i].panel = PanelKind.None;
                    setSlots[i].number = PANEL_TYPE_EMPTY;
                    MenuWindow_Kitty.BuildSlotsWithChoices(setSlots, 5, MenuWindow_Kitty.OriginX, MenuWindow_Kitty.OriginY, i, -99);
                }
            }
        }

        /// <summary>
        /// Cost = base master synthesisGameMoney × its level correction × number of materials, plus
        /// 50 × correction when there is at least one material, rounded half up. Example: money
        /// 100, correction 1.2, three materials gives 100 × 1.2 × 3 + 60 = 420. Returns 0 with no
        /// base in slot 4 or with no materials.
        /// </summary>
        int ResultMoney()
        {
            if (setSlots[4].panel != PanelKind.Kitty)
            {
                return 0;
            }
            int material_count = 0;
            int base_money = MasterDataCache.FindCharacter(setSlots[4].id).synthesisGameMoney;
            float correction = GameState.GetCharacterStatusByGid(setSlots[4].global_id).lvinfo.synthesisGameMoneyCorrection;
            for (int i = 0; i < setSlots.Length - 1; i++)
            {
                if (setSlots[i].panel == PanelKind.Kitty)
                {
                    material_count++;
                }
                if (setSlots[i].panel == PanelKind.Item)
                {
                    material_count++;
                }
            }
            int has_material = 1;
            if (material_count == 0)
            {
                has_material = 0;
            }
            float fixed_money = GameState.GetCharacterStatusByGid(setSlots[4].global_id).lvinfo.synthesisGameMoneyCorrection * 50f;
            return (int)(base_money * correction * material_count + fixed_money * has_material + 0.5);
        }

        // 究極進化可能なレアリティか確認
        int RareKittyNum()
        {
            int total = 0;
            for (int i = 0; i < (setSlots.Length - 1); i++)
            {
                Net.User.UserCharacterResponseDto netdata = GameState.FindCharacterByDbId(setSlots[i].global_id);
                if (netdata != null)
                {
                    MasterCharacterResponseDto mcrdto = MasterDataCache.FindCharacter(netdata.characterId);
                    if (mcrdto.rarityId >= 3)
                    {
                        total++;
                    }
                }
            }
            return total;
        }

        /// <summary>
        /// Shows a text-provider message in a MessageScreen, hiding the back button and locking the
        /// list; callers set WARN mode so Touch handles its buttons and undoes both.
        /// </summary>
        MessageScreen msgbox(string msg_lbl, PopupDialog.DialogType msg_style = PopupDialog.DialogType.OK)
        {
            MessageScreen dialog = null;
            FooterScreen.GetInstance().SetBackButtonVisible(false);
            kits.touchLocked = true;
            dialog = new MessageScreen(GameState.TextProvider.GetText(msg_lbl, new object[0]), msg_style, "common/popupwindow_02");
            Manager.AddScreen(dialog);
            return dialog;
        }

        /// <summary>
        /// Clears the tutorial scene before the base class unloads content.
        /// </summary>
        public override void UnloadContent()
        {
            Tutorial.ClearScene();
            base.UnloadContent();
        }
    }
}
