/*
 * Shows the player's possessions in a paged 4 by 2 grid with three tabs: characters, category 8 or
 * 10 items, and category 11 seals. Each tab is backed by its own SlotInfo array, sized in the
 * constructor and filled in LoadContent, which also adds the footer and a KittyBoxScreen that
 * holds the grid sprites. From then on Touch drives everything: it swaps currentData on tab taps
 * and tracks a press through DragState. On release it opens a character or item detail screen and
 * switches mode, so later frames only wait for that screen to close. Leaving through the footer
 * hands control to KittyBoxMenuScreen and exits both this screen and the grid.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Engine;
namespace App {
    class PossessionScreen : Engine.TouchScreen {
        private const int SlotCount = 5;
        private const int GridWidth = 4;
        private const int GridHeight = 2;
        private KittyDetailScreen kittyDetail;
        private ItemDetailScreen itemDetail;
        /// <summary>
        /// Number of owned characters beyond characterBox, or zero when they fit; extraItemSlots
        /// and extraSalSlots hold the same overflow for items and seals.
        /// </summary>
        public int extraKittySlots;
        public int extraItemSlots;
        public int extraSalSlots;
        private PopupDialog[] dialogs = new PopupDialog[2];
        private KittyBoxScreen boxScreen;
        public readonly KittyBoxMenuScreen.SlotInfo[] reserveData = new KittyBoxMenuScreen.SlotInfo[5];
        /// <summary>
        /// Points at whichever of kittyData, itemData or panel_box_data_sal the active tab shows;
        /// tab taps rebind it and touched slots are looked up in it.
        /// </summary>
        public KittyBoxMenuScreen.SlotInfo[] currentData = new KittyBoxMenuScreen.SlotInfo[2];
        /// <summary>
        /// The kitty and seal arrays get characterBox plus the matching extra count. With
        /// characterBox 50 and 53 characters the kitty array has 53 slots; with 40 characters it
        /// has 50 and the last 10 stay default.
        /// </summary>
        public KittyBoxMenuScreen.SlotInfo[] kittyData, itemData, panel_box_data_sal;
        private readonly Sprite[] sprites = new Sprite[3];
        public readonly int[] values = new int[4];
        /// <summary>
        /// Slot picked up when a press starts; the release logic reads its panel and number, and
        /// ResetFully clears it after each outcome.
        /// </summary>
        private KittyBoxMenuScreen.SlotInfo selectedSlot;
        private readonly int[] indices = new int[2];
        /// <summary>
        /// Touch moves this from NULL to HOLD when a press begins, and back to NULL when the press
        /// moves away or is released.
        /// </summary>
        private DragState dragState;
        /// <summary>
        /// In SELECT, Touch handles grid and tab input; in STATUS and ITEM it only waits for the
        /// open detail screen to close.
        /// </summary>
        private MODE mode;
        private KittyBoxMenuScreen.MenuState menuState;
        private int itemCount, salCount;

        public PossessionScreen() {
            itemCount = 0;
            salCount = 0;

            // salCount holds the owned seal count, so extraSalSlots covers any seals beyond
            // characterBox.
            itemCount = GameState.CountCategory8Or10Items();
            salCount = GameState.CountSealItems();

            // The extra count is only set when the owned count exceeds characterBox, so it is
            // never negative; otherwise the field keeps its default of zero.
            if (GameState.GetCharacterCount() > GameState.user.user.characterBox) {
                extraKittySlots = GameState.GetCharacterCount() - GameState.user.user.characterBox;
            }

            if (itemCount > GameState.user.user.characterBox) {
                extraItemSlots = itemCount - GameState.user.user.characterBox;
            }

            if (salCount > GameState.user.user.characterBox) {
                extraSalSlots = salCount - GameState.user.user.characterBox;
            }

            reserveData = new KittyBoxMenuScreen.SlotInfo[5];
            currentData = new KittyBoxMenuScreen.SlotInfo[2];
            kittyData = new KittyBoxMenuScreen.SlotInfo[GameState.user.user.characterBox + extraKittySlots];
            itemData = new KittyBoxMenuScreen.SlotInfo[GameState.user.user.characterBox + extraItemSlots];
            panel_box_data_sal = new KittyBoxMenuScreen.SlotInfo[GameState.user.user.characterBox + extraSalSlots];
        }

        public override void LoadContent() {
            base.LoadContent();
            // The footer is added with its bar hidden and its back button shown while the list is
            // open; the back touch in Touch reverses both settings.
            Manager.AddScreen(FooterScreen.CreateInstance(this));
            FooterScreen.GetInstance().SetFooterVisible(false);
            FooterScreen.GetInstance().SetTitleSprite("header/header_title_list possession");
            FooterScreen.GetInstance().SetBackButtonVisible(true);

            {
                int i;
                // Character i fills slot i, so number and indexInPanel both equal the character's
                // position; slots past the character count keep their defaults.
                for (i = 0; i < GameState.GetCharacterCount(); i++) {
                    kittyData[i].id = GameState.Kitty(i).characterId;
                    kittyData[i].panel = PanelKind.Kitty;
                    kittyData[i].attribute = GameState.GetMasterCharacterByIndex(i).attributeId;
                    kittyData[i].global_id = GameState.Kitty(i).id;
                    kittyData[i].screw = GameState.Kitty(i).characterPartsId;
                    kittyData[i].number = i;
                    kittyData[i].indexInPanel = i;
                    kittyData[i].list = KittyBoxMenuScreen.ListKind.BOX;
                }

                // Replaces the constructor's array with one of exactly itemCount slots, so the
                // item tab has no trailing empty slots; this matches the itemCount that Touch
                // passes to SetPanelData.
                itemData = new KittyBoxMenuScreen.SlotInfo[itemCount];
                int j = 0;
                int I, categoryId;
                for (I = 0; I < GameState.user.userItemList.Count; I++) {
                    categoryId = MasterDataCache.Item(GameState.user.userItemList[I].itemId).itemCategoryId;
                    if (categoryId == 8 || categoryId == 10) {
                        itemData[j].id = GameState.user.userItemList[I].itemId;
                        itemData[j].global_id = GameState.user.userItemList[I].id;
                        itemData[j].panel = PanelKind.Item;
                        itemData[j].attribute = 6;
                        // Both number and indexInPanel hold the position in userItemList, not j.
                        // With a seal at index 0 and an item at index 1, the item lands in
                        // itemData[0] with number 1.
                        itemData[j].number = I;
                        itemData[j].indexInPanel = I;
                        itemData[j].list = KittyBoxMenuScreen.ListKind.BOX;
                        j++;
                    }
                }
                int k = 0;
                int i1, salCategoryId, i2;
                for (i1 = GameState.user.userItemList.Count, i2 = 0; i2 < i1; i2++) {
                    // The seal array is sized from characterBox plus extraSalSlots, so it holds
                    // every category-11 item.
                    salCategoryId = MasterDataCache.Item(GameState.user.userItemList[i2].itemId).itemCategoryId;
                    if (salCategoryId == 11) {
                        // Unlike items, a seal's indexInPanel is its position k in this array,
                        // while number stays its userItemList position; item_id repeats global_id.
                        panel_box_data_sal[k].number = i2;
                        panel_box_data_sal[k].id = GameState.user.userItemList[i2].itemId;
                        panel_box_data_sal[k].panel = PanelKind.Sal;
                        panel_box_data_sal[k].attribute = 6;
                        panel_box_data_sal[k].indexInPanel = k;
                        panel_box_data_sal[k].list = KittyBoxMenuScreen.ListKind.BOX;
                        panel_box_data_sal[k].global_id = GameState.user.userItemList[i2].id;
                        panel_box_data_sal[k].item_id = GameState.user.userItemList[i2].id;
                        k++;
                    }
                }
            }
            // The character tab is shown first, which matches the slot count passed to
            // KittyBoxScreen below.
            currentData = kittyData;
            menuState.tab = 3;
            menuState.kty = GameState.GetCharacterCount();
            menuState.ktyMax = GameState.user.user.characterBox;
            menuState.item = itemCount;
            menuState.exchangeCount = GameState.user.user.characterBox;
            menuState.seal = GameState.CountSealItems();
            menuState.evoCount = GameState.user.user.characterBox;

            // Index 6 of sortNumberSave is the entry tied to this list, the same index set as
            // sortSlot. SaveCache leaves every entry at -1 until one is saved, and that is mapped
            // to 0 here.
            int sortNo = SaveCache.GetInstance().sortNumberSave[6];
            if (sortNo == -1) {
                sortNo = 0;
            }

            // The 4 and 2 are the same columns and rows Touch passes to GetTouchedSlot when
            // turning a sprite hit into a slot index.
            boxScreen = new KittyBoxScreen(currentData, 0, -90, 4, 2, GameState.user.user.characterBox + extraKittySlots, menuState, 3, 0, sortNo, true);
            boxScreen.sortSlot = 6;
            Manager.AddScreen(boxScreen);
        }

        public override void OnFirstFrame() {
            base.OnFirstFrame();
            // This runs on the first update, after LoadContent has added the grid screen, so
            // raising the footer here keeps it above the grid.
            Manager.BringToFront(FooterScreen.CreateInstance(this));
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen) {
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        public override void Touch(TouchPoint tl, int Count) {
            // Touches are ignored for the first five updates after loading and after each reset of
            // FrameCount to 0 below. As a result, the tap that opened a detail screen cannot act
            // again, and the close checks also wait those frames.
            if (FrameCount < 5) return;

            if (mode == MODE.SELECT) {
                // A touch in the footer's blocked area acts as back: any open detail screens are
                // closed, KittyBoxMenuScreen takes over with the footer restored, and both the
                // grid and this screen exit.
                if (FooterScreen.GetInstance().IsTouchBlocked(tl)) {
                    Sound.QueueSe(2);
                    if (kittyDetail != null) {
                        kittyDetail.ExitScreen();
                        kittyDetail = null;
                    }
                    if (itemDetail != null) {
                        itemDetail.ExitScreen();
                        itemDetail = null;
                    }
                    Manager.AddScreen(new KittyBoxMenuScreen());
                    FooterScreen.GetInstance().SetFooterVisible(true);
                    FooterScreen.GetInstance().SetBackButtonVisible(false);
                    boxScreen.ExitScreen();
                    ExitScreen();
                    return;
                }
                // Each tab jumps back to page 0 and asks the grid to sort again. The character tab
                // keeps its empty capacity slots, while the item and seal tabs show only owned
                // entries.
                if (tl.IsQuickTap(36)) {
                    if (boxScreen.TabButtons[0].Hit(tl, true)) {
                        boxScreen.currentPage = 0;
                        currentData = kittyData;
                        boxScreen.SetPanelData(currentData, GameState.user.user.characterBox + extraKittySlots, PanelKind.Kitty);
                        boxScreen.sortRequested = true;
                    } else if (boxScreen.TabButtons[1].Hit(tl, true)) {
                        boxScreen.currentPage = 0;
                        currentData = itemData;
                        boxScreen.SetPanelData(currentData, itemCount, PanelKind.Item);
                        boxScreen.sortRequested = true;
                    } else if (boxScreen.TabButtons[2].Hit(tl, true)) {
                        Sound.QueueSe(1);
                        boxScreen.currentPage = 0;
                        currentData = panel_box_data_sal;
                        boxScreen.SetPanelData(currentData, GameState.CountSealItems(), PanelKind.Sal);
                        boxScreen.sortRequested = true;
                    }
                }
                // GetTouchedSlot puts 1 in its second element only when a grid sprite was hit, and
                // its first element then indexes currentData across pages. A press on empty space
                // clears selectedSlot but still enters HOLD.
                if (dragState == DragState.NULL && tl.IsTapped()) {
                    dragState = DragState.HOLD;
                    {
                        if (GetTouchedSlot(tl, 4, 2, boxScreen)[1] == 1) {
                            selectedSlot = currentData[PossessionScreen.GetTouchedSlot(tl, 4, 2, boxScreen)[0]];
                            return;
                        }
                        else if (GetTouchedSlot(tl, 4, 2, boxScreen)[1] == 0) {
                            selectedSlot = reserveData[PossessionScreen.GetTouchedSlot(tl, 4, 2, boxScreen)[0]];
                            return;
                        }
                    }
                    selectedSlot.ResetFully();
                } else if (dragState == DragState.HOLD) {
                    // Moving too far or holding too long cancels the press without opening
                    // anything.
                    if (HasMovedAway(tl)) {
                        dragState = DragState.NULL;
                        selectedSlot.ResetFully();
                        return;
                    }
                    if (tl.IsReleased()) {
                        dragState = DragState.NULL;
                        // Characters and items open only on a quick release, and mode switches so
                        // later frames wait for the detail screen. Resetting FrameCount restarts
                        // the five-frame guard and the frame-8 and frame-10 steps of TouchScreen.
                        if ((tl.IsQuickTap(36) && selectedSlot.number >= 0 && selectedSlot.panel == PanelKind.Kitty)
                          ) {
                            FrameCount = 0;
                            kittyDetail = new KittyDetailScreen(GameState.FindCharacterByDbId(selectedSlot.global_id));
                            kittyDetail.SetCloseMode();
                            Manager.AddScreen(kittyDetail);
                            boxScreen.touchActive = false;
                            mode = MODE.STATUS;
                            selectedSlot.ResetFully();
                        }
                        if (tl.IsQuickTap(36) && selectedSlot.number >= 0 && selectedSlot.panel == PanelKind.Item) {
                            FrameCount = 0;
                            itemDetail = new ItemDetailScreen(selectedSlot.id);
                            Manager.AddScreen(itemDetail);
                            boxScreen.touchActive = false;
                            mode = MODE.ITEM;
                            selectedSlot.ResetFully();
                        }
                        // Seals open on any release that was not cancelled, quick or not, and
                        // return before selectedSlot is cleared.
                        if (selectedSlot.number >= 0 && selectedSlot.panel == PanelKind.Sal) {
                            Sound.QueueSe(1);
                            itemDetail = new ItemDetailScreen(selectedSlot.id);
                            Manager.AddScreen(itemDetail);
                            boxScreen.touchActive = false;
                            mode = MODE.ITEM;
                            FrameCount = 0;
                            return;
                        }
                        if (selectedSlot.number == -2) {
                            dragState = DragState.NULL;
                            selectedSlot.ResetFully();
                            return;
                        }
                        dragState = DragState.NULL;
                        selectedSlot.ResetFully();
                    }
                }
            } else if (mode == MODE.STATUS) {
                // Once the character detail screen is no longer active, input returns to the grid
                // and the current page is rebuilt from currentData.
                if (!kittyDetail.IsActive) {
                    kittyDetail = null;
                    boxScreen.touchActive = true;
                    boxScreen.FrameCount = 0;
                    mode = MODE.SELECT;
                    FooterScreen.GetInstance().SetBackButtonVisible(true);
                    boxScreen.RefreshPage(boxScreen.currentPage, currentData);
                }
            }
            else if (mode == MODE.ITEM && !itemDetail.IsOpen) {
                itemDetail = null;
                boxScreen.touchActive = true;
                boxScreen.FrameCount = 0;
                mode = MODE.SELECT;
                FooterScreen.GetInstance().SetBackButtonVisible(true);
            }
        }

        public override void Draw(GameTime gameTime) {
            using (new Engine.SpriteBatchScope(Engine.SpriteBatchScope.DrawMode2.DEFAULT)) {
                // Only this screen's own sprite group is drawn here; the grid and footer are
                // separate screens that draw themselves.
                SpriteGroup.Draw(Manager.SpriteBatch);
            }
        }

        public enum MODE {
            SELECT = 0,
            STATUS = 1,
            ITEM = 4,
            MIX = 2,
            OK = 3
        }

        public enum PanelKind {
            None,
            Kitty,
            Item,
            Extra1,
            Sal,
            Extra2
        }

        /// <summary>
        /// Scans the w_ by h_ cells of the current page and returns on the first cell whose first
        /// sprite is hit, giving the absolute slot and 1. For a 4 by 2 grid on page 2, cell 3 gives
        /// 3 + 8 × 2 = 19. With no hit it returns -1 and -1.
        /// </summary>
        public static int[] GetTouchedSlot(TouchPoint tl, int w_, int h_, KittyBoxScreen bl) {
            int[] ha = new int[] { -1, -1 };
            for (int i = 0; i < w_ * h_; i++) {
                if (bl.KittySprites[i][0] != null && bl.KittySprites[i][0].Hit(tl, true)) {
                    ha[0] = i + w_ * h_ * bl.currentPage;
                    ha[1] = 1;
                    return ha;
                }
            }
            return ha;
        }

        public static bool HasMovedAway(TouchPoint tl) {
            // True on the exact frame a still-held touch reaches 25 frames, or once the squared
            // distance from the press point exceeds 800 (about 28.3 units). For example, moving 20
            // across and 21 down gives 400 + 441 = 841, which cancels.
            return (tl.GetState() == TouchPoint.KIND.TOUCH && tl.FramesSinceTouch == 25L) || ((tl.PressPosition.X - tl.GetX()) * (tl.PressPosition.X - tl.GetX()) + (tl.PressPosition.Y - tl.GetY()) * (tl.PressPosition.Y - tl.GetY()) > 800f);
        }

        public enum DragState {
            NULL = 0,
            HOLD = 1,
            MOVE = 3
        }
    }
}
