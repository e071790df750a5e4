/*
 * Runs the scripted tutorial as a small interpreter over static state. Scripts are int arrays in
 * scr_tbl, each a command code followed by its inline arguments. JumpToScript, or Run using
 * GameState.IntSlotB, selects one, and exec runs at most one command per call. exec stalls while
 * an API loading screen, a popup, a nonzero WaitState or a frame timer is pending. Update polls
 * the loading screen, then either shows an error popup for retry or records progress and saves.
 * CMD_JUMP_SCRIPT only stores the next script number, so scripts chain through Run rather than
 * directly.
 */
using System;

namespace App
{
	class Tutorial{
		/// <summary>
		/// Read position in ptr; every command and argument exec reads advances it, and
		/// JumpToScript resets it to 0.
		/// </summary>
		public static int Offset;
		public const int WAITSTATE_RUNGAMEA_01=48266;
		public const int WAITSTATE_RUNGAMEA_02=42877;
		public const int WAITSTATE_MYPAGE_01=47249;
		public const int WAITSTATE_BOX_01=38979;
		public const int WAITSTATE_BOX_02=4937;
		public const int WAITSTATE_BOX_03=16322;
		public const int WAITSTATE_BOX_04=31898;
		public const int WAITSTATE_BOX_05=43210;
		public const int WAITSTATE_MYPAGE_02=22179;
		public const int WAITSTATE_MYPAGE_03=5155;
		public const int WAITSTATE_MYPAGE_04=17368;
		public const int WAITSTATE_MYPAGE_05=37848;
		public const int WAITSTATE_MYPAGE_06=15745;
		public const int WAITSTATE_MYPAGE_07=55324;
		public const int WAITSTATE_MYPAGE_08=33223;
		public const int WAITSTATE_MYPAGE_09=7284;
		public const int WAITSTATE_MYPAGE_10=51010;
		static private Engine.Sprite BlackFrame=null,BlackFrameL=null,BlackFrameR=null;
		
		static private MessageScreen msgbox;
		static private Engine.TouchScreen scene;//現在の場面
		static private LoadingScreen connectScreen;//APIリクエスト中
		static private TutorialFinishTask finishTask;//APIリクエスト中
		static private TutorialTask tutorialTask;//APIリクエスト中
		/// <summary>
		/// Counts exec calls that got past the pause checks since Begin; msg_wait is compared with
		/// this running total.
		/// </summary>
		static private int FrameCount;
		/// <summary>
		/// msg_wait is int.MaxValue when no timer is pending; wait_count is the message shown when
		/// it expires, or -1 for a silent wait.
		/// </summary>
		static private int msg_wait,wait_count;
		static private bool IsEnd;
		public static int NowCmd;
		/// <summary>
		/// tutcon holds the API command last started (0 after success) and tutarg its argument, so
		/// RetryConnection can repeat it; conerr is true only after a failed result.
		/// </summary>
		static int tutcon,tutarg;
		static bool conerr;
		/// <summary>
		/// POPUP_NOTCLOSE and BLACKFRAMEWAIT take two arguments and POPUPWAIT takes three.
		/// SCENE_SET, MESSAGE, JUMP_SCRIPT, API_TUTORIAL, BLACKFRAME, WAIT and WAITSTATE take one,
		/// and the rest take none. A script must match these counts or Offset lands on the wrong
		/// values.
		/// </summary>
		public const int CMD_END = 0;//スクリプト終了
		public const int CMD_SCENE_FIRST = 1;//フッターボタンを全て無効
		public const int CMD_SCENE_NEXT = 2;//フッターボタンを全て有効
		public const int CMD_SCENE_SET = 3;//フッターボタンを選択
		public const int CMD_MESSAGE = 4;//ﾒｯｾｰｼﾞ表示
		public const int CMD_JUMP_SCRIPT = 5;//次のスクリプトを設定
		public const int CMD_CLOSE_SCENE = 6;//戻るボタンを隠す
		public const int CMD_END_SCRIPT = 7;//コマンドEND
		public const int CMD_POPUPWAIT = 8;//ポップアップサインを表示	
		public const int CMD_API_TUTORIAL = 9;//API:チュートリアル
		public const int CMD_API_TUTORIAL_END = 10;//API:チュートリアル終了
		public const int CMD_HOLD_INPUT = 11;//フラグON
		public const int CMD_BLACKFRAME = 12;//画面に黒い枠を表示
		public const int CMD_BLACKFRAMEDEL = 13;//黒い枠を削除
		public const int CMD_WAIT = 14;//時間を待つ
		public const int CMD_POPUP_NOTCLOSE = 15;//CMD_POPUP(閉じないオプション)
		public const int CMD_WAITSTATE = 16;//ウェイトステートを設定
		public const int CMD_BLACKFRAMEWAIT = 17;//黒枠表示(状態変更のオプション)
		/// <summary>
		/// Any nonzero value pauses exec; only ClosePopup sets it back to 0.
		/// </summary>
		static int WaitState = 0;
		public static int GetWaitState() {
			return Tutorial.WaitState;
		}
		/// <summary>
		/// Unlike ClosePopupMessage, this also hides and drops all three frame sprites and clears
		/// WaitState, which lets a paused script go on.
		/// </summary>
		public static void ClosePopup() {
			if (msgbox != null) {
				msgbox.ExitScreen();
				msgbox = null;
			}
			if(BlackFrame!=null){
				BlackFrame.SetVisible(false);
				BlackFrame=null;
			}
			if(BlackFrameL!=null){
				BlackFrameL.SetVisible(false);
				BlackFrameL=null;
			}
			if(BlackFrameR!=null){
				BlackFrameR.SetVisible(false);
				BlackFrameR=null;
			}
			WaitState = 0;
		}

