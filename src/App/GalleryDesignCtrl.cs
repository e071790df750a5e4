/*
 * Three scenes, each building its UI as sprites in its own SpriteGroup, adding a footer screen
 * when activated and removing it when deactivated. FriendsStageScreen and MarketGridScreen show
 * one page of items as buttons in a two-column grid. Each LayoutPage call removes the previous
 * page's sprites and rebuilds them, and GetItemIndexAt turns a tapped slot back into an item index
 * with the same page arithmetic. MarketGridScreen can also start a server request through the
 * footer when its optional button is tapped. PageIndicatorScreen draws either a numbered pager
 * with arrows or rows of dot markers with a highlighted current page.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Engine;
namespace App{
class FriendsStageScreen : SceneBase{
/// <summary>
/// Arrays are indexed by global item index across all pages, so the item in slot i on page p is at
/// i+6*p. count is the total number of items, and x,y is the grid's centre before the Position
/// shift.
/// </summary>
public struct PageData{
public int count;
public string[] itemNames;
public string[] subtitles;
public bool[] enabledFlags;
public int x;
public int y;
public int num_friends;
public int newStageCount;
public bool present;
}
private PageData bData;
private int xOffset;
private int yOffset;
private Sprite spr_friends_new;
private Sprite spr_stage_new;
private Point Position;
private int buttonWidth=300;
private int buttonHeight=80;
private int space=10;
private readonly Sprite[] buttons=new Sprite[6];
private readonly Sprite[] labels=new Sprite[6];
private readonly Sprite[] images=new Sprite[6];
/// <summary>
/// When no enabledFlags are given, every item is enabled, sized from itemNames, so itemNames must
/// be set in that case. The x,y offset is stored and applied to all sprites at the end of each
/// LayoutPage.
/// </summary>
public FriendsStageScreen(PageData bData_,int x=0,int y=0){
bData=bData_;
if(bData.enabledFlags==null){
bData.enabledFlags=new bool[bData.itemNames.Length];
for(int i=0;i<bData.itemNames.Length;i++){
bData.enabledFlags[i]=true;
}
}
Position=new Point(x,y);
}
public override void Activate(){
base.Activate();
ScreenManager.AddScreen(FooterScreen.CreateInstance(this));
LayoutPage(0);
}
public override void Deactivate(){
base.Deactivate();
ScreenManager.RemoveScreen(FooterScreen.CreateInstance(this));
}
public override void Update(GameTime gameTime,bool otherScreenHasFocus,bool coveredByOtherScreen){
// Passes false in place of coveredByOtherScreen, so the base update is never told this screen is
// covered.
base.Update(gameTime,otherScreenHasFocus,false);
}
public override void Touch(TouchPoint tl,int Count){
}
public override void Draw(GameTime gameTime){
using(new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT)){
SpriteGroup.Draw(ScreenManager.SpriteBatch);
}
}
/// <summary>
/// Returns the global index of the first slot hit by a quick tap, or -1 for no quick tap, no hit,
/// an index at or past count, or a disabled item. For example, page 1 slot 2 gives 8, which becomes
/// -1 when count is 8. LayoutPage must have run first so every slot holds a sprite.
/// </summary>
public int GetItemIndexAt(TouchPoint tl,int pageNumber_){
int ret=-1;
if(!tl.IsQuickTap(36))return -1;
for(int i=0;i<6;++i){
if(buttons[i].Hit(tl,true)){
ret=i+6*pageNumber_;
if(bData.count<=ret){
ret=-1;
}
else if(!bData.enabledFlags[i+6*pageNumber_]){
ret=-1;
}
return ret;
}
}
return ret;
}
/// <summary>
/// Rebuilds all six slots for the page. Slot i shows item i+page*6 while i &lt; count-page*6, and
/// otherwise gets hidden placeholders. Columns are 310 apart centred on bData.x (x-155, x+155), and
/// rows are 90 apart starting at bData.y-135 (-135, -45, +45).
/// </summary>
public void LayoutPage(int page){
xOffset=0;
yOffset=0;
SpriteGroup.Remove(spr_stage_new);
SpriteGroup.Remove(spr_friends_new);
for(int i=0;i<6;i++){
SpriteGroup.Remove(buttons[i]);
SpriteGroup.Remove(labels[i]);
SpriteGroup.Remove(images[i]);
if(i<bData.count-page*6){
buttons[i]=SpriteGroup.AddWindow("anywhay/blank",buttonWidth,buttonHeight).SetPosition(bData.x+(buttonWidth+space)*xOffset-(buttonWidth+space)/2,bData.y+(buttonHeight+space)*yOffset-(buttonHeight+space)*3/2).SetLayer(0.5f);
images[i]=SpriteGroup.AddSprite(bData.itemNames[i+page*6],0,0).SetPosition(buttons[i].x,buttons[i].y).SetLayer(0.51f);
labels[i]=SpriteGroup.AddText(bData.subtitles[i+page*6],0,0).SetPosition(buttons[i].x,buttons[i].y).SetLayer(0.52f);
// Disabled items stay on screen but are tinted dark gray. GetItemIndexAt rejects them and the
// tutorial flash below skips them.
if(!bData.enabledFlags[i+page*6]){
images[i].SetColor(Color.DarkGray);
labels[i].SetColor(Color.DarkGray);
}
}
else{
// Placeholders leave out the centring offsets and are hidden, but they still occupy the slot so
// Remove and Hit have a sprite to work on.
buttons[i]=SpriteGroup.AddWindow("anywhay/blank",buttonWidth,buttonHeight).SetPosition(bData.x+(buttonWidth+space)*xOffset,bData.y+(buttonHeight+space)*yOffset).SetLayer(0.5f).SetVisible(false);
images[i]=SpriteGroup.AddSprite("anywhay/blank",0,0).SetPosition(buttons[i].x,buttons[i].y).SetLayer(0.51f).SetVisible(false);
labels[i]=SpriteGroup.AddText(string.Empty,0,0).SetPosition(buttons[i].x,buttons[i].y).SetLayer(0.52f).SetVisible(false);
}
if(buttons[i]!=null)buttons[i].SetButton(true);
if(labels[i]!=null)labels[i].SetButton(true);
if(images[i]!=null)images[i].SetButton(true);
// Two columns per row: after the second column xOffset resets and the row advances.
xOffset++;
if(xOffset>=2){
xOffset=0;
yOffset++;
}
}
// Counts enabled items across all pages, not just this one.
int sum=0;
for(int i=0;i<bData.enabledFlags.Length;i++){
if(bData.enabledFlags[i]){
sum++;
}
}
// When exactly one item is enabled and the tutorial can run, every slot whose image is not dark
// gray gets alternating 15-unit White and Black ColorFlash effects wrapped in Anime.無限. Hidden
// placeholders are included because their color is never set to dark gray.
if(sum==1){
if(Tutorial.CanRunTutorial()){
for(int i=0;i<buttons.Length;i++){
if(!images[i].GetColor().Equals(Color.DarkGray)){
Anime.Add(buttons[i],new Anime.AnimeEffect[]{new Anime.無限(new Anime.AnimeEffect[]{new Anime.ColorFlash(15,Color.White),new Anime.ColorFlash(15,Color.Black)})});
Anime.Add(images[i],new Anime.AnimeEffect[]{new Anime.無限(new Anime.AnimeEffect[]{new Anime.ColorFlash(15,Color.White),new Anime.ColorFlash(15,Color.Black)})});
Anime.Add(labels[i],new Anime.AnimeEffect[]{new Anime.無限(new Anime.AnimeEffect[]{new Anime.ColorFlash(15,Color.White),new Anime.ColorFlash(15,Color.Black)})});
}
}
}
}
// The "new" markers were removed above and are recreated only on page 0, at fixed offsets, when
// newStageCount is positive or present is set.
if(page==0){
if(bData.newStageCount>0){
spr_stage_new=SpriteGroup.AddSprite("stage/stage_txt_new",0,0).Move(-270,-74).SetLayer(1);
}
if(bData.present){
spr_friends_new=SpriteGroup.AddSprite("stage/stage_txt_new",0,0).Move(39,-164).SetLayer(1);
}
}
// Shifts every sprite in the group by the constructor's x,y. Sprites removed and recreated above
// receive the shift fresh, so repeated layouts don't add it up for them.
foreach(Sprite sp in SpriteGroup.Sprites){
sp.Move(Position.X,Position.Y);
}
}
}
class MarketGridScreen: SceneBase{
/// <summary>
/// Arrays are parallel by global item index, i+pageSize*page. primaryColor and secondaryColor need
/// at least three entries, read as RGB in the constructor. bg_fl[0] is the icon background image
/// and bg_fl[1] the icon frame.
/// </summary>
public struct MarketGridData{
public int count;
public string[] itemNames;
public string[] buttonGrpOverDraw;
public IMAGE_STYLE ImageStyle;
public string[] nameTexts;
public string[] priceTexts;
public int[] primaryColor;
public int[] secondaryColor;
public int x;
public int y;
public string badgeText;
public int[] itemid;
public string[] bg_fl;
public bool hide;
public int pageSize;
}
public enum IMAGE_STYLE : int{
NORMAL=0,
MARKET_JAPANESE =1,
MARKET_ENGLISH =2,
}
public const int NormalStyle=0;
public const int JapaneseStyle=1;
public const int EnglishStyle=2;
private MarketGridData bData;
private Sprite hideButton;
/// <summary>
/// Set when the optional button starts a request and cleared when the footer's close area is
/// tapped; while set, further taps on the button are ignored.
/// </summary>
public bool hideRequested;
private Color nameColor;
private Color priceColor;
private int xOffset;
private int yOffset;
private int xAdd;
private int yAdd;
private int pageSize;
private int buttonWidth=300;
private int buttonHeight=80;
private int space_x=10;
private int space_y=5;
private readonly Sprite[] buttons=new Sprite[6];
private readonly Sprite[] nameLabels=new Sprite[6];
private readonly Sprite[] icons=new Sprite[6];
private readonly Sprite[] nameGrapOverDraw = new Sprite[6];
private readonly Sprite[] iconBackgrounds=new Sprite[6];
private readonly Sprite[] iconFrames=new Sprite[6];
private readonly Sprite[] badges=new Sprite[6];
private readonly Sprite[] priceLabels=new Sprite[6];
/// <summary>
/// Name and price colors and pageSize are fixed here; later LayoutPage calls don't change them. A
/// pageSize of 4 makes buttons 104 tall and moves the grid down by 80, giving a row pitch of 109
/// instead of 85.
/// </summary>
public MarketGridScreen(MarketGridData bData_){
bData=bData_;
nameColor=new Color(bData.primaryColor[0],bData.primaryColor[1],bData.primaryColor[2]);
priceColor=new Color(bData.secondaryColor[0],bData.secondaryColor[1],bData.secondaryColor[2]);
pageSize=bData.pageSize;
if(pageSize==4){
buttonHeight=104;
yAdd=80;
}
}
public override void Activate(){
base.Activate();
ScreenManager.AddScreen(FooterScreen.CreateInstance(this));
LayoutPage(0,bData);
// The optional button exists only when hide is set, so SetHideButtonVisible does nothing
// otherwise.
if(bData.hide){
hideButton=SpriteGroup.AddSprite("common/button_blank_yellow_large2",0,0).SetPosition(-180,-165);
}
}
public void SetHideButtonVisible(bool value){
if(hideButton==null)return;
hideButton.SetVisible(value);
}
public override void Deactivate(){
base.Deactivate();
ScreenManager.RemoveScreen(FooterScreen.CreateInstance(this));
}
public override void Update(GameTime gameTime,bool otherScreenHasFocus,bool coveredByOtherScreen){
base.Update(gameTime,otherScreenHasFocus,false);
}
/// <summary>
/// The footer check comes first: a touch on the visible close area plays sound 2, stops the running
/// request and clears hideRequested. Only otherwise can a quick tap on the visible button start the
/// payment request.
/// </summary>
public override void Touch(TouchPoint tl,int Count){
if(FooterScreen.GetInstance().IsCloseButtonVisible() && FooterScreen.GetInstance().IsTouchBlocked(tl)){
Sound.QueueSe(2);
FooterScreen.GetInstance().StopServerRequest();
hideRequested=false;
}
else if(tl.IsQuickTap(36)){
if(hideButton!=null && hideButton.visible && !hideRequested && hideButton.Hit(tl,true)){
hideRequested=true;
OpenPaymentPage();
}
}
}
public override void Draw(GameTime gameTime){
using(new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT)){
SpriteGroup.Draw(ScreenManager.SpriteBatch);
}
}
/// <summary>
/// Unlike the other grid, this takes any hit rather than only quick taps, and it has no enabled
/// flags. For example, with pageSize 4, page 2 slot 1 gives 9, and -1 when count is 9 or less.
/// </summary>
public int GetItemIndexAt(TouchPoint tl,int pageNumber_){
int ret=-1;
for(int i=0;i<pageSize;++i){
if(buttons[i].Hit(tl,true)){
ret=i+pageSize*pageNumber_;
if(bData.count<=ret){
ret=-1;
}
return ret;
}
}
return ret;
}
/// <summary>
/// Replaces the stored data with the given data, so new item contents show without building a new
/// screen.
/// </summary>
public void LayoutPage(int page,MarketGridData bData_){
bData=bData_;
xOffset=0;
yOffset=0;
for(int i=0;i<pageSize;i++){
SpriteGroup.Remove(buttons[i]);
SpriteGroup.Remove(nameLabels[i]);
SpriteGroup.Remove(priceLabels[i]);
SpriteGroup.Remove(icons[i]);
SpriteGroup.Remove(nameGrapOverDraw[i]);
SpriteGroup.Remove(iconBackgrounds[i]);
SpriteGroup.Remove(iconFrames[i]);
SpriteGroup.Remove(badges[i]);
// Slot i is filled while i < count-page*pageSize. With the default height 80 the row pitch is 85
// and rows start at bData.y-127 (85*3/2 in integer division). Columns sit at bData.x-155 and +155.
if(i<bData.count-page*pageSize){
// English style: the button window itself uses the item's image, and the icon is blank.
if(bData.ImageStyle==IMAGE_STYLE.MARKET_ENGLISH){
buttons[i]=SpriteGroup.AddWindow(bData.itemNames[i+page*pageSize],buttonWidth,buttonHeight).SetPosition(bData.x+(buttonWidth+space_x)*xOffset-(buttonWidth+space_x)/2+xAdd,bData.y+(buttonHeight+space_y)*yOffset-(buttonHeight+space_y)*3/2+yAdd).SetLayer(0.5f);
nameLabels[i]=SpriteGroup.AddText(bData.nameTexts[i+page*pageSize],0,0).SetScale(0.7f).SetPosition(buttons[i].x+43+20,buttons[i].y-10).SetLayer(0.51f).SetOrigin(Sprite.Anchor.MiddleRight).SetColor(nameColor);
priceLabels[i]=SpriteGroup.AddText(bData.priceTexts[i+page*pageSize],0,0).SetPosition(buttons[i].x+95,buttons[i].y+16).SetLayer(0.51f).SetOrigin(Sprite.Anchor.MiddleRight).SetColor(priceColor).SetScale(0.7f);
iconBackgrounds[i]=SpriteGroup.AddSprite(bData.bg_fl[0],0,0).SetPosition(buttons[i].x-buttons[i].W/2+40+10,buttons[i].y).SetLayer(0.52f).SetSize(100,100);
string icon_image="anywhay/blank";
icons[i]=SpriteGroup.AddSprite(icon_image,0,0).SetPosition(buttons[i].x-buttons[i].W/2+40,buttons[i].y).SetLayer(0.521f);
iconFrames[i]=SpriteGroup.AddSprite(bData.bg_fl[1],0,0).SetPosition(buttons[i].x-buttons[i].W/2+40+10,buttons[i].y).SetLayer(0.522f).SetSize(100,100);
badges[i]=SpriteGroup.AddSprite(bData.badgeText,0,0).SetPosition(buttons[i].x-45+30,buttons[i].y+10).SetLayer(0.531f);
//	overdraw
string name_grp=bData.buttonGrpOverDraw[i+page * pageSize];
// An overdraw image is added only for a name longer than one character; otherwise the slot is set
// to null and a later Remove is given null.
if (name_grp != null && name_grp.Length > 1)
{
	nameGrapOverDraw[i] = SpriteGroup.AddSprite(name_grp, 0, 0).SetPosition(buttons[i].x - buttons[i].W / 2 + 40, buttons[i].y).SetLayer(0.62100005f);
}
else
{
	nameGrapOverDraw[i] = null;
}
}
else if(bData.ImageStyle==IMAGE_STYLE.MARKET_JAPANESE){
buttons[i]=SpriteGroup.AddWindow("common/button_menu_blank",buttonWidth,buttonHeight).SetPosition(bData.x+(buttonWidth+space_x)*xOffset-(buttonWidth+space_x)/2+xAdd,bData.y+(buttonHeight+space_y)*yOffset-(buttonHeight+space_y)*3/2+yAdd).SetLayer(0.5f);
nameLabels[i]=SpriteGroup.AddText(bData.nameTexts[i+page*pageSize],0,0).SetScale(0.7f).SetPosition(buttons[i].x+43,buttons[i].y-10).SetLayer(0.51f).SetOrigin(Sprite.Anchor.MiddleRight).SetColor(nameColor);
priceLabels[i]=SpriteGroup.AddText(bData.priceTexts[i+page*pageSize],0,0).SetPosition(buttons[i].x+95,buttons[i].y+16).SetLayer(0.51f).SetOrigin(Sprite.Anchor.MiddleRight).SetColor(priceColor).SetScale(0.7f);
iconBackgrounds[i]=SpriteGroup.AddSprite(bData.bg_fl[0],0,0).SetPosition(buttons[i].x-buttons[i].W/2+40+10,buttons[i].y).SetLayer(0.52f).SetSize(100,100);
string icon_image="common/icon_gems_"+bData.itemid[i+page*pageSize];
if(Environment.os==Environment.OS.IPHONE){
icon_image="common/icon_gems_"+(bData.itemid[i+page*pageSize]-9);
}
icons[i]=SpriteGroup.AddSprite(icon_image,0,0).SetScale(0.8f).SetPosition(buttons[i].x-buttons[i].W/2+40,buttons[i].y).SetLayer(0.521f);
iconFrames[i]=SpriteGroup.AddSprite(bData.bg_fl[1],0,0).SetPosition(buttons[i].x-buttons[i].W/2+40+10,buttons[i].y).SetLayer(0.522f).SetSize(100,100);
badges[i]=SpriteGroup.AddSprite(bData.badgeText,0,0).SetPosition(buttons[i].x-45,buttons[i].y+10).SetLayer(0.531f);
}
else{
// The default style raises the button by 26, and the +26 terms in the child positions put them
// back at the unshifted row. The price text is parsed as an integer and drawn with group
// separators in the current culture, e.g. 12345 as 12,345 where the separator is a comma.
buttons[i]=SpriteGroup.AddWindow("common/button_menu_blank",buttonWidth,buttonHeight).SetPosition(bData.x+(buttonWidth+space_x)*xOffset-(buttonWidth+space_x)/2+xAdd,bData.y+(buttonHeight+space_y)*yOffset-(buttonHeight+space_y)*3/2+yAdd-26).SetLayer(0.5f);
nameLabels[i]=SpriteGroup.AddText(bData.nameTexts[i+page*pageSize],0,0).SetScale(0.8f).SetPosition(buttons[i].x-30,buttons[i].y-15).SetLayer(0.51f).SetOrigin(Sprite.Anchor.MiddleLeft).SetColor(nameColor);
priceLabels[i]=(NumberLabel)SpriteGroup.AddFontText("skynum13",string.Format("{0:#,0}",Utility.ParseInt(bData.priceTexts[i+page*pageSize])),0,0).SetPosition(buttons[i].x+110,buttons[i].y+3+26).SetLayer(0.51f).SetOrigin(Sprite.Anchor.MiddleRight).SetColor(priceColor);
iconBackgrounds[i]=SpriteGroup.AddSprite(bData.bg_fl[0],0,0).SetPosition(buttons[i].x-buttons[i].W/2+40+16,buttons[i].y-26+26).SetLayer(0.52f).SetSize(89,89);
icons[i]=SpriteGroup.Add(GameState.GetItemSprite(bData.itemid[i+page*pageSize],0,0,0,0)).SetPosition(buttons[i].x-buttons[i].W/2+40+14,buttons[i].y-26+26+1).SetLayer(0.521f).SetSize(80,80);
iconFrames[i]=SpriteGroup.AddSprite(bData.bg_fl[1],0,0).SetPosition(buttons[i].x-buttons[i].W/2+40+14,buttons[i].y-26+26+1).SetLayer(0.522f).SetSize(94,94);
badges[i]=SpriteGroup.AddSprite(bData.badgeText,0,0).SetPosition(buttons[i].x-15,buttons[i].y-9+26).SetLayer(0.531f);
}
}
else{
// Placeholders are hidden and take no centring offset.
buttons[i]=SpriteGroup.AddWindow("common/button_menu_blank",buttonWidth,buttonHeight).SetPosition(bData.x+(buttonWidth+space_x)*xOffset+xAdd,bData.y+(buttonHeight+space_y)*yOffset+yAdd).SetLayer(0.5f).SetVisible(false);
nameLabels[i]=SpriteGroup.AddText(string.Empty,0,0).SetPosition(buttons[i].x,buttons[i].y).SetLayer(0.51f).SetVisible(false);
priceLabels[i]=SpriteGroup.AddText(string.Empty,0,0).SetPosition(buttons[i].x,buttons[i].y).SetLayer(0.51f).SetVisible(false);
icons[i]=SpriteGroup.AddSprite("anywhay/blank",0,0).SetPosition(buttons[i].x,buttons[i].y).SetLayer(0.52f).SetVisible(false);
nameGrapOverDraw[i] = SpriteGroup.AddSprite("anywhay/blank", 0, 0).SetPosition(buttons[i].x, buttons[i].y).SetLayer(0.52f).SetVisible(false);
badges[i]=SpriteGroup.AddSprite("anywhay/blank",0,0).SetPosition(buttons[i].x-40,buttons[i].y+15).SetLayer(0.53f).SetVisible(false);
}
xOffset++;
if(xOffset>=2){
xOffset=0;
yOffset++;
}
}
}
/// <summary>
/// Requests the payment URL through the footer with osType 2 on iPhone and 1 on any other OS.
/// </summary>
private static void OpenPaymentPage(){
if(Environment.os==Environment.OS.IPHONE){
FooterScreen.GetInstance().StartServerRequest(CONST.PaymentActUrl+"?osType="+2,null,true);
}
else{
FooterScreen.GetInstance().StartServerRequest(CONST.PaymentActUrl+"?osType="+1,null,true);
}
}
/// <summary>
/// Same pattern as OpenPaymentPage, but for the commercial URL, and public so other code can call
/// it.
/// </summary>
public static void OpenSupportPage(){
if(Environment.os==Environment.OS.IPHONE){
FooterScreen.GetInstance().StartServerRequest(CONST.CommercialActUrl+"?osType="+2,null,true);
}
else{
FooterScreen.GetInstance().StartServerRequest(CONST.CommercialActUrl+"?osType="+1,null,true);
}
}
}
class PageIndicatorScreen : SceneBase{
private Sprite currentMarker;
private readonly Sprite[] markers;
private int x;
private int y;
public int space=10;
public int page;
public int pageCount;
public readonly Sprite[] arrowSprites=new Sprite[2];
public bool pageMode;
private Sprite pagerBackground;
private TextLabel pageLabel;
private readonly int[] offsets=new int[]{250,100};
/// <summary>
/// One marker slot per page. pageMode true selects the numbered pager; false selects the dot
/// markers.
/// </summary>
public PageIndicatorScreen(int x_,int y_,int pageMax_,int page_,bool pageMode_=true){
x=x_;
y=y_;
pageCount=pageMax_;
page=page_;
markers=new Sprite[pageCount];
pageMode=pageMode_;
}
public override void Activate(){
base.Activate();
ScreenManager.AddScreen(FooterScreen.CreateInstance(this));
// Lays out page 0; the page given to the constructor is not passed here.
LayoutPager(0);
}
public override void Deactivate(){
base.Deactivate();
ScreenManager.RemoveScreen(FooterScreen.CreateInstance(this));
}
public override void Update(GameTime gameTime,bool otherScreenHasFocus,bool coveredByOtherScreen){
base.Update(gameTime,otherScreenHasFocus,false);
}
public override void Touch(TouchPoint tl,int Count){
if(tl.IsQuickTap(36)){
}
}
public override void Draw(GameTime gameTime){
using(new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT)){
SpriteGroup.Draw(ScreenManager.SpriteBatch);
}
}
/// <summary>
/// Up to 14 dots fit one row. With more pages, divNum is the ceiling of pageCount/14, each row
/// holds the ceiling of pageCount/2, and the first row moves up by (14+space)/2. For example, 20
/// pages give two rows of 10 at y-12 and y+12, starting x at -200 and 250-28*10=-30. With 5 pages
/// and x=0, dots sit at -56, -28, 0, 28, 56.
/// </summary>
public void LayoutPager(int page){
int divNum=1;
int num=pageCount;
int _y=y;
int pageSetNum=14;
if(pageCount>pageSetNum){
divNum=(int)(pageCount/pageSetNum);
if(pageCount%pageSetNum!=0){
divNum++;
}
num=(int)(pageCount/2);
if(pageCount%2!=0){
num++;
}
_y-=(pageSetNum+space)/2;
}
else{
num=pageCount;
}
int idx=0;
for(int j=0;j<divNum;j++){
int _x;
if(divNum>=2){
if(j==0){
_x=-200;
}
else{
_x=250-(18+space)*num;
}
}
else{
_x=(int)x-(18+space)*((int)(num/2));
}
for(int i=0;i<num;i++){
SpriteGroup.Remove(markers[idx]);
// In pageMode no dots are created, but idx still advances, so every markers entry stays null.
if(!pageMode){
markers[idx]=SpriteGroup.AddSprite("common/pagectrl_off",0,0).SetSize(18,18).SetPosition(_x,_y);
}
_x+=18+space;
idx++;
// Stops once every page has a slot, so a row count above two never lays out extra rows.
if(idx>=pageCount){
break;
}
}
_y+=pageSetNum+space;
if(idx>=pageCount){
break;
}
}
// The pager is a 164x24 background at x,y with arrows 135 to each side and a "page / count" label.
// A count of zero is shown as 1.
if(pageMode){
SpriteGroup.Remove(pagerBackground);
pagerBackground=SpriteGroup.AddWindow("kittybox/kittybox_pager_bg",164,24).SetPosition(x,y);
SpriteGroup.Remove(arrowSprites[0]);
arrowSprites[0]=SpriteGroup.AddSprite("common/arrow_left",0,0).SetPosition((float)pagerBackground.x-135,y).SetLayer(0.5f).SetButton(true);
SpriteGroup.Remove(arrowSprites[1]);
arrowSprites[1]=SpriteGroup.AddSprite("common/arrow_right",0,0).SetPosition((float)pagerBackground.x+135,y).SetLayer(0.5f).SetButton(true);
SpriteGroup.Remove(pageLabel);
if (pageCount > 0){
pageLabel= (TextLabel)SpriteGroup.AddText(""+(page+1)+" / "+(pageCount),0,0).SetPosition(pagerBackground.x,pagerBackground.y+3).SetScale(.8f,.8f).SetColor(Color.SaddleBrown);
}
else{
pageLabel= (TextLabel)SpriteGroup.AddText(""+(page+1)+" / "+(1),0,0).SetPosition(pagerBackground.x,pagerBackground.y+3).SetScale(.8f,.8f).SetColor(Color.SaddleBrown);
}
}
else if(pageCount>0){
// Arrows sit 64 plus space beyond the first and last dots, or at fixed -270/270 when the dots use
// several rows. With no pages there are no dots, so neither arrows nor the current marker are placed.
int num_x1=(int)markers[0].x-space-64;
int num_x2=(int)markers[pageCount-1].x+space+64;
if(pageCount>pageSetNum){
num_x1=-270;
num_x2=270;
}
SpriteGroup.Remove(arrowSprites[0]);
arrowSprites[0]=SpriteGroup.AddSprite("common/arrow_left",0,0).SetPosition(num_x1,y).SetLayer(0.5f).SetButton(true);
SpriteGroup.Remove(arrowSprites[1]);
arrowSprites[1]=SpriteGroup.AddSprite("common/arrow_right",0,0).SetPosition(num_x2,y).SetLayer(0.5f).SetButton(true);
SpriteGroup.Remove(currentMarker);
// Marks the current page by placing the "on" sprite over that page's dot, so page must be below
// pageCount.
currentMarker=SpriteGroup.AddSprite("common/pagectrl_on",0,0).SetSize(18,18).SetPosition(markers[page].x,markers[page].y);
}
// A single page needs no navigation, so the dot, arrows, current marker, label and background are
// all hidden.
if (pageCount == 1){
if(markers[0] != null)markers[0].SetVisible(false);
if (arrowSprites != null)
{
    arrowSprites[0].SetVisible(false);
    arrowSprites[1].SetVisible(false);
}
if(currentMarker != null)currentMarker.SetVisible(false); 
if(pageLabel != null)pageLabel.visible = false;
if(pagerBackground != null)pagerBackground.visible = false;
}
}
}
}
