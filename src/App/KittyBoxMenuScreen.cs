/*
 * Kitty box top menu. It shows a five-button list through a FriendsStageScreen and routes a quick
 * tap to the party, exchange, mix, evolution-mix or possession screen, then closes itself and the
 * list. LoadContent sets up the footer, caches character statuses, fills the page data and starts
 * the tutorial. Update drives the tutorial first and handles pending server requests only while
 * Tutorial.exec returns false. SlotInfo is the slot record that PanelInfoScreen draws from.
 */
using Net;
using Engine;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace App
{
internal class KittyBoxMenuScreen:TouchScreen{
	
	private const int StateMenu=0;
	
	private const int StateParty=1;
	
	private const int StateExchange=2;
	
	private const int StateMix=3;
	
	private const int StateEvoMix=4;
	
	private const int StatePossession=5;
	
	/// <summary>
	/// Starts at 0, the only value that Touch responds to.
	/// </summary>
	private int state;
	private FriendsStageScreen menuList;
	
	private readonly Sprite[] buttonSprites=new Sprite[5];
	
	private readonly Sprite[] labelSprites=new Sprite[5];
	/// <summary>
	/// Page data handed to the list screen: the button count, the origin, the five button image
	/// paths and their subtitles.
	/// </summary>
	private FriendsStageScreen.PageData bData=default(FriendsStageScreen.PageData);
	private int buttonCount=5;
	
	private readonly string[] grph_=new string[]{
		"kittybox/kittybox_menubutton_paty",
		"kittybox/kittybox_menubutton_exchangeapple",
		"kittybox/kittybox_menubutton_strengemix",
		"kittybox/kittybox_menubutton_evomix",
		"kittybox/kittybox_menubutton_havekitty"
	};
	
	private readonly string[] text_=new string[]{
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty,
		string.Empty
	};
	/// <summary>
	/// Describes one slot: the panel kind it belongs to, its id and index within the panel, the
	/// list it sits in, and its display flags.
	/// </summary>
	public struct SlotInfo{
		
		public PossessionScreen.PanelKind panel;
		public long eval;
		public int id;
		public string label;
		public int number;
		public int indexInPanel;
		public ListKind list;
		public int attribute;
		public bool dark;
		public bool silhouette;
		public bool cantevo;
		public Microsoft.Xna.Framework.Color silhouette_color;
		public bool useparty;
		public bool not_have;
		public bool lvmax;
		public bool lvlack;
		public int global_id;
		public int screw;
		public int item_id;
		
		/// <summary>
		/// Empties the slot: number, index and id become -1, the panel becomes None and the list
		/// becomes NONE.
		/// </summary>
		public void ResetFully(){
			number=-1;
			panel=PossessionScreen.PanelKind.None;
			indexInPanel=-1;
			list=ListKind.NONE;
			id=-1;
		}
		
		/// <summary>
		/// Same as ResetFully except that list is left unchanged, so the slot keeps its list while
		/// losing its contents.
		/// </summary>
		public void Reset(){
			number=-1;
			panel=PossessionScreen.PanelKind.None;
			indexInPanel=-1;
			id=-1;
		}
	}
	
	public enum ListKind{
		
		NONE=-1,
		SET=0,
		BOX=1
	}
	public struct MenuState{
		
		public int tab;
		public int kty;
		public int ktyMax;
		public int item;
		public int exchangeCount;
		public int seal;
		public int evoCount;
	}
	
	public KittyBoxMenuScreen(){
		state=0;
	}
	
	public override void LoadContent(){
		base.LoadContent();
		Manager.AddScreen(FooterScreen.CreateInstance(this));
		FooterScreen.GetInstance().SetTitleSprite("header/header_title_kittybox");
		FooterScreen.GetInstance().SetHintFormatted(true,"HINT_KITTYBOX_TOP");
		FooterScreen.GetInstance().SetHintPosition(false);
		FooterScreen.GetInstance().SetFooterVisible(true);
		GameState.CacheAllCharacterStatuses();
		bData.count=buttonCount;
		bData.x=0;
		bData.y=0;
		bData.itemNames=grph_;
		bData.subtitles=text_;
		// IntSlotB above zero builds a six-entry enable array with every entry false. A value of 6
		// enables entry 2, 11 enables entry 0, and 26 is rewritten to 13 with every entry left
		// false. A value of zero or less keeps bData's default flags.
		int num=GameState.IntSlotB;
		
		if(num>0){
			bool[] array=new bool[6];
			for(int i=0;i<6;i++){
				array[i]=false;
			}
			if(num==6){
				array[2]=true;
			}else if(num==11){
				array[0]=true;
			}else if(num==26){
				GameState.IntSlotB=13;
			}
			bData.enabledFlags=array;
		}
		// The list is created only after bData is complete, because the struct is passed to it by
		// value as a copy.
		menuList=new FriendsStageScreen(bData,0,0);
		Manager.AddScreen(menuList);
		Tutorial.Begin(this);
		Tutorial.Run();
	}
	
	public override void OnFirstFrame(){
		base.OnFirstFrame();
		// Moves the footer screen to the front after LoadContent has added the list screen.
		Manager.BringToFront(FooterScreen.CreateInstance(this));
	}
	
	public override void UnloadContent(){
		// The list is a separate screen on the manager, so it has to be exited here as well.
		if(menuList!=null){
			menuList.ExitScreen();
			menuList=null;
		}
		Tutorial.ClearScene();
		base.UnloadContent();
	}
	
	public override void Update(GameTime gameTime,bool otherScreenHasFocus,bool coveredByOtherScreen){
		base.Update(gameTime,otherScreenHasFocus,false);
		
		// Order matters here. A closing tutorial popup triggers a retry; otherwise the tutorial
		// advances. When Tutorial.exec returns true, the menu and the list exit and MyPageScene
		// replaces them. Only in the remaining case are server message boxes and requests handled.
		if(Tutorial.IsPopupExiting()){
			Tutorial.ClosePopupMessage();
			Tutorial.RetryConnection();
		}else{
			Tutorial.Update();
			if(Tutorial.exec()){
				menuList.ExitScreen();
				ExitScreen();
				Manager.AddScreen(new MyPageScene(false));
			}else{
				if(ServerRequestHandler.IsMessageBoxExiting()){
					ServerRequestHandler.CloseMessageBox();
					ServerRequestHandler.RetryLastRequest();
				}else{
					ServerRequestHandler.Update();
					ServerRequestHandler.exec();
				}
			}
		}
	}
	
	public override void Touch(TouchPoint tl,int Count){
		// Touches are ignored while a loading screen is present.
		if(Manager.ContainsScreenOfType(typeof(LoadingScreen))){
			return;
		}
		// While a tutorial script runs, touches are swallowed unless the tutorial is waiting in
		// one of the two states that the party and mix branches below check for.
		if(Tutorial.CanRunTutorial()&&Tutorial.GetWaitState()!=38979&&Tutorial.GetWaitState()!=31898&&Tutorial.HasScript()){
			Tutorial.HasPopup();
			return;
		}
		if(state==0){
			
			// The FrameCount check keeps a pending resume from acting during the first five
			// frames.
			if(Engine.MainGame.GetInstance().ResumePending&&FrameCount>5){
				FooterScreen.GetInstance().ChangeScreen(new MyPageScene(true));
				return;
			}
			if(tl.IsQuickTap(36)){
				// Gives the index of the tapped button. A sound plays only for indices from 0
				// upward. Any index other than -1 clears the hint and, after the target screen is
				// added, closes this menu and its list.
				int num=menuList.GetItemIndexAt(tl,0);
				
				if(num>=0){
					Engine.Sound.QueueSe(1);
				}
                
				if(num!=-1){
					FooterScreen.GetInstance().SetHintFormatted(false,string.Empty);
				}
                
				if(num==0){
					// In this tutorial wait state the popup is closed and IntSlotB is set to 12
					// before the party screen opens; the mix branch does the same with its own
					// state and the value 7.
					if(Tutorial.CanRunTutorial()&&Tutorial.GetWaitState()==31898){
						Tutorial.ClosePopup();
						GameState.IntSlotB=12;
					}
					Manager.AddScreen(new PartyScreen());
				}else if(num==1){
					Manager.AddScreen(new ExchangeScreen());
				}else if(num==2){
					if(Tutorial.CanRunTutorial()&&Tutorial.GetWaitState()==38979){
						Tutorial.ClosePopup();
						GameState.IntSlotB=7;
					}
					Manager.AddScreen(new KittyMixScreen());
				}else if(num==3){
					Manager.AddScreen(new EvoMixScreen());
				}else if(num==4){
					Manager.AddScreen(new PossessionScreen());
				}
                
				if(num!=-1){
					menuList.ExitScreen();
					ExitScreen();
				}
			}

		}
	}
	
	public override void Draw(GameTime gameTime){
		using(new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT)){
                SpriteGroup.Draw(Manager.SpriteBatch);
            }
	}
}
}