		/// <summary>
		/// ALL01 reads: disable the footer buttons, show message 1, show message 2, select footer
		/// button 1, store script 1 as next, end.
		/// </summary>
		static int[] ALL01={
			CMD_SCENE_FIRST,
			CMD_MESSAGE,1,
			CMD_MESSAGE,2,
			CMD_SCENE_SET,1,
			CMD_JUMP_SCRIPT,1,
			CMD_END
		};
		static int[] ALL02={
			CMD_SCENE_FIRST,
			CMD_API_TUTORIAL,3,
			CMD_MESSAGE,3,
			CMD_JUMP_SCRIPT,24,
			CMD_END
		};

		static int[] OUT01={
			CMD_CLOSE_SCENE,
			CMD_MESSAGE,4,
			CMD_JUMP_SCRIPT,3,
			CMD_END
		};
		static int[] OUT02={
			CMD_CLOSE_SCENE,
			CMD_MESSAGE,5,
			CMD_JUMP_SCRIPT,4,
			CMD_END
		};

		/// <summary>
		/// Both waits count from Begin, so CMD_WAIT 85 ends at the 85th counted call, not 85 calls
		/// after the first wait ended.
		/// </summary>
		static int[] MP01={
			CMD_HOLD_INPUT,
			CMD_WAIT,35,
			CMD_BLACKFRAME,8,
			CMD_POPUP_NOTCLOSE,6,WAITSTATE_RUNGAMEA_01,
			CMD_BLACKFRAMEDEL,
			CMD_HOLD_INPUT,
			CMD_WAIT,85,
			CMD_BLACKFRAME,9,
			CMD_POPUP_NOTCLOSE,7,WAITSTATE_RUNGAMEA_02,
			CMD_BLACKFRAMEDEL,
			CMD_HOLD_INPUT,
			CMD_POPUPWAIT,9,185,0,
			CMD_JUMP_SCRIPT,30,
			CMD_END
		};
		static int[] MP02={
			CMD_SCENE_FIRST,CMD_MESSAGE,10,CMD_SCENE_SET,2,
				CMD_BLACKFRAMEWAIT,10,WAITSTATE_MYPAGE_01,CMD_JUMP_SCRIPT,6,
			CMD_END
		};
		
