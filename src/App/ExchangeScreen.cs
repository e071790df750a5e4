/*
 * Runs a trading screen where kitties, items and decoration seals are exchanged for in-game money.
 * The user drags entries from a paged box grid into four party slots, then confirms with an
 * exchange button. The constructor sizes three box arrays from the user's holdings. LoadContent
 * fills those arrays and the party slots, then creates the party and box child screens, the button
 * and two popups. Touch is a mode machine (browse, kitty detail, item detail, confirm, result); in
 * browse mode a drag state picks sourceSlot on press and targetSlot on release, and SwapSlots
 * checks the move through Can and exchanges the entries. Confirming calls Market, Update polls the
 * resulting LoadingScreen, and OnMarketConnectFinish removes the sold entries and shows the result
 * popup.
 */
using System.Collections.Generic;

namespace App {
class ExchangeScreen : Engine.TouchScreen
{
/**
 * 共通
 */
private const int BACK = 0;
private const int SORT = 1;
private const int SELECT = 2;
private const int NOPUSH = 4;
private const int PARTY_COUNT = 4;
private const int BOX_ROWS = 2;
private const int MODE_BLANK = 0;
private const int MODE_SINGLE = 1;
private const int MODE_DOUBLE = 3;
const int SELECT_TAB_KITTY = 0;
const int SELECT_TAB_ITEM = 1;
const int SELECT_TAB_DECOSEAL = 2;
const int SELECT_TAB_APPLE = 3;
const int NEXT_CONNECT = 4;
/// <summary>
/// The four trade slots drawn by partyWindow. Each entry has list SET and an indexInPanel equal to
/// its position, 0 to 3. GetMoneyAll, Market and RemoveList read only this array.
/// </summary>
public KittyBoxMenuScreen.SlotInfo[] partySlots;
/// <summary>
/// After LoadContent this refers to the same array as whichever box array the selected tab shows,
/// so writes through it change that tab's data. Can compares it by reference with the three box
/// arrays to tell which tab is open. The two-entry array made in the constructor is replaced in
/// LoadContent.
/// </summary>
public KittyBoxMenuScreen.SlotInfo[] activeSlots;
/// <summary>
/// Box contents per tab. Each array is sized in the constructor to characterBox plus that kind's
/// overflow count, so every owned entry gets a slot even past capacity.
/// </summary>
public KittyBoxMenuScreen.SlotInfo[] panel_box_data_kitty;
public KittyBoxMenuScreen.SlotInfo[] panel_box_data_item;
public KittyBoxMenuScreen.SlotInfo[] panel_box_data_seal;
/// <summary>
/// The entry under the finger when the press began, or the one chosen by PrepareAddToParty or
/// PrepareRemoveFromParty. Its list and indexInPanel say which array and position SwapSlots writes
/// back to.
/// </summary>
private KittyBoxMenuScreen.SlotInfo sourceSlot;
/// <summary>
/// The entry under the finger at release, or the party or box slot picked by the Prepare methods.
/// </summary>
private KittyBoxMenuScreen.SlotInfo targetSlot;
private PartySelectScreen partyWindow;
/// <summary>
/// How far the number held of each kind exceeds characterBox, or 0 when it does not.
/// </summary>
public int ExtraKittySlots;
public int ExtraItemSlots;
public int ExtraSealSlots;
private KittyBoxScreen boxWindow;
private Engine.Sprite exchangeButton;
/// <summary>
/// popups[0] is the yes/no confirm that shows the sale total; popups[1] is the OK notice shown
/// after a sale succeeds.
/// </summary>
private readonly PopupDialog[] popups = new PopupDialog[2];
public readonly int[] pageIndices = new int[4];
/// <summary>
/// Drag state: 0 idle, 1 pressed on a slot, 3 dragging a slot. A release returns it to 0.
/// </summary>
private int touchState;
/// <summary>
/// Screen mode as Touch uses it: 0 browse, 1 kitty detail open, 2 confirm popup, 3 result popup, 4
/// item detail open.
/// </summary>
private int mode;
/// <summary>
/// Items of category 8 or 10, counted once in the constructor. This is the item tab's count.
/// </summary>
private int itemCount;
/// <summary>
/// Items of category 11, used only for sizing the seal array.
/// </summary>
private int sealCount;
/// <summary>
/// Counters handed to KittyBoxScreen for its tabs.
/// </summary>
private KittyBoxMenuScreen.MenuState menuState;
private KittyDetailScreen kittyDetail;
/// <summary>
/// The LoadingScreen running the sale request. It is non-null from Market until Update sees it
/// succeed.
/// </summary>
private LoadingScreen connect;
private ItemDetailScreen itemDetail;
private MessageScreen messageScreen;
private PanelInfoScreen panelInfo;
/**
 * コンストラクタ
 */
public ExchangeScreen()
{
    // Counts held items by master category: 8 and 10 belong to the item tab, 11 to the seal tab,
    // and other categories are shown nowhere on this screen.
    this.itemCount = 0;
    this.sealCount = 0;
    for (int i = 0; i < GameState.user.userItemList.Count; i++)
    {
    int category = MasterDataCache.Item(GameState.user.userItemList[i].itemId).itemCategoryId;
    if (category == 8 || category == 10)
    {
        this.itemCount++;
    }
    if (category == 11)
    {
        this.sealCount++;
    }
    }
    // Overflow example: with characterBox 50 and 53 kitties, ExtraKittySlots is 3 and the kitty
    // array holds 53. With 40 kitties it stays 0 and the array holds 50, ten of them empty.
    if (GameState.GetCharacterCount() > GameState.user.user.characterBox)
    {
    this.ExtraKittySlots = GameState.GetCharacterCount() - GameState.user.user.characterBox;
    }
    if (this.itemCount > GameState.user.user.characterBox)
    {
    this.ExtraItemSlots = this.itemCount - GameState.user.user.characterBox;
    }
    if (this.sealCount > GameState.user.user.characterBox)
    {
    this.ExtraSealSlots = this.sealCount - GameState.user.user.characterBox;
    }
    // The party always has four slots. HasSellTarget and HitTestSlot loop to 4 on that basis.
    this.partySlots = new KittyBoxMenuScreen.SlotInfo[4];
    this.activeSlots = new KittyBoxMenuScreen.SlotInfo[2];
    this.panel_box_data_kitty = new KittyBoxMenuScreen.SlotInfo[(GameState.user.user.characterBox + this.ExtraKittySlots)];
    this.panel_box_data_item = new KittyBoxMenuScreen.SlotInfo[(GameState.user.user.characterBox + this.ExtraItemSlots)];
    this.panel_box_data_seal = new KittyBoxMenuScreen.SlotInfo[(GameState.user.user.characterBox + this.ExtraSealSlots)];
}
/**
 * 読込
 */
public override void LoadContent()
{
    base.LoadContent();
    // Adds the footer with this screen's title, hides the footer bar and shows the back button.
    // Touch's back handling depends on that button.
    this.Manager.AddScreen(FooterScreen.CreateInstance(this));
    FooterScreen.GetInstance().SetTitleSprite("header/header_title_exchangeapple");
    FooterScreen.GetInstance().SetFooterVisible(false);
    FooterScreen.GetInstance().SetBackButtonVisible(true);
    // number is set to -1 just before it is tested, so each party slot starts empty (panel None,
    // id and attribute -1). The other branches do not run from this loop.
    for (int i = 0; i < 4; i++)
    {
    this.partySlots[i].number = -1;
    if (this.partySlots[i].number == -1)
    {
        this.partySlots[i].id = this.partySlots[i].number;
        this.partySlots[i].attribute = this.partySlots[i].number;
        this.partySlots[i].panel = PossessionScreen.PanelKind.None;
    }
    else if (this.partySlots[i].number == -2)
    {
        this.partySlots[i].id = this.partySlots[i].number;
        this.partySlots[i].attribute = this.partySlots[i].number;
        this.partySlots[i].panel = PossessionScreen.PanelKind.Extra1;
    }
    else
    {
        this.partySlots[i].id = GameState.Kitty(this.partySlots[i].number).characterId;
        this.partySlots[i].panel = PossessionScreen.PanelKind.Kitty;
        this.partySlots[i].attribute = GameState.GetMasterCharacterByIndex(this.partySlots[i].number).attributeId;
        this.partySlots[i].global_id = GameState.Kitty(this.partySlots[i].number).id;
        this.partySlots[i].screw = GameState.Kitty(this.partySlots[i].number).characterPartsId;
        if (GameState.GetDeckPositionOfIndex(i) > 0)
        {
        this.activeSlots[i].useparty = true;
        }
    }
    // SwapSlots writes a moved entry back into partySlots at indexInPanel, and uses list SET to
    // know it belongs to the party.
    this.partySlots[i].indexInPanel = i;
    this.partySlots[i].list = KittyBoxMenuScreen.ListKind.SET;
    }
    // Box index j below the character count becomes kitty j; the rest become empty slots. Kitties
    // in a deck, or marked favorite, are flagged dark.
    for (int j = 0; j < GameState.user.user.characterBox + this.ExtraKittySlots; j++)
    {
    if (GameState.GetCharacterCount() > j)
    {
        this.panel_box_data_kitty[j].number = j;
    }
    else
    {
        this.panel_box_data_kitty[j].number = -1;
    }
    if (this.panel_box_data_kitty[j].number == -1)
    {
        this.panel_box_data_kitty[j].id = this.panel_box_data_kitty[j].number;
        this.panel_box_data_kitty[j].attribute = this.panel_box_data_kitty[j].number;
        this.panel_box_data_kitty[j].panel = PossessionScreen.PanelKind.None;
    }
    else if (this.panel_box_data_kitty[j].number == -2)
    {
        this.panel_box_data_kitty[j].id = this.panel_box_data_kitty[j].number;
        this.panel_box_data_kitty[j].attribute = this.panel_box_data_kitty[j].number;
        this.panel_box_data_kitty[j].panel = PossessionScreen.PanelKind.Extra1;
    }
    else
    {
        // id is the character id for display. global_id is the database id used later for favorite
        // checks, detail lookups, sale requests and removal.
        this.panel_box_data_kitty[j].id = GameState.Kitty(this.panel_box_data_kitty[j].number).characterId;
        this.panel_box_data_kitty[j].panel = PossessionScreen.PanelKind.Kitty;
        this.panel_box_data_kitty[j].attribute = GameState.GetMasterCharacterByIndex(this.panel_box_data_kitty[j].number).attributeId;
        this.panel_box_data_kitty[j].global_id = GameState.Kitty(this.panel_box_data_kitty[j].number).id;
        this.panel_box_data_kitty[j].screw = GameState.Kitty(this.panel_box_data_kitty[j].number).characterPartsId;
        // useparty marks kitties with a deck position above zero. Can refuses to drop such a kitty
        // into party slots 0 to 2.
        if (GameState.GetDeckPositionOfIndex(j) > 0)
        {
        this.panel_box_data_kitty[j].useparty = true;
        }
        if (GameState.GetDeckPositionOfIndex(j) > 0 || GameState.IsKittyFavorite(this.panel_box_data_kitty[j].global_id))
        {
        this.panel_box_data_kitty[j].dark = true;
        }
        else
        {
        this.panel_box_data_kitty[j].dark = false;
        }
    }
    this.panel_box_data_kitty[j].indexInPanel = j;
    this.panel_box_data_kitty[j].list = KittyBoxMenuScreen.ListKind.BOX;
    }
    // Matching items are packed from index 0 in list order, skipping other categories, so
    // itemIndex ends equal to itemCount. number keeps the position in userItemList.
    int itemIndex = 0;
    // Scan all userItemList.Count entries, with or without overflow, so every matching item gets a
    // slot.
    int itemLimit = GameState.user.userItemList.Count;
    for (int k = 0; k < itemLimit; k++)
    {
    int category = MasterDataCache.Item(GameState.user.userItemList[k].itemId).itemCategoryId;
    if (category == 8 || category == 10)
    {
        this.panel_box_data_item[itemIndex].number = k;
        this.panel_box_data_item[itemIndex].id = GameState.user.userItemList[k].itemId;
        if (category == 8)
        {
        this.panel_box_data_item[itemIndex].panel = PossessionScreen.PanelKind.Item;
        }
        if (category == 10)
        {
        this.panel_box_data_item[itemIndex].panel = PossessionScreen.PanelKind.Item;
        }
        if (category == 11)
        {
        this.panel_box_data_item[itemIndex].panel = PossessionScreen.PanelKind.Sal;
        }
        this.panel_box_data_item[itemIndex].attribute = 6;
        this.panel_box_data_item[itemIndex].indexInPanel = itemIndex;
        this.panel_box_data_item[itemIndex].list = KittyBoxMenuScreen.ListKind.BOX;
        // Both fields hold the user item id: GetMoneyAll and RemoveList match on global_id, while
        // Market sends item_id.
        this.panel_box_data_item[itemIndex].global_id = GameState.user.userItemList[k].id;
        this.panel_box_data_item[itemIndex].item_id = GameState.user.userItemList[k].id;
        itemIndex++;
    }
    }
    // Empty-slot fill. With characterBox 40 and 10 items, entries 10 to 39 become None with id,
    // global_id and number -1. With 45 items the array has 45 entries, the scan fills them all,
    // and this loop changes none.
    for (int j = 0; j < GameState.user.user.characterBox; j++)
    {
    if (itemIndex <= j)
    {
        this.panel_box_data_item[j].id = -1;
        this.panel_box_data_item[j].attribute = 0;
        this.panel_box_data_item[j].panel = PossessionScreen.PanelKind.None;
        this.panel_box_data_item[j].global_id = -1;
        this.panel_box_data_item[j].number = -1;
        this.panel_box_data_item[j].indexInPanel = j;
        this.panel_box_data_item[j].list = KittyBoxMenuScreen.ListKind.BOX;
    }
    }
    // Seals are packed from index 0 the same way, from category 11 entries only.
    int sealIndex = 0;
    int count = GameState.user.userItemList.Count;
    for (int j = 0; j < count; j++)
    {
    int category = MasterDataCache.Item(GameState.user.userItemList[j].itemId).itemCategoryId;
    if (category == 11)
    {
        this.panel_box_data_seal[sealIndex].number = j;
        this.panel_box_data_seal[sealIndex].id = GameState.user.userItemList[j].itemId;
        this.panel_box_data_seal[sealIndex].panel = PossessionScreen.PanelKind.Sal;
        this.panel_box_data_seal[sealIndex].attribute = 6;
        this.panel_box_data_seal[sealIndex].indexInPanel = sealIndex;
        this.panel_box_data_seal[sealIndex].list = KittyBoxMenuScreen.ListKind.BOX;
        this.panel_box_data_seal[sealIndex].global_id = GameState.user.userItemList[j].id;
        this.panel_box_data_seal[sealIndex].item_id = GameState.user.userItemList[j].id;
        // Looks for this user item in the decoseal list. A match marks the seal in use and dark,
        // and setting l to Count ends the scan so later non-matching entries cannot clear dark
        // again.
        for (int l = 0; l < GameState.DecosealLoad.userDecosealList.Count; l++)
        {
        if (GameState.DecosealLoad.userDecosealList[l].userItemId == GameState.user.userItemList[j].id)
        {
            this.panel_box_data_seal[sealIndex].useparty = true;
            this.panel_box_data_seal[sealIndex].dark = true;
            l = GameState.DecosealLoad.userDecosealList.Count;
        }
        else
        {
            this.panel_box_data_seal[sealIndex].dark = false;
        }
        }
        sealIndex++;
    }
    }
    // Same empty-slot fill as for items, applied to seal positions past the last packed seal.
    for (int j = 0; j < GameState.user.user.characterBox; j++)
    {
    if (sealIndex <= j)
    {
        this.panel_box_data_seal[j].id = -1;
        this.panel_box_data_seal[j].attribute = 0;
        this.panel_box_data_seal[j].panel = PossessionScreen.PanelKind.None;
        this.panel_box_data_seal[j].global_id = -1;
        this.panel_box_data_seal[j].number = -1;
        this.panel_box_data_seal[j].indexInPanel = j;
        this.panel_box_data_seal[j].list = KittyBoxMenuScreen.ListKind.BOX;
    }
    }
    // The kitty tab is shown first, so activeSlots now aliases the kitty array.
    this.activeSlots = this.panel_box_data_kitty;
    this.partyWindow = new PartySelectScreen(this.partySlots, 60, -135, this.partySlots.Length, 6);
    this.Manager.AddScreen(this.partyWindow);
    // The tab counters come from current holdings. Update keeps kty, item and seal current
    // afterwards.
    this.menuState.tab = 3;
    this.menuState.kty = GameState.GetCharacterCount();
    this.menuState.ktyMax = GameState.user.user.characterBox;
    this.menuState.item = this.itemCount;
    this.menuState.exchangeCount = GameState.user.user.characterBox;
    this.menuState.seal = GameState.CountSealItems();
    this.menuState.evoCount = GameState.user.user.characterBox;
    // The saved sort choice at index 2 is handed to the box. A saved -1 is replaced by 0 first,
    // and sortSlot 2 points the box at the same saved entry.
    int sortNumber = SaveCache.GetInstance().sortNumberSave[2];
    if (sortNumber == -1)
    {
    sortNumber = 0;
    }
    // The box grid is 4 columns by 2 rows, 8 slots per page, sized to the kitty capacity plus
    // overflow.
    this.boxWindow = new KittyBoxScreen(this.activeSlots, -100, 0, 4, 2, (GameState.user.user.characterBox + this.ExtraKittySlots), this.menuState, 6, 0, sortNumber, true);
    this.boxWindow.sortSlot = 2;
    this.Manager.AddScreen(this.boxWindow);
    this.exchangeButton = this.SpriteGroup.AddSprite("kittybox/button_exchange", 196, 108).SetPosition(215f, 180f);
    this.popups[0] = (PopupDialog)this.SpriteGroup.Add(new PopupDialog(PopupDialog.DialogType.YesNo, "common/popupwindow_02")).SetLayer(5.2f);
    this.popups[0].visible = false;
    // Both popups sit on layer 5.2 and start hidden. popups[1] gets its fixed text here; popups[0]
    // gets its text when the user confirms, because that text includes the total.
    this.popups[1] = (PopupDialog)this.SpriteGroup.Add(new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02").SetText(GameState.TextProvider.GetText("APPLE_CHANGE", new object[0]))).SetLayer(5.2f);
    this.popups[1].visible = false;
}
/**
 * 解放
 * 
 */
public override void UnloadContent()
{
    base.UnloadContent();
    // Brings the footer back to the front as this screen unloads.
    this.Manager.BringToFront(FooterScreen.CreateInstance(this));
}
/**
 * 更新
 * @param gameTime
 */
public override void Update(Microsoft.Xna.Framework.GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
{
    // The caller's covered flag is dropped and false is passed on instead.
    base.Update(gameTime, otherScreenHasFocus, false);
    // The button colour is refreshed every 15 frames, so a party change shows on it within 15
    // frames.
    if (this.FrameCount % 15 == 0)
    {
    this.UpdateExchangeButton();
    }
    // When the sale request has succeeded, the loading screen is closed and cleared before
    // OnMarketConnectFinish runs. Clearing it stops the same result from being handled again on
    // the next frame.
    if (this.connect != null && this.connect.IsLoadSucceeded())
    {
    this.connect.ExitScreen();
    this.connect = null;
    this.OnMarketConnectFinish();
    }
    // The total and tab counts are recomputed each frame because swaps and sales change them.
    this.boxWindow.sellTotal = this.GetMoneyAll();
    this.boxWindow.tab.kty = GameState.GetCharacterCount();
    this.boxWindow.tab.item = this.itemCount;
    this.boxWindow.tab.seal = GameState.CountSealItems();
}
private void UpdateExchangeButton()
{
    if (this.exchangeButton == null)
    {
    return;
    }
    // Starts grey and turns white only when something is sellable. Setting it on every call lets
    // it return to grey once the party is empty.
    this.exchangeButton.SetColor(Microsoft.Xna.Framework.Color.DarkGray);
    if (this.HasSellTarget())
    {
    this.exchangeButton.SetColor(Microsoft.Xna.Framework.Color.White);
    }
}
private bool HasSellTarget()
{
    // True when any party slot holds a kitty, item or seal with positive global_id and id. Empty
    // party slots set up in LoadContent carry id -1 and fail this test.
    for (int i = 0; i < 4; i++)
    {
    if (this.partySlots[i].global_id > 0 && (this.partySlots[i].panel == PossessionScreen.PanelKind.Kitty || this.partySlots[i].panel == PossessionScreen.PanelKind.Item || this.partySlots[i].panel == PossessionScreen.PanelKind.Sal) && this.partySlots[i].id > 0)
    {
        return true;
    }
    }
    return false;
}
public override void Touch(Engine.TouchPoint tl, int Count)
{
    // Touches are ignored for the first 5 frames. This also applies after FrameCount is reset to 0
    // when a detail screen opens, so the opening tap does not carry over.
    if (this.FrameCount < 5)
    {
    return;
    }
    // Browse mode: handles tabs, the back button, slot taps and drags.
    if (this.mode == 0)
    {
    this.boxWindow.touchLocked = false;
    // Back: closes any open detail screen, loads KittyBoxMenuScreen, restores the footer, then
    // exits both child screens and this one.
    if (FooterScreen.GetInstance().IsTouchBlocked(tl))
    {
        Engine.Sound.QueueSe(2);
        if (this.kittyDetail != null)
        {
        this.kittyDetail.ExitScreen();
        this.kittyDetail = null;
        }
        if (this.itemDetail != null)
        {
        this.itemDetail.ExitScreen();
        this.itemDetail = null;
        }
        Screens.LoadingScreen.Load(this.Manager, false, null, new Screens.GameScreen[] { new KittyBoxMenuScreen() });
        FooterScreen.GetInstance().SetFooterVisible(true);
        FooterScreen.GetInstance().SetBackButtonVisible(false);
        this.boxWindow.ExitScreen();
        this.partyWindow.ExitScreen();
        this.ExitScreen();
        return;
    }
    // A quick tap on a tab resets the box to page 0, points activeSlots at that tab's array and
    // requests a sort. The kitty tab passes capacity plus overflow as its count; the item and seal
    // tabs pass the number actually held.
    if (tl.IsQuickTap(36))
    {
        if (this.boxWindow.TabButtons[0].Hit(tl, true))
        {
        Engine.Sound.QueueSe(1);
        this.boxWindow.currentPage = 0;
        this.activeSlots = this.panel_box_data_kitty;
        this.boxWindow.SetPanelData(this.activeSlots, GameState.user.user.characterBox + this.ExtraKittySlots, PossessionScreen.PanelKind.Kitty);
        this.boxWindow.sortRequested = true;
        }
        else if (this.boxWindow.TabButtons[1].Hit(tl, true))
        {
        Engine.Sound.QueueSe(1);
        this.boxWindow.currentPage = 0;
        this.activeSlots = this.panel_box_data_item;
        this.boxWindow.SetPanelData(this.activeSlots, this.itemCount, PossessionScreen.PanelKind.Item);
        this.boxWindow.sortRequested = true;
        }
        else if (this.boxWindow.TabButtons[2].Hit(tl, true))
        {
        Engine.Sound.QueueSe(1);
        this.boxWindow.currentPage = 0;
        this.activeSlots = this.panel_box_data_seal;
        this.boxWindow.SetPanelData(this.activeSlots, GameState.CountSealItems(), PossessionScreen.PanelKind.Sal);
        this.boxWindow.sortRequested = true;
        }
    }
    // On press, HitTestSlot returns [index, kind]: kind 1 means a box slot, whose index is already
    // absolute across pages and indexes activeSlots directly; kind 0 means a party slot. A miss
    // resets sourceSlot.
    if (this.touchState == 0 && tl.IsTapped())
    {
        this.touchState = 1;
        int bw_ = 4;
        int bh_ = 2;
        KittyBoxScreen bl = this.boxWindow;
        PartySelectScreen bsw = this.partyWindow;
        if (ExchangeScreen.HitTestSlot(tl, bw_, bh_, bl, bsw)[1] == 1)
        {
        this.sourceSlot = this.activeSlots[ExchangeScreen.HitTestSlot(tl, bw_, bh_, bl, bsw)[0]];
        return;
        }
        if (ExchangeScreen.HitTestSlot(tl, bw_, bh_, bl, bsw)[1] == 0)
        {
        this.sourceSlot = this.partySlots[ExchangeScreen.HitTestSlot(tl, bw_, bh_, bl, bsw)[0]];
        return;
        }
        this.sourceSlot.ResetFully();
        return;
    }
    else
    {
        if (this.touchState == 1)
        {
        // A drag starts once the finger moves away, but only from a real entry (number 0 or more)
        // or number -2. touchState 3 routes the release to DropSlot. The info panel is created
        // once and then refreshed with the new entry and position.
        if (PossessionScreen.HasMovedAway(tl))
        {
            if (this.sourceSlot.number >= 0 || this.sourceSlot.number == -2)
            {
            this.touchState = 3;
            if (this.panelInfo == null)
            {
                this.panelInfo = new PanelInfoScreen(this.sourceSlot, 0, tl.GetX(), tl.GetY());
                this.Manager.AddScreen(this.panelInfo);
            }
            else
            {
                this.panelInfo.Refresh(this.sourceSlot, tl.GetX(), tl.GetY());
                if (this.panelInfo.panelSprites[0] != null)
                {
                this.panelInfo.panelSprites[0].SetVisible(true);
                }
                if (this.panelInfo.panelSprites[1] != null)
                {
                this.panelInfo.panelSprites[1].SetVisible(true);
                }
                if (this.panelInfo.panelSprites[2] != null)
                {
                this.panelInfo.panelSprites[2].SetVisible(true);
                }
            }
            // The original slot sprite is hidden while its copy follows the finger. PickTarget
            // shows it again on release.
            if (this.sourceSlot.list == KittyBoxMenuScreen.ListKind.SET)
            {
                this.partyWindow.SetSlotVisible(this.sourceSlot, false);
            }
            else if (this.sourceSlot.list == KittyBoxMenuScreen.ListKind.BOX)
            {
                this.boxWindow.SetPageItemVisible(this.sourceSlot, false);
            }
            }
        }
        // A release without a drag counts as a tap: on the exchange button, on a kitty, or on an
        // item or seal.
        if ((tl.IsReleased() || tl.GetState() == Engine.TouchPoint.KIND.RELEASE) && this.touchState != 3)
        {
            this.touchState = 0;
            if (this.exchangeButton.Hit(tl, true))
            {
            // The confirm popup opens only when there is something to sell. It shows the current
            // total, locks the box grid and switches to mode 2.
            if (this.HasSellTarget())
            {
                Engine.Sound.QueueSe(1);
                int money = this.GetMoneyAll();
                this.boxWindow.touchLocked = true;
                this.popups[0].SetText(GameState.TextProvider.GetText("APPLE_SELECT_CHANGE", new object[]
                {
                money
                }));
                this.popups[0].visible = true;
                this.mode = 2;
                return;
            }
            }
            else if (this.sourceSlot.number >= 0 && this.sourceSlot.panel == PossessionScreen.PanelKind.Kitty)
            {
            Net.User.UserCharacterResponseDto userCharacterResponseDto = GameState.FindCharacterByDbId(this.sourceSlot.global_id);
            if (userCharacterResponseDto != null)
            {
                Engine.Sound.QueueSe(1);
                this.kittyDetail = new KittyDetailScreen(userCharacterResponseDto);
                if (this.sourceSlot.list == KittyBoxMenuScreen.ListKind.SET)
                {
                this.kittyDetail.SetRemoveMode();
                }
                else
                {
                this.kittyDetail.SetAddMode();
                }
                this.Manager.AddScreen(this.kittyDetail);
                this.boxWindow.touchActive = false;
                this.mode = 1;
                this.FrameCount = 0;
                return;
            }
            }
            else
            {
            // Items and seals both open ItemDetailScreen by their master id, in mode 4.
            if (this.sourceSlot.number >= 0 && this.sourceSlot.panel == PossessionScreen.PanelKind.Item)
            {
                Engine.Sound.QueueSe(1);
                this.itemDetail = new ItemDetailScreen(this.sourceSlot.id);
                this.Manager.AddScreen(this.itemDetail);
                this.boxWindow.touchActive = false;
                this.mode = 4;
                this.FrameCount = 0;
                return;
            }
            if (this.sourceSlot.number >= 0 && this.sourceSlot.panel == PossessionScreen.PanelKind.Sal)
            {
                Engine.Sound.QueueSe(1);
                this.itemDetail = new ItemDetailScreen(this.sourceSlot.id);
                this.Manager.AddScreen(this.itemDetail);
                this.boxWindow.touchActive = false;
                this.mode = 4;
                this.FrameCount = 0;
                return;
            }
            if (this.sourceSlot.number == -2)
            {
                return;
            }
            }
        }
        }
        else if (this.touchState == 3 && (tl.IsReleased() || tl.GetState() == Engine.TouchPoint.KIND.RELEASE))
        {
        this.DropSlot(tl);
        return;
        }
    }
    }
    else if (this.mode == 1)
    {
    // While an error message is shown, every touch waits for it to close.
    if (this.messageScreen != null)
    {
        if (this.messageScreen.IsExiting)
        {
        this.messageScreen = null;
        }
        return;
    }
    // The detail's add button first tries moving this kitty from the current box array into the
    // party. If the kitty is not in the box, it tries moving it from the party back to the box; if
    // neither applies, nothing happens. A null result closes the detail; otherwise the message
    // appears and the detail stays open. The touch is released so the press does not reach the
    // grid.
    if (this.kittyDetail.Hit("AddButton", Engine.TouchManager.GetFirstTouch()))
    {
        int gid = this.kittyDetail.Kitty.id;
        if (!this.PrepareAddToParty(gid) && !this.PrepareRemoveFromParty(gid))
        {
        return;
        }
        string text = this.SwapSlots();
        if (text == null)
        {
        this.kittyDetail.IsExiting = true;
        this.kittyDetail.IsActive = false;
        }
        else
        {
        this.messageScreen = new MessageScreen(text, PopupDialog.DialogType.OK, "common/popupwindow_02");
        Screens.ScreenManager.GetInstance().AddScreen(this.messageScreen);
        }
        Engine.TouchManager.ReleaseTouch();
        return;
    }
    // Once the kitty detail has closed, browse mode and box touches are restored.
    if (!this.kittyDetail.IsActive)
    {
        this.kittyDetail = null;
        this.boxWindow.touchActive = true;
        this.mode = 0;
        FooterScreen.GetInstance().SetBackButtonVisible(true);
        return;
    }
    }
    else if (this.mode == 4)
    {
    // Once the item detail has closed, browse mode and box touches are restored.
    if (!this.itemDetail.IsOpen)
    {
        this.itemDetail = null;
        this.boxWindow.touchActive = true;
        this.mode = 0;
        FooterScreen.GetInstance().SetBackButtonVisible(true);
        return;
    }
    }
    else if (this.mode == 2)
    {
    // Confirm popup. Buttons are read only while no request is running. YES starts the sale and
    // keeps the box locked with a cooldown of 3; NO hides the popup and returns to browse.
    if (this.connect == null)
    {
        if (this.popups[0].IsButtonPressed(PopupDialog.Button.YES))
        {
        Engine.Sound.QueueSe(1);
        this.Market();
        this.boxWindow.touchLocked = true;
        this.boxWindow.touchCooldown = 3;
        return;
        }
        if (this.popups[0].IsButtonPressed(PopupDialog.Button.NO))
        {
        Engine.Sound.QueueSe(1);
        this.boxWindow.touchLocked = false;
        this.popups[0].visible = false;
        this.mode = 0;
        return;
        }
    }
    }
    else if (this.mode == 3 && this.popups[1].IsButtonPressed(PopupDialog.Button.OK))
    {
    Engine.Sound.QueueSe(1);
    this.popups[1].visible = false;
    this.mode = 0;
    }
}
private bool PrepareRemoveFromParty(int gid)
{
    // Finds the party slot holding this kitty. The forward loop overwrites, so the last match
    // wins.
    int partyIndex = -1;
    for (int i = 0; i < this.partySlots.Length; i++)
    {
    if (this.partySlots[i].panel == PossessionScreen.PanelKind.Kitty && this.partySlots[i].global_id == gid)
    {
        partyIndex = i;
    }
    }
    if (partyIndex == -1)
    {
    return false;
    }
    int boxIndex = -1;
    // The reverse loop overwrites, so boxIndex ends at the lowest empty box entry. For example,
    // with empty entries at 7 and 12 it ends at 7. With none empty it falls back to 0.
    for (int i = this.activeSlots.Length - 1; i >= 0; i--)
    {
    if (this.activeSlots[i].panel == PossessionScreen.PanelKind.None)
    {
        boxIndex = i;
    }
    }
    if (boxIndex == -1)
    {
    boxIndex = 0;
    }
    // With a box source and a party target, SwapSlots puts the empty box entry into the party and
    // the party kitty into the box.
    this.targetSlot = this.partySlots[partyIndex];
    this.sourceSlot = this.activeSlots[boxIndex];
    return true;
}
private bool PrepareAddToParty(int gid)
{
    // Finds the box entry holding this kitty in the current tab's array. The last match wins.
    int boxIndex = -1;
    for (int i = 0; i < this.activeSlots.Length; i++)
    {
    if (this.activeSlots[i].panel == PossessionScreen.PanelKind.Kitty && this.activeSlots[i].global_id == gid)
    {
        boxIndex = i;
    }
    }
    if (boxIndex == -1)
    {
    return false;
    }
    int partyIndex = -1;
    // Picks the lowest empty party slot, or slot 0 when all four are filled.
    for (int i = this.partySlots.Length - 1; i >= 0; i--)
    {
    if (this.partySlots[i].panel == PossessionScreen.PanelKind.None)
    {
        partyIndex = i;
    }
    }
    if (partyIndex == -1)
    {
    partyIndex = 0;
    }
    this.targetSlot = this.partySlots[partyIndex];
    this.sourceSlot = this.activeSlots[boxIndex];
    return true;
}
/// <summary>
/// PickTarget must run first because SwapSlots reads targetSlot. Any refusal message returned by
/// SwapSlots is dropped for drags.
/// </summary>
private void DropSlot(Engine.TouchPoint tl)
{
    this.PickTarget(tl);
    this.SwapSlots();
}
private string SwapSlots()
{
    // Can returns null when the move is allowed, or else the text of the first rule it breaks.
    string text = this.Can();
    if (text == null)
    {
    // A party source is swapped here. Party to party exchanges two positions. Party to box puts
    // the source into the box position and the target into the party, and rewrites list on both so
    // each entry matches the array it now sits in. Each branch also rewrites indexInPanel so
    // stored entries match their new positions.
    if (this.sourceSlot.list == KittyBoxMenuScreen.ListKind.SET)
    {
        if (this.targetSlot.list == KittyBoxMenuScreen.ListKind.SET)
        {
        this.partySlots[this.targetSlot.indexInPanel] = this.sourceSlot;
        this.partySlots[this.sourceSlot.indexInPanel] = this.targetSlot;
        this.partySlots[this.targetSlot.indexInPanel].indexInPanel = this.targetSlot.indexInPanel;
        this.partySlots[this.sourceSlot.indexInPanel].indexInPanel = this.sourceSlot.indexInPanel;
        }
        else if (this.targetSlot.list == KittyBoxMenuScreen.ListKind.BOX)
        {
        this.activeSlots[this.targetSlot.indexInPanel] = this.sourceSlot;
        this.partySlots[this.sourceSlot.indexInPanel] = this.targetSlot;
        this.activeSlots[this.targetSlot.indexInPanel].indexInPanel = this.targetSlot.indexInPanel;
        this.partySlots[this.sourceSlot.indexInPanel].indexInPanel = this.sourceSlot.indexInPanel;
        this.activeSlots[this.targetSlot.indexInPanel].list = this.targetSlot.list;
        this.partySlots[this.sourceSlot.indexInPanel].list = this.sourceSlot.list;
        }
    }
    // A second chain of checks follows, and the first one that matches yields its message. Box
    // sources are swapped only when none match. Box to party moves the box entry into the party
    // and the party entry into the box; box to box exchanges two positions in the current tab.
    if (this.targetSlot.list == KittyBoxMenuScreen.ListKind.NONE)
    {
        text = GameState.TextProvider.GetText("SELL_EXCHANGE_ERROR_12", new object[0]);
    }
    else if (this.targetSlot.list == KittyBoxMenuScreen.ListKind.SET && this.sourceSlot.useparty)
    {
        text = GameState.TextProvider.GetText("SELL_EXCHANGE_ERROR_13", new object[0]);
    }
    else if (this.sourceSlot.list == KittyBoxMenuScreen.ListKind.BOX && this.targetSlot.list == KittyBoxMenuScreen.ListKind.SET && GameState.IsKittyFavorite(this.sourceSlot.global_id))
    {
        text = GameState.TextProvider.GetText("SELL_EXCHANGE_ERROR_14", new object[0]);
    }
    else if (this.sourceSlot.list == KittyBoxMenuScreen.ListKind.SET && GameState.IsKittyFavorite(this.targetSlot.global_id))
    {
        text = GameState.TextProvider.GetText("SELL_EXCHANGE_ERROR_15", new object[0]);
    }
    else if (this.sourceSlot.list == KittyBoxMenuScreen.ListKind.BOX)
    {
        if (this.targetSlot.list == KittyBoxMenuScreen.ListKind.SET)
        {
        this.partySlots[this.targetSlot.indexInPanel] = this.sourceSlot;
        this.activeSlots[this.sourceSlot.indexInPanel] = this.targetSlot;
        this.partySlots[this.targetSlot.indexInPanel].indexInPanel = this.targetSlot.indexInPanel;
        this.activeSlots[this.sourceSlot.indexInPanel].indexInPanel = this.sourceSlot.indexInPanel;
        this.partySlots[this.targetSlot.indexInPanel].list = this.targetSlot.list;
        this.activeSlots[this.sourceSlot.indexInPanel].list = this.sourceSlot.list;
        }
        else if (this.targetSlot.list == KittyBoxMenuScreen.ListKind.BOX)
        {
        this.activeSlots[this.targetSlot.indexInPanel] = this.sourceSlot;
        this.activeSlots[this.sourceSlot.indexInPanel] = this.targetSlot;
        this.activeSlots[this.targetSlot.indexInPanel].indexInPanel = this.targetSlot.indexInPanel;
        this.activeSlots[this.sourceSlot.indexInPanel].indexInPanel = this.sourceSlot.indexInPanel;
        }
    }
    }
    // Redraws whichever grids were involved, using the list values held by sourceSlot and
    // targetSlot themselves. When only one index is highlighted, -99 is passed as the second
    // index.
    if (this.sourceSlot.list != KittyBoxMenuScreen.ListKind.BOX && this.targetSlot.list != KittyBoxMenuScreen.ListKind.BOX)
    {
    this.partyWindow.BuildSlotsWithChoices(this.partySlots, 4, this.partyWindow.OriginX, this.partyWindow.OriginY, this.sourceSlot.indexInPanel, this.targetSlot.indexInPanel);
    }
    else if (this.sourceSlot.list == KittyBoxMenuScreen.ListKind.BOX && this.targetSlot.list == KittyBoxMenuScreen.ListKind.BOX)
    {
    this.boxWindow.ShowPage(this.boxWindow.currentPage, this.activeSlots, this.sourceSlot.indexInPanel, this.targetSlot.indexInPanel);
    }
    else if (this.sourceSlot.list == KittyBoxMenuScreen.ListKind.BOX)
    {
    this.boxWindow.ShowPage(this.boxWindow.currentPage, this.activeSlots, this.sourceSlot.indexInPanel, -99);
    this.partyWindow.BuildSlotsWithChoices(this.partySlots, 4, this.partyWindow.OriginX, this.partyWindow.OriginY, this.targetSlot.indexInPanel, -99);
    }
    else if (this.targetSlot.list == KittyBoxMenuScreen.ListKind.BOX)
    {
    this.boxWindow.ShowPage(this.boxWindow.currentPage, this.activeSlots, this.targetSlot.indexInPanel, -99);
    this.partyWindow.BuildSlotsWithChoices(this.partySlots, 4, this.partyWindow.OriginX, this.partyWindow.OriginY, this.sourceSlot.indexInPanel, -99);
    }
    // Both selections are reset after every attempt, so later releases do not reuse stale entries.
    this.sourceSlot.ResetFully();
    this.targetSlot.ResetFully();
    return text;
}
private string Can()
{
    // Rules are checked in order and the first match is returned, so reordering them changes which
    // message the user sees. A drop onto no slot fails first.
    if (this.targetSlot.list == KittyBoxMenuScreen.ListKind.NONE)
    {
    return GameState.TextProvider.GetText("SELL_EXCHANGE_ERROR_1", new object[0]);
    }
    // A kitty with useparty cannot go into party slots 0 to 2.
    if (this.targetSlot.list == KittyBoxMenuScreen.ListKind.SET && this.sourceSlot.useparty && this.targetSlot.indexInPanel < 3)
    {
    return GameState.TextProvider.GetText("SELL_EXCHANGE_ERROR_2", new object[0]);
    }
    if (this.sourceSlot.list == KittyBoxMenuScreen.ListKind.SET && this.targetSlot.useparty && this.sourceSlot.indexInPanel != 4)
    {
    return GameState.TextProvider.GetText("SELL_EXCHANGE_ERROR_3", new object[0]);
    }
    // These rules compare activeSlots by reference to find the open tab. On each tab, entries of
    // another kind cannot be dropped into the box, and a box entry cannot be swapped with a party
    // entry of a kind that tab does not hold. For example, on the kitty tab a party item dropped
    // on the box fails.
    if (this.panel_box_data_kitty == this.activeSlots && (this.sourceSlot.panel == PossessionScreen.PanelKind.Item || this.sourceSlot.panel == PossessionScreen.PanelKind.Sal) && this.targetSlot.list == KittyBoxMenuScreen.ListKind.BOX)
    {
    return GameState.TextProvider.GetText("BOX_PUBLIC_ERROR", new object[0]);
    }
    if (this.panel_box_data_kitty == this.activeSlots && this.sourceSlot.panel == PossessionScreen.PanelKind.Kitty && (this.targetSlot.panel == PossessionScreen.PanelKind.Item || this.targetSlot.panel == PossessionScreen.PanelKind.Sal) && this.sourceSlot.list == KittyBoxMenuScreen.ListKind.BOX && this.targetSlot.list == KittyBoxMenuScreen.ListKind.SET)
    {
    return GameState.TextProvider.GetText("BOX_PUBLIC_ERROR", new object[0]);
    }
    if (this.panel_box_data_item == this.activeSlots && (this.sourceSlot.panel == PossessionScreen.PanelKind.Kitty || this.sourceSlot.panel == PossessionScreen.PanelKind.Sal) && this.targetSlot.list == KittyBoxMenuScreen.ListKind.BOX)
    {
    return GameState.TextProvider.GetText("BOX_PUBLIC_ERROR", new object[0]);
    }
    if (this.panel_box_data_item == this.activeSlots && (this.targetSlot.panel == PossessionScreen.PanelKind.Kitty || this.targetSlot.panel == PossessionScreen.PanelKind.Sal) && this.sourceSlot.list == KittyBoxMenuScreen.ListKind.BOX && this.targetSlot.list == KittyBoxMenuScreen.ListKind.SET)
    {
    return GameState.TextProvider.GetText("BOX_PUBLIC_ERROR", new object[0]);
    }
    if (this.panel_box_data_seal == this.activeSlots && (this.sourceSlot.panel == PossessionScreen.PanelKind.Kitty || this.sourceSlot.panel == PossessionScreen.PanelKind.Item) && this.targetSlot.list == KittyBoxMenuScreen.ListKind.BOX)
    {
    return GameState.TextProvider.GetText("BOX_PUBLIC_ERROR", new object[0]);
    }
    if (this.panel_box_data_seal == this.activeSlots && (this.targetSlot.panel == PossessionScreen.PanelKind.Kitty || this.targetSlot.panel == PossessionScreen.PanelKind.Item) && this.sourceSlot.list == KittyBoxMenuScreen.ListKind.BOX && this.targetSlot.list == KittyBoxMenuScreen.ListKind.SET)
    {
    return GameState.TextProvider.GetText("BOX_PUBLIC_ERROR", new object[0]);
    }
    // Only applies when the source position is 4.
    if (this.sourceSlot.panel == PossessionScreen.PanelKind.Kitty && (this.targetSlot.panel == PossessionScreen.PanelKind.Item || this.targetSlot.panel == PossessionScreen.PanelKind.Sal) && this.sourceSlot.indexInPanel == 4)
    {
    return GameState.TextProvider.GetText("SELL_EXCHANGE_ERROR_8", new object[0]);
    }
    // A number -2 slot (panel Extra1) cannot be dropped into the box.
    if (this.sourceSlot.panel == PossessionScreen.PanelKind.Extra1 && this.targetSlot.list == KittyBoxMenuScreen.ListKind.BOX)
    {
    return GameState.TextProvider.GetText("SELL_EXCHANGE_ERROR_9", new object[0]);
    }
    // Favorite kitties cannot enter the party, and a party entry cannot be dropped onto a
    // favorite.
    if (this.sourceSlot.list == KittyBoxMenuScreen.ListKind.BOX && this.targetSlot.list == KittyBoxMenuScreen.ListKind.SET && GameState.IsKittyFavorite(this.sourceSlot.global_id))
    {
    return GameState.TextProvider.GetText("SELL_EXCHANGE_ERROR_10", new object[0]);
    }
    if (this.sourceSlot.list == KittyBoxMenuScreen.ListKind.SET && GameState.IsKittyFavorite(this.targetSlot.global_id))
    {
    return GameState.TextProvider.GetText("SELL_EXCHANGE_ERROR_11", new object[0]);
    }
    // A seal in use from the box cannot enter the party. This rule shares its message with the
    // Extra1 rule.
    if (this.sourceSlot.panel == PossessionScreen.PanelKind.Sal && this.sourceSlot.list == KittyBoxMenuScreen.ListKind.BOX && this.targetSlot.list == KittyBoxMenuScreen.ListKind.SET && this.sourceSlot.useparty)
    {
    return GameState.TextProvider.GetText("SELL_EXCHANGE_ERROR_9", new object[0]);
    }
    return null;
}
private void PickTarget(Engine.TouchPoint tl)
{
    // Ends the drag and shows the source sprite again. It also hides the box's noGetIcon and the
    // party selection frame before the target is found.
    this.touchState = 0;
    if (this.sourceSlot.list == KittyBoxMenuScreen.ListKind.BOX)
    {
    this.boxWindow.SetPageItemVisible(this.sourceSlot, true);
    }
    else if (this.sourceSlot.list == KittyBoxMenuScreen.ListKind.SET)
    {
    this.partyWindow.SetSlotVisible(this.sourceSlot, true);
    }
    this.boxWindow.noGetIcon.SetVisible(false);
    this.partyWindow.SelectionFrame.SetVisible(false);
    int bw_ = 4;
    int bh_ = 2;
    KittyBoxScreen bl = this.boxWindow;
    PartySelectScreen bsw = this.partyWindow;
    // Same [index, kind] test as on press. A release over no slot resets targetSlot, which makes
    // Can fail with its first rule.
    if (ExchangeScreen.HitTestSlot(tl, bw_, bh_, bl, bsw)[1] == 1)
    {
    this.targetSlot = this.activeSlots[ExchangeScreen.HitTestSlot(tl, bw_, bh_, bl, bsw)[0]];
    return;
    }
    if (ExchangeScreen.HitTestSlot(tl, bw_, bh_, bl, bsw)[1] == 0)
    {
    this.targetSlot = this.partySlots[ExchangeScreen.HitTestSlot(tl, bw_, bh_, bl, bsw)[0]];
    return;
    }
    this.targetSlot.ResetFully();
}
private void Market()
{
    // Builds one sale request per party kitty, using the id of the character found by global_id.
    List<Net.Character.SaleResultCharacterRequestDto> list = new List<Net.Character.SaleResultCharacterRequestDto>();
    for (int i = 0; i < this.partySlots.Length; i++)
    {
    if (this.partySlots[i].panel == PossessionScreen.PanelKind.Kitty)
    {
        Net.User.UserCharacterResponseDto userCharacterResponseDto = GameState.FindCharacterByDbId(this.partySlots[i].global_id);
        Net.Character.SaleResultCharacterRequestDto saleResultCharacterRequestDto = new Net.Character.SaleResultCharacterRequestDto();
        saleResultCharacterRequestDto.userCharacterId = userCharacterResponseDto.id;
        list.Add(saleResultCharacterRequestDto);
    }
    }
    // Items and seals in the party are sent by item_id.
    List<Net.Item.SaleItemRequestDto> list2 = new List<Net.Item.SaleItemRequestDto>();
    for (int j = 0; j < this.partySlots.Length; j++)
    {
    if (this.partySlots[j].panel == PossessionScreen.PanelKind.Item || this.partySlots[j].panel == PossessionScreen.PanelKind.Sal)
    {
        Net.Item.SaleItemRequestDto saleItemRequestDto = new Net.Item.SaleItemRequestDto();
        saleItemRequestDto.userItemId = this.partySlots[j].item_id;
        list2.Add(saleItemRequestDto);
    }
    }
    // The request runs inside a LoadingScreen; Update finishes the sale once it reports success.
    this.connect = new LoadingScreen(new SaleResult(list, list2), null, true);
    this.Manager.AddScreen(this.connect);
}
private void OnMarketConnectFinish()
{
    // Called after success: removes the sold entries, swaps the confirm popup for the result
    // popup, and waits in mode 3 for OK.
    this.GetMoneyAll();
    this.RemoveList();
    this.popups[0].visible = false;
    this.popups[1].visible = true;
    this.mode = 3;
}
private void RemoveList()
{
    // Deletes each sold party entry from GameState, then clears its slot to None with number -1
    // and rebuilds the party grid highlighting that slot.
    for (int i = 0; i < this.partySlots.Length; i++)
    {
    if (this.partySlots[i].panel == PossessionScreen.PanelKind.Kitty)
    {
        GameState.RemoveCharacterByDbId(this.partySlots[i].global_id);
        this.partySlots[i].panel = PossessionScreen.PanelKind.None;
        this.partySlots[i].number = -1;
        this.partyWindow.BuildSlotsWithChoices(this.partySlots, 4, this.partyWindow.OriginX, this.partyWindow.OriginY, i, -99);
    }
    else if (this.partySlots[i].panel == PossessionScreen.PanelKind.Item || this.partySlots[i].panel == PossessionScreen.PanelKind.Sal)
    {
        GameState.RemoveItemByUserItemId(this.partySlots[i].global_id);
        this.partySlots[i].panel = PossessionScreen.PanelKind.None;
        this.partySlots[i].number = -1;
        this.partyWindow.BuildSlotsWithChoices(this.partySlots, 4, this.partyWindow.OriginX, this.partyWindow.OriginY, i, -99);
    }
    }
}
private int GetMoneyAll()
{
    // Sums sale money for the party. A kitty adds its status SaleMoney. An item or seal is matched
    // to its user item by global_id, then every entry in the key item, parts and decoseal master
    // lists whose itemId matches adds its saleGivingGameMoney. For example, a kitty worth 300 plus
    // an item whose itemId appears once in the parts list at 50 gives 350.
    int total = 0;
    for (int i = 0; i < this.partySlots.Length; i++)
    {
    if (this.partySlots[i].panel == PossessionScreen.PanelKind.Kitty)
    {
        total += GameState.GetCharacterStatusByGid(this.partySlots[i].global_id).SaleMoney;
    }
    if (this.partySlots[i].panel == PossessionScreen.PanelKind.Item || this.partySlots[i].panel == PossessionScreen.PanelKind.Sal)
    {
        for (int j = 0; j < GameState.user.userItemList.Count; j++)
        {
        if (this.partySlots[i].global_id == GameState.user.userItemList[j].id)
        {
            for (int k = 0; k < MasterDataCache.data.masterKeyItemList.Count; k++)
            {
            if (MasterDataCache.data.masterKeyItemList[k].itemId == GameState.user.userItemList[j].itemId)
            {
                total += MasterDataCache.data.masterKeyItemList[k].saleGivingGameMoney;
            }
            }
            for (int k = 0; k < MasterDataCache.data.masterCharacterPartsList.Count; k++)
            {
            if (MasterDataCache.data.masterCharacterPartsList[k].itemId == GameState.user.userItemList[j].itemId)
            {
                total += MasterDataCache.data.masterCharacterPartsList[k].saleGivingGameMoney;
            }
            }
            for (int k = 0; k < MasterDataCache.data.masterDecosealList.Count; k++)
            {
            if (MasterDataCache.data.masterDecosealList[k].itemId == GameState.user.userItemList[j].itemId)
            {
                total += MasterDataCache.data.masterDecosealList[k].saleGivingGameMoney;
            }
            }
        }
        }
    }
    }
    return total;
}
/**
 * 描画
 * @param gameTime
 */
public override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
{
    // Draws this screen's own sprites, including the button and popups, inside a default sprite
    // batch scope.
    using (new Engine.SpriteBatchScope(Engine.SpriteBatchScope.DrawMode2.DEFAULT))
    {
    this.SpriteGroup.Draw(this.Manager.SpriteBatch);
    }
}
/**
 * タッチされたスロットの判定
 * @param tl Touchオブジェクト
 * @param w_ ウィンドウの横マス数
 * @param h_ ウィンドウの縦マス数
 * @param bl ボックスウィンドウ
 * @param bsw パーティウィンドウ
 */
public static int[] HitTestSlot(Engine.TouchPoint tl, int w_, int h_, KittyBoxScreen bl, PartySelectScreen bsw)
{
    // Returns [index, kind], where kind is 0 for party, 1 for box and -1 for a miss. Party slots
    // are tested first, so they win where they overlap the box.
    int[] array = new int[2];
    array[0] = -1;
    array[1] = -1;
    for (int i = 0; i < 4; i++)
    {
    if (bsw.SlotSprites[i][0].Hit(tl, true))
    {
        array[0] = i;
        array[1] = 0;
        return array;
    }
    }
    // Only the w_ times h_ on-screen box sprites are tested. The stop check counts 8 slots per
    // page, which equals 4 times 2. The returned index is absolute; for example, page 2 with
    // sprite 3 hit gives 3 + 8 × 2 = 19. The loop stops with a miss once the page runs past the
    // sprite count.
    for (int j = 0; j < w_ * h_; j++)
    {
    int slotIndex = j + 8 * bl.currentPage;
    if (slotIndex >= bl.KittySprites.Length)
    {
        array[0] = -1;
        array[1] = -1;
        break;
    }
    if (bl.KittySprites[j][0].Hit(tl, true))
    {
        array[0] = j + w_ * h_ * bl.currentPage;
        array[1] = 1;
        return array;
    }
    }
    return array;
}
}
}
