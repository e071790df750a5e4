/*
 * Shows one of three area sets, chosen by eventMode, first as a list of areas and then as the
 * stages of one area, both on a paged FriendsStageScreen grid. areaIndex alone switches between
 * the two lists: -1 shows the areas, and any other value shows that area's stages. ShowAreas or
 * ShowStages rebuild the grid through ShowList each time it changes. A story area entered for the
 * first time loads OpeningScreen in place of the list. Picking a stage sets the time bonus, opens
 * StageStartScreen behind a helper-list load and closes this scene.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using Engine;
using Net.Area;
using Net.Master;

namespace App
{
	/// <summary>
	/// ステージ選択。eventMode 0 はストーリー(EventAreas)、2 はボーナス(BonusAreas)、それ以外は配信エリア
	/// (DeliveryAreas)。エリアの一覧からエリアを選ぶとそのステージの一覧になり、ステージを選ぶと
	/// StageStartScreen を開く。一覧は BuildSpecialAreaLists(true) で開放済みのものだけ。
	/// </summary>
	class StageSelectScene : TouchScreen
	{
		/// <summary>
		/// ステージ開始画面の背景。エリアの画像を左へ流して消す (CONST.エリアまとめ の時だけ描かれる)。
		/// </summary>
		public class ScrollDrawBackground
		{
			/// <summary>
			/// Pixels added to scroll per Update call, so an image 960 wide has left after 60
			/// calls.
			/// </summary>
			private const int ScrollSpeed = 16;
			private readonly string imageName;
			private Sprite image;
			private float scroll;

			public ScrollDrawBackground(string imageName)
			{
				this.imageName = imageName;
			}

			public void Update()
			{
				scroll += ScrollSpeed;
			}

			public void DrawScrolling(int y)
			{
				if (image == null)
				{
					// Made on the first draw, so ExitEnd stays false until DrawScrolling has run
					// once.
					image = Sprite.CreateFromPath(imageName, 0, 0);
				}
				using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
				{
					image.SetPosition(-scroll, y);
					image.Draw();
				}
			}

			/// <summary>
			/// True once the image has left the screen.
			/// </summary>
			public bool ExitEnd
			{
				get { return image != null && scroll >= image.W; }
			}
		}

		/// <summary>
		/// Items on one grid page: 13 names make (13 + 5) / 6 = 3 pages.
		/// </summary>
		private const int ItemsPerPage = 6;
		/// <summary>
		/// The IntSlotB value at which Update runs the next tutorial script.
		/// </summary>
		private const int ScriptChooseArea = 25;

		private readonly int eventMode;
		// 表示中のエリア (-1 はエリア一覧)
		private int areaIndex;
		private FriendsStageScreen grid;
		private PageIndicatorScreen pager;
		/// <summary>
		/// Made only after the first stage is cleared, so the entries may stay null.
		/// </summary>
		private readonly Sprite[] modeTabs = new Sprite[3];
		/// <summary>
		/// Null whenever no bonus time is shown.
		/// </summary>
		private TextLabel bonusTimeText;

		/// <summary>
		/// area is an index into the area list when enterMode is 1 (back from StageStartScreen), else
		/// an area id (0 = none: the area list).
		/// </summary>
		public StageSelectScene(int eventMode, int area, int enterMode)
		{
			this.eventMode = eventMode;
			// The area and stage lists come from this call, so it must come before GetAreas.
			MasterDataCache.BuildSpecialAreaLists(true);
			areaIndex = -1;
			List<SpecialAreaResponseDto> areas = GetAreas();
			if (enterMode == 1)
			{
				// An index outside the list leaves -1, which shows the area list.
				if (area >= 0 && area < areas.Count) areaIndex = area;
			}
			else
			{
				// An id that matches no area, such as 0, leaves -1. With several matches the last
				// one wins.
				for (int i = 0; i < areas.Count; i++)
				{
					if (areas[i].areaId == area) areaIndex = i;
				}
			}
		}

		public override void LoadContent()
		{
			base.LoadContent();
			// 初めて入るエリアはオープニングから (最初のフレームで)
			if (IsNewArea())
			{
				// Nothing is built here: no footer, tabs, grid or tutorial. OnFirstFrame loads the
				// opening instead, and Touch ignores taps while grid is null.
				return;
			}
			Manager.AddScreen(FooterScreen.CreateInstance(this));
			FooterScreen.GetInstance().SetTitleSprite("header/header_title_stageselect");
			FooterScreen.GetInstance().SetFooterVisible(true);

			// ストーリー以外のエリアは最初のステージクリア後から
			if (GameState.isFirstStageClear())
			{
				string[] tabs = { "stage/stage_tab_story", "stage/stage_tab_event", "stage/stage_tab_bonus" };
				for (int i = 0; i < modeTabs.Length; i++)
				{
					// Tab i reopens the scene with eventMode i. ModeTab maps every mode but 0 and
					// 2 to tab 1, so tab 1 is the lit one for delivery areas.
					modeTabs[i] = SpriteGroup.AddSprite(tabs[i], 0, 0).SetPosition(-200 + 200 * i, -195).SetLayer(0.5f).SetButton(true);
					if (i != ModeTab())
					{
						modeTabs[i].SetColor(Color.DarkGray);
					}
				}
			}

			if (areaIndex < 0)
			{
				ShowAreas();
			}
			else
			{
				ShowStages();
			}

			Tutorial.Begin(this);
			Tutorial.Run();
		}

		public override void OnFirstFrame()
		{
			base.OnFirstFrame();
			if (IsNewArea())
			{
				// Repeats the LoadContent test. The opening replaces the scene, so the footer is
				// not raised.
				ShowOpening();
				return;
			}
			Manager.BringToFront(FooterScreen.CreateInstance(this));
		}

		public override void UnloadContent()
		{
			// The grid and pager are separate screens and close together with this one.
			CloseList();
			Tutorial.ClearScene();
			base.UnloadContent();
		}

		public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			// Passes false for coveredByOtherScreen, so the base update runs as if uncovered.
			base.Update(gameTime, otherScreenHasFocus, false);

			if (Tutorial.IsPopupExiting())
			{
				// While the tutorial popup is closing, it is closed and the connection retried in
				// place of a tutorial tick.
				Tutorial.ClosePopupMessage();
				Tutorial.RetryConnection();
			}
			else
			{
				Tutorial.Update();
				Tutorial.exec();
				// 入った時のスクリプトが終わったら、エリア選択待ちのスクリプトへ
				if (Tutorial.CanRunTutorial() && !Tutorial.HasScript() && GameState.IntSlotB == ScriptChooseArea)
				{
					// Runs when the tutorial may run, no script is active and IntSlotB equals
					// ScriptChooseArea.
					Tutorial.Run();
				}
			}

			if (bonusTimeText != null)
			{
				// Refreshed on every Update so the remaining time counts down.
				bonusTimeText.SetText(GameState.GetRemainingTimeText());
			}
		}

		public override void Touch(TouchPoint tl, int Count)
		{
			if (grid == null || Manager.ContainsScreenOfType(typeof(LoadingScreen)))
			{
				// Taps are ignored while no grid exists, as during a first-entry opening, or while
				// a loading screen is up.
				return;
			}
			// チュートリアル中は、エリアかステージを選ぶ待ちの時だけ触れる
			if (Tutorial.CanRunTutorial() && Tutorial.GetWaitState() != Tutorial.WAITSTATE_MYPAGE_03 && Tutorial.GetWaitState() != Tutorial.WAITSTATE_MYPAGE_04 && Tutorial.HasScript())
			{
				// During a tutorial script, only the WAITSTATE_MYPAGE_03 and _04 waits, which
				// SelectArea and SelectStage handle, let a tap through.
				Tutorial.HasPopup();
				return;
			}
			// もどる: ステージ一覧からエリア一覧へ
			if (areaIndex >= 0 && FooterScreen.GetInstance().IsTouchBlocked(tl))
			{
				// Checked before the quick-tap test, so any touch the footer blocks counts as
				// back.
				Sound.QueueSe(2);
				areaIndex = -1;
				ShowAreas();
				return;
			}
			// もどる: エリア一覧からマイページへ (ほかのタブの最初の画面と同じ)
			if (areaIndex < 0 && Engine.MainGame.GetInstance().ResumePending && FrameCount > 5)
			{
				// Happens in the area list only, when MainGame reports ResumePending and more than
				// five frames have passed, whatever was touched.
				FooterScreen.GetInstance().ChangeScreen(new MyPageScene(true));
				return;
			}
			if (!tl.IsQuickTap(36))
			{
				return;
			}

			for (int i = 0; i < modeTabs.Length; i++)
			{
				if (modeTabs[i] != null && modeTabs[i].Hit(tl, true) && i != ModeTab())
				{
					Sound.QueueSe(1);
					// The footer took this tap first and holds off its ChangeScreen, so the scene changes itself, as StageStartScreen goes back.
					Manager.AddScreen(new StageSelectScene(i, 0, 0));
					ExitScreen();
					return;
				}
			}
			if (pager != null && pager.arrowSprites[0].Hit(tl, true))
			{
				// Arrow 0 goes back a page and arrow 1 forward; TurnPage drops steps past either
				// end.
				TurnPage(-1);
				return;
			}
			if (pager != null && pager.arrowSprites[1].Hit(tl, true))
			{
				TurnPage(1);
				return;
			}

			// The grid maps the touch to a list index using the current page, or page 0 when there
			// is no pager.
			int index = grid.GetItemIndexAt(tl, (pager != null) ? pager.page : 0);
			if (index < 0)
			{
				return;
			}
			Sound.QueueSe(1);
			if (areaIndex < 0)
			{
				SelectArea(index);
			}
			else
			{
				SelectStage(index);
			}
		}

		public override void Draw(GameTime gameTime)
		{
			using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
			{
				SpriteGroup.Draw(Manager.SpriteBatch);
			}
		}

		/// <summary>
		/// Shows the stages of area index; false for an area not in the list.
		/// </summary>
		public bool SelectArea(int index)
		{
			if (index < 0 || index >= GetAreas().Count)
			{
				return false;
			}
			if (Tutorial.CanRunTutorial() && Tutorial.GetWaitState() == Tutorial.WAITSTATE_MYPAGE_03)
			{
				// In the tutorial's WAITSTATE_MYPAGE_03 wait, the popup closes and IntSlotB is set
				// to 16.
				Tutorial.ClosePopup();
				GameState.IntSlotB = 16;
			}
			// Must be set before IsNewArea, which reads it.
			areaIndex = index;
			if (IsNewArea())
			{
				ShowOpening();
				return true;
			}
			ShowStages();
			Tutorial.Run();
			return true;
		}

		/// <summary>
		/// Opens the stage start for stage index of the shown area, behind the helper list request,
		/// and returns it; null for a stage that is not unlocked (not in the list).
		/// </summary>
		public StageStartScreen SelectStage(int index)
		{
			// The stage lists are indexed by area index, in the same order as the area lists.
			if (areaIndex < 0 || index < 0 || index >= GetStages()[areaIndex].Count)
			{
				return null;
			}
			if (Tutorial.CanRunTutorial() && Tutorial.GetWaitState() == Tutorial.WAITSTATE_MYPAGE_04)
			{
				// In the WAITSTATE_MYPAGE_04 wait, the popup closes and IntSlotB is set to 17.
				Tutorial.ClosePopup();
				GameState.IntSlotB = 17;
			}
			SpecialAreaResponseDto area = GetAreas()[areaIndex];
			// The area's time bonus is stored in GameState before the start screen is made.
			SetTimeBonus(area.areaId);
			MasterAreaResponseDto master = MasterDataCache.FindArea(area.areaId);
			// Uses the image "blank" when the area has no master entry.
			ScrollDrawBackground background = new ScrollDrawBackground((master != null) ? master.imageName : "blank");
			StageStartScreen next = new StageStartScreen(eventMode, areaIndex, index, background);
			// 協力者が減っていたら取り直してから
			Manager.AddScreen(new LoadingScreen(new HelpListTask(), next, false));
			ExitScreen();
			return next;
		}

		private List<SpecialAreaResponseDto> GetAreas()
		{
			// Mode 0 gives story, 2 gives bonus and any other value gives delivery. A null list
			// gives a new empty list, so callers can read Count.
			List<SpecialAreaResponseDto> list = (eventMode == 0) ? MasterDataCache.EventAreas : (eventMode == 2) ? MasterDataCache.BonusAreas : MasterDataCache.DeliveryAreas;
			return list ?? new List<SpecialAreaResponseDto>();
		}

		private List<List<MasterStageResponseDto>> GetStages()
		{
			List<List<MasterStageResponseDto>> list = (eventMode == 0) ? MasterDataCache.EventAreaStages : (eventMode == 2) ? MasterDataCache.BonusAreaStages : MasterDataCache.DeliveryAreaStages;
			return list ?? new List<List<MasterStageResponseDto>>();
		}

		private int ModeTab()
		{
			// eventMode 1 and 3 both give tab 1.
			return (eventMode == 0 || eventMode == 2) ? eventMode : 1;
		}

		/// <summary>
		/// The first entry to the story area the player has just reached (status 5, its stage not yet
		/// tried) shows the opening.
		/// </summary>
		private bool IsNewArea()
		{
			if (eventMode != 0 || areaIndex < 0 || Tutorial.CanRunTutorial())
			{
				// Always false for non-story modes, for the area list and during the tutorial.
				return false;
			}
			Net.User.UserStageResponseDto userStage = GameState.user.userStage;
			// With StageChallengeMaxID at 40 and the player's stage 41 in this area at status 5,
			// this is true. ShowOpening then stores 41, so it is false afterwards.
			return GetAreas()[areaIndex].areaId == userStage.areaId && userStage.status == 5
				&& SaveCache.GetInstance().StageChallengeMaxID < userStage.stageId;
		}

		/// <summary>
		/// The stage is recorded as tried, so the opening shows once; OpeningScreen saves it.
		/// </summary>
		private void ShowOpening()
		{
			Net.User.UserStageResponseDto userStage = GameState.user.userStage;
			MasterStageResponseDto stage = null;
			foreach (MasterStageResponseDto s in GetStages()[areaIndex])
			{
				// Keeps the last stage of the area with the player's stage id. Stays null if none
				// matches and is passed on either way.
				if (s.id == userStage.stageId) stage = s;
			}
			// Stored before the load, so IsNewArea turns false at once.
			SaveCache.GetInstance().StageChallengeMaxID = userStage.stageId;
			Screens.LoadingScreen.Load(Manager, true, null, new OpeningScreen(GetAreas()[areaIndex], stage));
		}

		private void SetTimeBonus(int areaId)
		{
			MasterTimeBonusResponseDto bonus = MasterDataCache.FindTimeBonus(areaId);
			if (bonus == null)
			{
				// No bonus for the area sets IntSlotE to 0, which ShowStages reads as no bonus
				// text, and EndTime to MinValue.
				GameState.IntSlotE = 0;
				GameState.EndTime = DateTime.MinValue;
				return;
			}
			GameState.IntSlotE = bonus.bonusTypeId;
			// DateTime.Parse reads the end time with the current culture and throws on text it
			// cannot parse.
			GameState.EndTime = DateTime.Parse(bonus.endTime);
		}

		private void ShowAreas()
		{
			List<SpecialAreaResponseDto> areas = GetAreas();
			string[] names = new string[areas.Count];
			for (int i = 0; i < areas.Count; i++)
			{
				names[i] = areas[i].name;
			}
			// The area list has no back button and no bonus text.
			FooterScreen.GetInstance().SetBackButtonVisible(false);
			SpriteGroup.Remove(bonusTimeText);
			bonusTimeText = null;
			ShowList(names, -1);
		}

		private void ShowStages()
		{
			SpecialAreaResponseDto area = GetAreas()[areaIndex];
			List<MasterStageResponseDto> stages = GetStages()[areaIndex];
			string[] names = new string[stages.Count];
			int current = -1;
			for (int i = 0; i < stages.Count; i++)
			{
				names[i] = stages[i].name;
				// current stays -1 when the player's stage is not in this area.
				if (stages[i].id == GameState.user.userStage.stageId) current = i;
			}
			// The back button stays hidden while the tutorial can run.
			FooterScreen.GetInstance().SetBackButtonVisible(!Tutorial.CanRunTutorial());

			// 時間限定ボーナスの残り時間
			SetTimeBonus(area.areaId);
			SpriteGroup.Remove(bonusTimeText);
			bonusTimeText = null;
			// IntSlotE was just set by SetTimeBonus above.
			if (GameState.IntSlotE != 0)
			{
				bonusTimeText = (TextLabel)SpriteGroup.AddText(GameState.GetRemainingTimeText(), 0, 0).SetPosition(200, -160).SetColor(new Color(194, 255, 140)).SetLayer(0.6f);
			}
			// チュートリアル中は今のステージだけ選べる
			ShowList(names, (Tutorial.CanRunTutorial() && eventMode == 0) ? current : -1);
		}

		/// <summary>
		/// Lays the names out on the menu grid with its pager; only is the index of the one item left
		/// enabled, or -1 for all.
		/// </summary>
		private void ShowList(string[] names, int only)
		{
			// The old grid and pager close first, so only one set of list screens exists.
			CloseList();
			string[] images = new string[names.Length];
			bool[] enabled = new bool[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				images[i] = "stage/stage_button_select";
				enabled[i] = (only < 0 || only == i);
			}
			FriendsStageScreen.PageData bData = default(FriendsStageScreen.PageData);
			bData.count = names.Length;
			bData.itemNames = images;
			bData.subtitles = names;
			bData.enabledFlags = enabled;
			// 今のステージがまだ遊ばれていなければ NEW (4: 前のステージをクリア, 5: 新しいエリアへ)
			if (eventMode == 0 && (GameState.user.userStage.status == 4 || GameState.user.userStage.status == 5))
			{
				bData.newStageCount = 1;
			}
			grid = new FriendsStageScreen(bData, 0, 0);
			Manager.AddScreen(grid);
			int pages = (names.Length + ItemsPerPage - 1) / ItemsPerPage;
			// The pager is made only for more than one page. With up to six names it stays null,
			// and Touch then uses page 0.
			if (pages > 1)
			{
				pager = new PageIndicatorScreen(0, 130, pages, 0, true);
				Manager.AddScreen(pager);
			}
		}

		private void CloseList()
		{
			if (grid != null)
			{
				grid.ExitScreen();
				grid = null;
			}
			if (pager != null)
			{
				pager.ExitScreen();
				pager = null;
			}
		}

		private void TurnPage(int step)
		{
			int page = pager.page + step;
			// Steps past the first or last page are dropped without a sound.
			if (page < 0 || page >= pager.pageCount)
			{
				return;
			}
			Sound.QueueSe(1);
			pager.page = page;
			// Pager and grid are laid out for the same page, so grid indices match pager.page.
			pager.LayoutPager(page);
			grid.LayoutPage(page);
		}
	}
}