		static int[] BOX_00={
			CMD_SCENE_FIRST,CMD_MESSAGE,11,CMD_BLACKFRAMEWAIT,11,WAITSTATE_BOX_01,CMD_JUMP_SCRIPT,7,
			CMD_END
		};
		static int[] BOX_01={
			CMD_CLOSE_SCENE,CMD_MESSAGE,21,CMD_BLACKFRAMEWAIT,12,WAITSTATE_BOX_02,CMD_JUMP_SCRIPT,8,
			CMD_END
		};
		static int[] BOX_02={
			CMD_CLOSE_SCENE,CMD_MESSAGE,28,CMD_JUMP_SCRIPT,9,
			CMD_END
		};
		static int[] BOX_03={
			CMD_CLOSE_SCENE,CMD_MESSAGE,12,CMD_BLACKFRAMEWAIT,13,WAITSTATE_BOX_03,CMD_JUMP_SCRIPT,10,CMD_API_TUTORIAL,5,
			CMD_END
		};
		/// <summary>
		/// Scripts ending in CMD_END_SCRIPT make exec return true on their last step, whereas
		/// CMD_END returns false.
		/// </summary>
		static int[] BOX_04={
			CMD_MESSAGE,13,CMD_JUMP_SCRIPT,11,CMD_END_SCRIPT
		};
		static int[] BOX_05={
			CMD_SCENE_FIRST,CMD_BLACKFRAMEWAIT,14,WAITSTATE_BOX_04,CMD_JUMP_SCRIPT,12,
			CMD_END
		};
		static int[] BOX_06={
			CMD_SCENE_FIRST,CMD_CLOSE_SCENE,CMD_MESSAGE,29,CMD_JUMP_SCRIPT,26,
			CMD_END
		};
		static int[] BOX_07={
			CMD_SCENE_FIRST,CMD_API_TUTORIAL,6,CMD_MESSAGE,15,CMD_JUMP_SCRIPT,14,CMD_END_SCRIPT
		};

		static int[] QD00={
			CMD_SCENE_FIRST,CMD_SCENE_SET,1,CMD_BLACKFRAMEWAIT,16,WAITSTATE_MYPAGE_02,CMD_JUMP_SCRIPT,15,
			CMD_END
		};
		static int[] QD01={
			CMD_SCENE_FIRST,CMD_CLOSE_SCENE,CMD_JUMP_SCRIPT,25,
			CMD_END
		};
		static int[] QD02={
			CMD_SCENE_FIRST,CMD_CLOSE_SCENE,CMD_MESSAGE,25,CMD_BLACKFRAMEWAIT,19,WAITSTATE_MYPAGE_04,CMD_CLOSE_SCENE,CMD_JUMP_SCRIPT,17,
			CMD_END
		};
		static int[] QD03={
			CMD_CLOSE_SCENE,CMD_BLACKFRAMEWAIT,20,WAITSTATE_MYPAGE_05,CMD_BLACKFRAMEWAIT,21,WAITSTATE_MYPAGE_06,CMD_BLACKFRAMEWAIT,22,WAITSTATE_MYPAGE_07,CMD_JUMP_SCRIPT,18,
			CMD_END
		};
		static int[] QD04={
			CMD_HOLD_INPUT,CMD_POPUPWAIT,17,80,0,CMD_HOLD_INPUT,CMD_POPUPWAIT,18,230,0,CMD_JUMP_SCRIPT,31,
			CMD_END
		};

