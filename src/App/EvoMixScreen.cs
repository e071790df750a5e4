/*
 * Runs the evolve-mix screen as a small state machine over baseKitty, group and the four need and
 * choice lists. Each handled tap changes those lists through SelectBase or AddMaterial. ShowChoice
 * then rebuilds both slot arrays with FillSlots, rebuilds the set panel, reopens the box and
 * recomputes whether the decide button shows. The decide button sends CreateRequest's request
 * under a LoadingScreen that Update polls. On success ApplyResult edits the local character and
 * item lists, a dialog names the evolved character, and closing the dialog replaces this screen
 * with a fresh one built from the updated state.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using Engine;
using Net.Character;
using Net.Master;
using Net.User;

using MenuState = App.KittyBoxMenuScreen.MenuState;
using PanelKind = App.PossessionScreen.PanelKind;
using SlotInfo = App.KittyBoxMenuScreen.SlotInfo;
using UserCharacterResponseDto = Net.User.UserCharacterResponseDto;

namespace App
{
    /// <summary>
    /// 進化合成。ボックスから進化させるキティを選ぶと、進化グループ(GetCharacterEvolveGroupList)が
    /// 求める素材キティ(GetCharacterEvolveList)をボックスから選び、素材アイテム(GetEvolveItemByIndex)は
    /// 持ち物から付き、そろえば EvolutionRequest を送る。スロットは KittyMixScreen と同じ
    /// (4 番がベース、0-3 番が素材)。
    /// </summary>
    class EvoMixScreen : TouchScreen
    {
        /// <summary>
        /// Index of the base panel in setSlots. Panels 0 to 3 show the chosen material kitties and
        /// then the matched items, so FillSlots never shows more than four materials in total.
        /// </summary>
        const int BaseSlot = 4;

        KittyBoxScreen kits;
        PartySelectScreen MenuWindow_Kitty;
        Sprite bt_decide;
        MessageScreen msg_dialog;
        LoadingScreen connect;
        EvolutionRequest connect_api;
        /// <summary>
        /// Rewritten by OpenBox each time before a new KittyBoxScreen is given it.
        /// </summary>
        MenuState my_kitty;

        /// <summary>
        /// Five set panels shared with MenuWindow_Kitty; FillSlots rewrites the elements in place
        /// and never replaces the array.
        /// </summary>
        public readonly SlotInfo[] setSlots = new SlotInfo[5];
        /// <summary>
        /// Box panels, refilled by FillSlots from GameState.Kitty(i) in box order.
        /// </summary>
        public readonly SlotInfo[] boxSlots;

        UserCharacterResponseDto baseKitty;
        MasterCharacterEvolveGroupResponseDto group;
        // 素材に要るキャラクターID / アイテム
        readonly List<int> needKitties = new List<int>();
        /// <summary>
        /// One master item per evolve-item row of the group. materialItems below gets at most one
        /// owned item for each, so it stays shorter when the player lacks one.
        /// </summary>
        readonly List<MasterItemResponseDto> needItems = new List<MasterItemResponseDto>();
        /// <summary>
        /// Chosen material kitties. AddMaterial keeps the count for each character at or below how
        /// often that character appears in needKitties, where one character may appear several
        /// times.
        /// </summary>
        readonly List<UserCharacterResponseDto> materials = new List<UserCharacterResponseDto>();
        readonly List<UserItemResponseDto> materialItems = new List<UserItemResponseDto>();

        public EvoMixScreen()
        {
            // Takes the larger of box capacity and owned count, so every owned kitty gets a panel
            // even over capacity. With a box of 50 and 53 kitties there are 53 panels; with 40
            // kitties there are 50, the last 10 empty.
            boxSlots = new SlotInfo[Math.Max(GameState.user.user.characterBox, GameState.GetCharacterCount())];
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Manager.AddScreen(FooterScreen.CreateInstance(this));
            FooterScreen.GetInstance().SetFooterVisible(false);
            FooterScreen.GetInstance().SetHintPosition(true);
            FooterScreen.GetInstance().SetTitleSprite("header/header_title_evomix");
            FooterScreen.GetInstance().SetBackButtonVisible(true);

            // Statuses are cached before FillSlots reads the kitties. FillSlots must fill setSlots
            // before the PartySelectScreen is built over them.
            GameState.CacheAllCharacterStatuses();
            FillSlots();
            MenuWindow_Kitty = new PartySelectScreen(setSlots, 60, -135, setSlots.Length, 4);
            Manager.AddScreen(MenuWindow_Kitty);
            MenuWindow_Kitty.IsVisibleBelow = false;
            // Mode 7 is the box used while no base is chosen; ShowChoice switches to mode 1 once
            // one is.
            OpenBox(7);

            // 進化を実行するボタン
            bt_decide = SpriteGroup.AddSprite("kittybox/button_evomix", 196, 108)
                .SetPosition(215f, 180f)
                .SetButton(true);
            // Stays hidden until ShowChoice finds IsReady true.
            bt_decide.visible = false;
        }

        public override void OnFirstFrame()
        {
            base.OnFirstFrame();
            // Raises the footer back above the set panel and box added in LoadContent.
            Manager.BringToFront(FooterScreen.CreateInstance(this));
        }

        public override void UnloadContent()
        {
            // The box and the set panel are separate screens, so they are closed here with this
            // one.
            if (kits != null) kits.ExitScreen();
            if (MenuWindow_Kitty != null) MenuWindow_Kitty.ExitScreen();
            base.UnloadContent();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Passes false for coveredByOtherScreen, so the base update treats this screen as
            // uncovered even while the loading screen or the dialog sits above it.
            base.Update(gameTime, otherScreenHasFocus, false);

            // 失敗は LoadingScreen が自分で扱う
            if (connect != null && connect.IsLoadSucceeded())
            {
                // Runs once, because connect is cleared here. ApplyResult and the dialog text both
                // read the result kept in connect_api.
                connect.ExitScreen();
                connect = null;
                ApplyResult(connect_api);
                // 進化後のキティの名前を出す
                msg_dialog = new MessageScreen(MasterDataCache.FindCharacter(connect_api.GetKitty().characterId).name, PopupDialog.DialogType.OK, "common/popupwindow_02");
                Manager.AddScreen(msg_dialog);
            }
            // 結果を閉じたら作り直す
            if (msg_dialog != null && msg_dialog.IsExiting)
            {
                // Cleared first so the replacement is added only once. The new screen rebuilds
                // slots and box from the lists ApplyResult edited.
                msg_dialog = null;
                Manager.AddScreen(new EvoMixScreen());
                ExitScreen();
            }
        }

        public override void Touch(TouchPoint tl, int Count)
        {
            // Taps are ignored while a request runs, while the result dialog is up, and before
            // OpenBox has made the box.
            if (connect != null || msg_dialog != null || kits == null)
            {
                return;
            }
            if (FooterScreen.GetInstance().IsTouchBlocked(tl))
            {
                // The footer's back area returns to KittyBoxMenuScreen and undoes the footer
                // settings LoadContent made.
                Sound.QueueSe(2);
                Manager.AddScreen(new KittyBoxMenuScreen());
                FooterScreen.GetInstance().SetFooterVisible(true);
                FooterScreen.GetInstance().SetBackButtonVisible(false);
                ExitScreen();
                return;
            }
            if (!tl.IsQuickTap(36))
            {
                return;
            }
            if (bt_decide.visible && bt_decide.Hit(tl, true))
            {
                Sound.QueueSe(1);
                // Box touches are locked, and Touch also returns early while connect is set, so
                // the selection cannot change during the request.
                kits.touchLocked = true;
                connect_api = CreateRequest();
                connect = new LoadingScreen(connect_api, null, true);
                Manager.AddScreen(connect);
                return;
            }

            // The result is read as the panel index in hit[0] and, in hit[1], 0 for a set panel
            // and 1 for a box panel.
            int[] hit = KittyMixScreen.HitTestSlots(tl, 4, 2, kits, MenuWindow_Kitty);
            if (hit[1] == 0)
            {
                // ベースを外すと全部やり直し、素材を外すとその一つ
                if (hit[0] == BaseSlot)
                {
                    SelectBase(null);
                }
                else if (setSlots[hit[0]].panel == PanelKind.Kitty)
                {
                    // Item panels and empty panels are not removed, but the tap still plays the
                    // sound and redraws.
                    materials.Remove(GameState.FindCharacterByDbId(setSlots[hit[0]].global_id));
                }
                Sound.QueueSe(2);
            }
            else if (hit[1] == 1 && hit[0] < boxSlots.Length && boxSlots[hit[0]].panel == PanelKind.Kitty)
            {
                // hit[0] is checked against boxSlots.Length before indexing. Darkened kitties also
                // reach this point, and SelectBase then refuses them.
                UserCharacterResponseDto kitty = GameState.FindCharacterByDbId(boxSlots[hit[0]].global_id);
                // With no base the tap picks one; otherwise it offers a material. A refusal plays
                // sound 2 instead of 1.
                bool ok = (baseKitty == null) ? SelectBase(kitty) : AddMaterial(kitty);
                Sound.QueueSe(ok ? 1 : 2);
            }
            else
            {
                // Hits anywhere else return without redrawing.
                return;
            }
            // Redraws after every handled tap, whether it was accepted or refused.
            ShowChoice();
        }

        public override void Draw(GameTime gameTime)
        {
            using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
            {
                SpriteGroup.Draw(Manager.SpriteBatch);
            }
        }

        /// <summary>
        /// Makes kitty the one to evolve (null clears the choice). Its evolution group sets the
        /// material kitties to choose; the material items are taken from the player's items. False
        /// for a kitty that cannot evolve or lacks the level.
        /// </summary>
        public bool SelectBase(UserCharacterResponseDto kitty)
        {
            // Everything is cleared before the checks, so a refused kitty leaves no base and no
            // materials at all.
            baseKitty = null;
            group = null;
            needKitties.Clear();
            needItems.Clear();
            materials.Clear();
            materialItems.Clear();
            if (kitty == null)
            {
                return true;
            }
            MasterCharacterEvolveGroupResponseDto g = FindGroup(kitty.characterId);
            // For a group needing level 30, a kitty at level 29 is refused and one at level 30 is
            // accepted.
            if (g == null || kitty.characterLevelNum < g.characterLevelNum)
            {
                return false;
            }
            baseKitty = kitty;
            group = g;
            // Each evolve row of this group and its material group adds one character id. Two rows
            // with the same character therefore ask for two kitties of it.
            foreach (MasterCharacterEvolveResponseDto e in MasterDataCache.GetCharacterEvolveList())
            {
                if (e.characterEvolveGroupId == g.id && e.evolveMaterialGroupId == g.evolveMaterialGroupId)
                {
                    needKitties.Add(e.characterId);
                }
            }
            List<MasterCharacterEvolveItemResponseDto> items = MasterDataCache.GetCharacterEvolveItemList();
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].characterEvolveItemGroupId != g.characterEvolveItemGroupId)
                {
                    continue;
                }
                // The item is fetched by the row's position i in the evolve-item list, not by an
                // id read from the row.
                MasterItemResponseDto need = MasterDataCache.GetEvolveItemByIndex(i);
                needItems.Add(need);
                // Takes the first owned entry with a matching itemId that is not already used, so
                // needing the same item twice takes two different entries. A need with no match
                // stays unmatched, and IsReady stays false.
                foreach (UserItemResponseDto own in GameState.user.userItemList)
                {
                    if (own.itemId == need.id && !materialItems.Contains(own))
                    {
                        materialItems.Add(own);
                        break;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Adds kitty as a material if the evolution still needs its character; a kitty in the deck
        /// or the base itself is refused.
        /// </summary>
        public bool AddMaterial(UserCharacterResponseDto kitty)
        {
            if (baseKitty == null || kitty == null || kitty == baseKitty || materials.Contains(kitty) || GameState.IsCharacterInDeck(kitty.id))
            {
                return false;
            }
            // Counts how many of this character are needed and how many are already chosen. With
            // needKitties [12, 12, 30] and one kitty of 12 chosen, a second 12 is accepted (1 < 2)
            // and a third is refused. A character not in the list has need 0 and is always
            // refused.
            int need = 0;
            int have = 0;
            foreach (int id in needKitties)
            {
                if (id == kitty.characterId) need++;
            }
            foreach (UserCharacterResponseDto m in materials)
            {
                if (m.characterId == kitty.characterId) have++;
            }
            if (have >= need)
            {
                return false;
            }
            materials.Add(kitty);
            return true;
        }

        /// <summary>
        /// Every material is there and the apples cover the cost.
        /// </summary>
        public bool IsReady()
        {
            // Equal counts mean every need is met, because AddMaterial never exceeds a
            // per-character need and each item need gets at most one owned item. group is set
            // together with baseKitty, and && stops before group.gameMoney when there is no base.
            return baseKitty != null && materials.Count == needKitties.Count && materialItems.Count == needItems.Count
                && GameState.user.user.gameMoney >= group.gameMoney;
        }

        /// <summary>
        /// The request: the base and the material kitties are used up, with the items, for a kitty
        /// of the group's next character.
        /// </summary>
        public EvolutionRequest CreateRequest()
        {
            // Called only from the decide button, which shows only while IsReady holds, so
            // baseKitty and group are set here.
            List<EvolutionResultCharacterRequestDto> characters = new List<EvolutionResultCharacterRequestDto>();
            // The base goes first in the character list, followed by the materials in the order
            // they were chosen.
            EvolutionResultCharacterRequestDto b = new EvolutionResultCharacterRequestDto();
            b.userCharacterId = baseKitty.id;
            characters.Add(b);
            foreach (UserCharacterResponseDto m in materials)
            {
                EvolutionResultCharacterRequestDto c = new EvolutionResultCharacterRequestDto();
                c.userCharacterId = m.id;
                characters.Add(c);
            }
            List<EvolutionResultItemRequestDto> items = new List<EvolutionResultItemRequestDto>();
            foreach (UserItemResponseDto own in materialItems)
            {
                EvolutionResultItemRequestDto i = new EvolutionResultItemRequestDto();
                i.userItemId = own.id;
                items.Add(i);
            }
            return new EvolutionRequest(group.nextCharacterId, characters, items);
        }

        /// <summary>
        /// After the request done has added the evolved kitty: the base (by reference, the new kitty
        /// may keep its id), the material kitties and the items leave the local lists; the new kitty
        /// takes the base's place in the deck.
        /// </summary>
        public void ApplyResult(EvolutionRequest done)
        {
            // The evolved kitty takes the base's orderNum before the base is removed.
            done.GetKitty().orderNum = baseKitty.orderNum;
            // The base is removed by reference; the materials and items are removed by id through
            // GameState.
            GameState.user.userCharacterList.Remove(baseKitty);
            foreach (UserCharacterResponseDto m in materials)
            {
                GameState.RemoveCharacterByDbId(m.id);
            }
            foreach (UserItemResponseDto own in materialItems)
            {
                GameState.RemoveItemByUserItemId(own.id);
            }
            // Clearing comes last, because the loops above read materials and materialItems.
            SelectBase(null);
        }

        private static MasterCharacterEvolveGroupResponseDto FindGroup(int characterId)
        {
            MasterCharacterResponseDto master = MasterDataCache.FindCharacter(characterId);
            // Returns null for an unknown character or one whose maxEvolveFlag is 1. Otherwise it
            // returns the group whose id equals the character's characterEvolveGroupId, or null if
            // no group has that id.
            if (master == null || master.maxEvolveFlag == 1)
            {
                return null;
            }
            foreach (MasterCharacterEvolveGroupResponseDto g in MasterDataCache.GetCharacterEvolveGroupList())
            {
                if (g.id == master.characterEvolveGroupId)
                {
                    return g;
                }
            }
            return null;
        }

        /// <summary>
        /// Box panels: kitties that cannot evolve or lack the level are marked; the chosen ones are
        /// left out.
        /// </summary>
        private void FillSlots()
        {
            for (int i = 0; i < boxSlots.Length; i++)
            {
                boxSlots[i].ResetFully();
                boxSlots[i].indexInPanel = i;
                boxSlots[i].list = KittyBoxMenuScreen.ListKind.BOX;
                // Panels past the owned count, the base and chosen materials become empty. A
                // chosen kitty therefore disappears from the box until it is taken out of the set
                // panels.
                UserCharacterResponseDto kitty = (i < GameState.GetCharacterCount()) ? GameState.Kitty(i) : null;
                if (kitty == null || kitty == baseKitty || materials.Contains(kitty))
                {
                    boxSlots[i].panel = PanelKind.None;
                    continue;
                }
                SetKitty(ref boxSlots[i], kitty);
                boxSlots[i].number = i;
                // Deck kitties are only marked here. AddMaterial refuses them as materials, while
                // SelectBase does not check the deck.
                boxSlots[i].useparty = GameState.IsCharacterInDeck(kitty.id);
                MasterCharacterEvolveGroupResponseDto g = FindGroup(kitty.characterId);
                // These are the same two tests SelectBase applies, so a darkened kitty is exactly
                // one SelectBase will refuse.
                boxSlots[i].cantevo = (g == null);
                boxSlots[i].lvlack = (g != null && kitty.characterLevelNum < g.characterLevelNum);
                boxSlots[i].dark = boxSlots[i].cantevo || boxSlots[i].lvlack;
            }
            for (int i = 0; i < setSlots.Length; i++)
            {
                // Set panels are emptied every time and then filled from baseKitty, materials and
                // materialItems.
                setSlots[i].ResetFully();
                setSlots[i].panel = PanelKind.None;
                setSlots[i].indexInPanel = i;
                setSlots[i].list = KittyBoxMenuScreen.ListKind.SET;
            }
            if (baseKitty != null)
            {
                SetKitty(ref setSlots[BaseSlot], baseKitty);
            }
            // Material kitties fill from panel 0 and matched items follow, all stopping at
            // BaseSlot. With three kitties and two items, panels 0-2 hold kitties, panel 3 holds
            // the first item, and the second item is not shown.
            int n = 0;
            foreach (UserCharacterResponseDto m in materials)
            {
                if (n < BaseSlot) SetKitty(ref setSlots[n++], m);
            }
            foreach (UserItemResponseDto own in materialItems)
            {
                if (n >= BaseSlot) break;
                // An item panel keeps the master item id in id and the owned entry's id in
                // global_id.
                setSlots[n].id = own.itemId;
                setSlots[n].global_id = own.id;
                setSlots[n].panel = PanelKind.Item;
                setSlots[n].attribute = 6;
                n++;
            }
        }

        private static void SetKitty(ref SlotInfo slot, UserCharacterResponseDto kitty)
        {
            slot.id = kitty.characterId;
            slot.panel = PanelKind.Kitty;
            // The attribute comes from the master character, looked up again for each kitty.
            slot.attribute = MasterDataCache.FindCharacter(kitty.characterId).attributeId;
            slot.global_id = kitty.id;
            slot.screw = kitty.characterPartsId;
        }

        /// <summary>
        /// Redraws the slots and the box after a change: with a base chosen the box shows the cost,
        /// the apples and the name of the evolved kitty.
        /// </summary>
        private void ShowChoice()
        {
            // FillSlots must run first, because the set panel is rebuilt from setSlots and the box
            // from boxSlots.
            FillSlots();
            MenuWindow_Kitty.BuildSlotsWithChoices(setSlots, 5, MenuWindow_Kitty.OriginX, MenuWindow_Kitty.OriginY, -99, -99);
            // Uses mode 1 once a base is chosen and 7 without one.
            OpenBox((baseKitty != null) ? 1 : 7);
            bt_decide.visible = IsReady();
        }

        private void OpenBox(int mode)
        {
            // Every call replaces the KittyBoxScreen with a new one. With mode 1 it sits at (-100,
            // 0); otherwise it sits at (3, -90).
            if (kits != null)
            {
                kits.ExitScreen();
            }
            my_kitty.tab = 1;
            my_kitty.kty = GameState.GetCharacterCount();
            my_kitty.ktyMax = GameState.user.user.characterBox;
            kits = new KittyBoxScreen(boxSlots, (mode == 1) ? -100 : 3, (mode == 1) ? 0 : -90, 4, 2, boxSlots.Length, my_kitty, mode, 0, 0, true);
            // The evolved character's name and the group's gameMoney cost are given to the box
            // only while a group is chosen.
            if (group != null)
            {
                kits.evoName = MasterDataCache.FindCharacter(group.nextCharacterId).name;
                kits.sellTotal = group.gameMoney;
            }
            Manager.AddScreen(kits);
        }
    }
}