		/// <summary>
		/// CMD_JUMP_SCRIPT does not leave the script: it stores 20, and the message and black frame
		/// after it still run.
		/// </summary>
		static int[] PBOX_01={
			CMD_SCENE_FIRST,CMD_SCENE_SET,4,CMD_JUMP_SCRIPT,20,CMD_MESSAGE,19,CMD_BLACKFRAMEWAIT,23,WAITSTATE_MYPAGE_08,
			CMD_END
		};
		static int[] PBOX_02={
			CMD_SCENE_FIRST,CMD_JUMP_SCRIPT,21,CMD_MESSAGE,20,CMD_BLACKFRAMEWAIT,24,WAITSTATE_MYPAGE_09,
			CMD_END
		};
		static int[] PBOX_03={
			CMD_SCENE_FIRST,CMD_CLOSE_SCENE,CMD_API_TUTORIAL,8,CMD_JUMP_SCRIPT,22,CMD_MESSAGE,23,CMD_BLACKFRAMEWAIT,25,WAITSTATE_MYPAGE_10,
			CMD_END
		};

		static int[] MBX01={
			CMD_SCENE_FIRST,CMD_API_TUTORIAL,9,CMD_MESSAGE,24,CMD_JUMP_SCRIPT,23,CMD_END_SCRIPT
		};

		/// <summary>
		/// Storing 0 leaves nothing for Run to start, since Run ignores values that are not
		/// positive.
		/// </summary>
		static int[] TUT01={
			CMD_SCENE_NEXT,CMD_JUMP_SCRIPT,0,
			CMD_API_TUTORIAL_END,CMD_END_SCRIPT
		};

		static int[] FPOS01={
			CMD_SCENE_FIRST,CMD_MESSAGE,30,
			CMD_JUMP_SCRIPT,2,
			CMD_END
		};
		static int[] FPOS02={
			CMD_SCENE_FIRST,CMD_MESSAGE,31,
			CMD_BLACKFRAMEWAIT,18,WAITSTATE_MYPAGE_03,
			CMD_JUMP_SCRIPT,16,
			CMD_END
		};
		static int[] FPOS03={
			CMD_SCENE_FIRST,CMD_MESSAGE,32,
			CMD_BLACKFRAMEWAIT,15,WAITSTATE_BOX_05,
			CMD_JUMP_SCRIPT,13,
			CMD_END
		};

		static int[] FNC02={
			CMD_JUMP_SCRIPT,5,CMD_API_TUTORIAL,4,CMD_END_SCRIPT
		};

		static int[] FNC03={
			CMD_JUMP_SCRIPT,19,CMD_API_TUTORIAL,7,CMD_END_SCRIPT
		};

		/// <summary>
		/// A script's number is its position here: 0 is ALL01, 4 is MP01, 23 is TUT01, 30 is FNC02
		/// and 31 is FNC03. Entries 27 to 29 are null, so selecting one leaves ptr null and exec
		/// idle.
		/// </summary>
		static int[][] scr_tbl={
			ALL01,ALL02,
			OUT01,
			OUT02,
			MP01,
			MP02,
			BOX_00,
			BOX_01,
			BOX_02,
			BOX_03,
			BOX_04,
			BOX_05,
			BOX_06,
			BOX_07,
			QD00,
			QD01,
			QD02,
			QD03,
			QD04,
			PBOX_01,
			PBOX_02,
			PBOX_03,
			MBX01,
			TUT01,
			FPOS01,
			FPOS02,
			FPOS03,

			null,null,null,
			FNC02,FNC03
		};
		
		//実行中のシナリオ
		static int[] ptr=null;
		
		/// <summary>
		/// When the tutorial cannot run, only screen and task references are cleared and ptr is
		/// left as it is. Otherwise counters, timer, input hold and retry state restart.
		/// </summary>
		public static void Begin(Engine.TouchScreen sc) {
			if(!CanRunTutorial()) {
				scene = null;
				msgbox = null;
				connectScreen = null;
				finishTask = null;
				tutorialTask = null;
				return;
			}
			scene = sc;
			msg_wait = int.MaxValue;
			FrameCount = 0;
			IsEnd=false;
			tutcon=tutarg=0;
			conerr=false;
		}
		
		public static void ClearScene() {
			scene = null;
		}
		
		public static bool IsHoldingInput() {
			return IsEnd;
		}
		
		/// <summary>
		/// Starts the script numbered in GameState.IntSlotB; zero or negative values start nothing.
		/// </summary>
		public static void Run(){
			//チュートリアルコードによって、開始
			if(GameState.IntSlotB>0)JumpToScript(GameState.IntSlotB);
		}
		/// <summary>
		/// The number must fall within scr_tbl's 32 entries, or the index throws.
		/// </summary>
		public static void JumpToScript(int no) {
			Offset=0;
			IsEnd=false;
			ptr=scr_tbl[no];
		}
		
		public static void Update() {
			// Acts only once the loading screen reports 状態.通信終了; until then exec is blocked,
			// because connectScreen is not null.
			if(connectScreen != null && connectScreen.GetState() == ApiRequestBase.状態.通信終了) {
				string result = connectScreen.GetResultCode();
				string error = connectScreen.GetErrorMessage();
				connectScreen.ExitScreen();
				connectScreen = null;
				if(result.Equals("27")) {
					result = "0";
				}
				// The loading screen is already gone here, so the error popup is what holds exec,
				// and conerr lets RetryConnection restart the same call.
				if(!result.Equals("0")) {
					if (msgbox != null) ClosePopupMessage();
					msgbox=new MessageScreen(error,PopupDialog.DialogType.OK,"common/popupwindow_02");
					Screens.ScreenManager.GetInstance().AddScreen(msgbox);
					conerr=true;
					return;
				}
				conerr=false;
				tutcon=0;
				// Progress becomes the API argument. After CMD_API_TUTORIAL_END it is overwritten
				// with 2, which makes CanRunTutorial false, and area and stage are set before
				// saving.
				GameState.user.userTutorialId = tutarg;
				if( NowCmd == CMD_API_TUTORIAL_END ) { //APIチュートリアル終了だったら
					GameState.user.userTutorialId = 2;
					GameState.IntSlotB = 0;
					GameState.user.userStage.areaId = 2;
					GameState.user.userStage.stageId = 3;
					SaveCache.Save();
				} else if ( NowCmd == CMD_API_TUTORIAL ) { //APIチュートリアル開始だったら
					SaveCache.Save();
				}
			}
		}
		
		public static bool exec() {
			if(connectScreen != null)return false;
			if (ptr == null)return false;
			if(HasPopup())return false;
			if (0 != WaitState) return false;
			
			++FrameCount;
			// When the timer expires, the pending message is shown unless wait_count is -1. This
			// call returns true without reading a command.
			if (FrameCount >= msg_wait) {
				if (wait_count >= 0) {
					ShowPopup(wait_count,false);
				}
				msg_wait = int.MaxValue;
				return true;
			}

			if (msg_wait != int.MaxValue)  return false;
			
			int cmd=ptr[Offset++];
			// CMD_END_SCRIPT leaves NowCmd at the previous command; after TUT01 it still reads
			// CMD_API_TUTORIAL_END.
			if( cmd != CMD_END_SCRIPT ) NowCmd = cmd;
			switch (cmd) {
			case CMD_END:
				if (msgbox != null) ClosePopupMessage();
				ptr = null;
				IsEnd = false;
				break;
			case CMD_SCENE_FIRST:
				FooterScreen.GetInstance().DisableAllButtons();
				break;
			case CMD_SCENE_NEXT:
				FooterScreen.GetInstance().EnableAllButtons();
				break;
			case CMD_SCENE_SET:
				{
					int arg=ptr[Offset++];
					FooterScreen.GetInstance().SelectButton(arg);
				}
				break;
			case CMD_MESSAGE:
				{
					int arg=ptr[Offset++];
					ShowPopup(arg,false);
				}
				break;
			case CMD_JUMP_SCRIPT:
				{
					int arg=ptr[Offset++];
					GameState.IntSlotB=arg;
				}
				break;
			case CMD_CLOSE_SCENE:
				if(FooterScreen.GetInstance()!=null){
					FooterScreen.GetInstance().SetBackButtonVisible(false);
				}
				break;
			case CMD_END_SCRIPT://End
				if(msgbox!=null)ClosePopupMessage();
				ptr=null;
				IsEnd=false;
				return true;
			case CMD_POPUPWAIT:
				{
					wait_count = ptr[Offset++];
					int waitlow = ptr[Offset++];
					int waithigh = ptr[Offset++];
					// The wait is split into low and high bytes: 185 and 0 give 185, while 44 and
					// 1 would give 44 | 256 = 300.
					msg_wait = waitlow | (waithigh << 8);
				}
				break;
			case CMD_API_TUTORIAL:
				{
					int arg=ptr[Offset++];
					ApiTut_Start(arg);
				}
				break;
			case CMD_API_TUTORIAL_END:
				ApiTutEnd_Start();
				break;
			case CMD_HOLD_INPUT:
				IsEnd=true;
				break;
			case CMD_BLACKFRAME:
				{
					int n = ptr[Offset++];
					SetBlackFlame(n);
				}
				break;
			case CMD_BLACKFRAMEDEL:
				// Only BlackFrame is cleared; Draw checks it first, so the side frames stop
				// drawing too.
				BlackFrame=null;
				break;
			case CMD_WAIT:
				wait_count = -1;
				msg_wait = ptr[Offset++];
				break;
			case CMD_POPUP_NOTCLOSE:
				{
					int wc = ptr[Offset++];
					// DialogType.NULL gives the popup no button, and the wait state keeps exec
					// paused until ClosePopup clears it.
					WaitState = ptr[Offset++];
					ShowPopup(wc,true);
				}
				break;
			case CMD_WAITSTATE:
				WaitState = ptr[Offset++];
				break;
			case CMD_BLACKFRAMEWAIT:
				{
					int n = ptr[Offset++];
					WaitState = ptr[Offset++];
					SetBlackFlame(n);
				}
				break;
			}
			
			return false;
		}

		static void SetBlackFlame(int arg){
			// The path takes the number as two digits, so 8 loads blackfocus/08.
			BlackFrame=Engine.Sprite.CreateFromPath("blackfocus/"+
				arg.ToString("D2"),0,0);
			// Frames 8 and 9 shift by half the extra width: with adjusted width 1136 and base 960,
			// frame 8 moves 88 left and frame 9 moves 88 right.
			if(arg==8)BlackFrame.Move(-((Engine.ScreenInfo.GetAdjustedWidth()-Engine.ScreenInfo.BaseWidth)/2),0);
			if(arg==9)BlackFrame.Move(((Engine.ScreenInfo.GetAdjustedWidth()-Engine.ScreenInfo.BaseWidth)/2),0);
			// Both full sprites are moved by BlackFrame and then by one BlackFrame width to either
			// side.
			BlackFrameL = Engine.Sprite.CreateFromPath("blackfocus/full",0,0).Move(BlackFrame).Move(-BlackFrame.W,0);
			BlackFrameR = Engine.Sprite.CreateFromPath("blackfocus/full",0,0).Move(BlackFrame).Move(BlackFrame.W,0);
		}

		static void ApiTut_Start(int arg){
			tutorialTask=new TutorialTask(arg);
			connectScreen=new LoadingScreen(tutorialTask,null,false);
			// Only the tutorial call clears LockInput; the end call keeps the LoadingScreen
			// default.
			connectScreen.LockInput=false;
			Screens.ScreenManager.GetInstance().AddScreen(connectScreen);
			tutcon = CMD_API_TUTORIAL;
			tutarg = arg;
			conerr=false;
		}
		static void ApiTutEnd_Start(){
			finishTask=new TutorialFinishTask();
			connectScreen=new LoadingScreen(finishTask,null,false);
			Screens.ScreenManager.GetInstance().AddScreen(connectScreen);
			tutcon=CMD_API_TUTORIAL_END;
			tutarg=0;
			conerr=false;
		}
		
		/// <summary>
		/// Does nothing unless the last result failed, and tutcon is 0 after a success, so a
		/// finished call is never repeated.
		/// </summary>
		public static void RetryConnection(){
			if(!conerr)return;
			if(tutcon==CMD_API_TUTORIAL){
				ApiTut_Start(tutarg);
				return;
			}
			if(tutcon==CMD_API_TUTORIAL_END){
				ApiTutEnd_Start();
				return;
			}
		}
		
		public static int GetNowCmd() {
			return NowCmd;
		}
		
		public static bool HasScript() {
			return (ptr!=null);
		}
		
		public static bool HasPopup() {
			return msgbox!=null;
		}
		
		/// <summary>
		/// Ids 1 and 3 or above allow the tutorial; 0, 2 and negative ids do not.
		/// </summary>
		public static bool CanRunTutorial() {
			if(GameState.user==null)return false;
			bool ret=false;
			if(GameState.user.userTutorialId==1)ret=true;
			if(GameState.user.userTutorialId >= 3)ret=true;

			return ret;
		}

		public static void ShowPopup(int no,bool notclose=false) {
			// Message 5 uses text key TUTORIAL_05; the text is trimmed before use.
			string key = string.Format ( "TUTORIAL_{0:D2}", no );
			string msg = GameState.TextProvider.GetText ( key, new object [ 0 ] ).Trim ();
			if (msgbox != null) ClosePopupMessage();
			if(notclose){
				msgbox=new MessageScreen(msg,PopupDialog.DialogType.NULL,"common/tutorialwindow");
			}else{
				msgbox=new MessageScreen(msg,PopupDialog.DialogType.OK,"common/tutorialwindow");
			}
			Screens.ScreenManager.GetInstance().AddScreen(msgbox);
			// Text shorter than two characters is closed at once, so an empty message neither
			// shows nor blocks exec.
			if(msg.Length<2){
				msgbox.ExitScreen();
				msgbox=null;
			}
		}
		
		public static void ClosePopupMessage() {
			if (msgbox == null)return;
			msgbox.ExitScreen();
			msgbox = null;
		}
		
		public static bool IsPopupExiting() {
			if (msgbox == null)return false;
			return msgbox.IsExiting;
		}
		
		public static void Draw(){
			if(BlackFrame!=null){
				// The sprites share one batch scope; the message box draws after it, outside the
				// scope.
				using(new Engine.SpriteBatchScope(Engine.SpriteBatchScope.DrawMode2.DEFAULT))
				{
					if(BlackFrame!=null)BlackFrame.Draw();
					if(BlackFrameL!=null)BlackFrameL.Draw();
					if(BlackFrameR!=null)BlackFrameR.Draw();
				}
			}
			if(msgbox!=null)msgbox.Draw(null);
		}

		public static Engine.TouchScreen GetTutorialGameRun()
		{
			// Stores 4, the number of MP01, as the next script. Offset 6 matters only if exec
			// reads the current ptr before JumpToScript resets Offset to 0.
			Tutorial.Offset = 6;
			GameState.IntSlotB = 4;
			
			Net.Area.SpecialAreaResponseDto area = null;
			// Scans the whole list, so the last area with id 1 wins, and area stays null if none
			// matches; the stage lookup works the same way.
			foreach (Net.Master.MasterAreaResponseDto a in MasterDataCache.data.masterAreaList) {
				if ( a.id == 1 ) {
					area = new Net.Area.SpecialAreaResponseDto ();
					area.areaId = a.id;
					area.areaTypeId = a.areaTypeId;
					area.name = a.name;
				}
			}

			Net.Master.MasterStageResponseDto stage = null;
			foreach (Net.Master.MasterStageResponseDto s in MasterDataCache.data.masterStageList) {
				if(s.id==1){
					stage = s;
				}
			}

			return new LoadingScreen(new AreaStageStart(area, stage, 0),
				new StageLoadingScreen(area,stage,0,5,0,false),false);
		}

	}
}
