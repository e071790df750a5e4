/*
 * Runs one side-scrolling stage. A party of kitties walks right along a generated chain of ground
 * pieces, jumps and attacks on touch, and meets monsters, money items and sometimes a boss. The
 * run ends in a clear screen, a continue or give-up request, or, on gacha stages, a cage-and-prize
 * sequence. LoadContent builds the boss data, then the ground, then the monsters and items placed
 * against that ground, then the party. Each frame, Update advances the travelled distance, the
 * follower chain, the boss state machine and the goal check, while Touch drives the pause and
 * game-over dialogs. Draw turns the shared travelled value and the leader's height into camera
 * offsets for the parallax layers.
 */
namespace App
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Net.Area;
    using Net.Master;
    using Net.User;
    using Engine;
    using Engine.Anime;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime;

    /// <summary>
    /// The constructor publishes this scene through the static Instance, and UnloadContent clears
    /// it, so other objects can reach the live scene between the two. Dispose only releases the
    /// continue and give-up loading screens.
    /// </summary>
    public class AdventureScene : TouchScreen, IDisposable
    {
        /// <summary>
        /// When set, ground is laid only up to the current stage distance and the stage grows by
        /// 100 metres at each end. The progress gauge is skipped, and the stage clears only after
        /// the boss has been dead for ten seconds past the base distance. The field is static, so
        /// once set it stays set for later scenes.
        /// </summary>
        public static bool SkipToBoss;
        public static AdventureScene Instance = null;
        public SpecialAreaResponseDto area;
        /// <summary>
        /// A copy of the stage passed to the constructor. Endless and skip-to-boss loops grow its
        /// distance without touching the caller's object.
        /// </summary>
        public MasterStageResponseDto stage;
        private Sprite supportButton;
        private bool supportPageOpen;
        /// <summary>
        /// Scroll position in pixels, starting at the distance given to the constructor. It is both
        /// the run's progress and the camera offset that Draw applies. Metre checks either compare
        /// it with distance * 100 or convert it through PixelsToMetres.
        /// </summary>
        private int travelled;
        /// <summary>
        /// Charge-money cost of a continue, taken from the first entry of shop list 2. When
        /// SkipTutorialFlag is set it is forced to 1, and the affordability check counts item 8
        /// instead.
        /// </summary>
        private int continuePrice;
        /// <summary>
        /// Metre mark at which the distance label next flashes. It starts at 0 and grows by a
        /// quarter of the stage distance each time it is passed.
        /// </summary>
        private int nextMilestone;
        private Sprite SpSky;
        private Sprite backSprite;
        /// <summary>
        /// Running total of the background scroll, minus 9 per frame. DrawBackgroundTiled reduces
        /// it modulo the back sprite's width.
        /// </summary>
        private int backScroll;
        private Sprite jumpButton;
        private Sprite attackButton;
        private Sprite pauseButton;
        private Sprite progressBar;
        private Sprite progressKitty;
        private NumberLabel mtext;
        private NumberLabel appletext;
        private NumberLabel normalChestText;
        private NumberLabel rareChestText;
        private GaugeBar bossGauge;
        private SpriteList uiLayer;
        public SpriteList backLayer;
        /// <summary>
        /// Write slot in the kh ring. UpdateKitties advances it once per call and wraps it at
        /// kh.Length.
        /// </summary>
        private int kh_pos;
        private readonly List<Sprite> preloadSprites = new List<Sprite>();
        /// <summary>
        /// The party in walking order. Index 0 is the leader: it receives jump and attack, and the
        /// followers trail it. Removing index 0 promotes the next kitty.
        /// </summary>
        public readonly List<KittyUnit> kitties = new List<KittyUnit>();
        private int gameOverWait;
        /// <summary>
        /// Pixels added to travelled on each running frame. Whenever UpdateRun changes it, the new
        /// value is pushed to every kitty's Walk.
        /// </summary>
        private int walkSpeed = CONST.RUN.KITTY.SPEED;
        /// <summary>
        /// Centre x of the last ground piece laid. -1920 means no ground exists yet. The value
        /// persists between calls so that later CreateGrounds calls continue the chain.
        /// </summary>
        private int groundX = -1920;
        /// <summary>
        /// Height of the last ground piece. It random-walks between calls and is clamped to
        /// 200..420.
        /// </summary>
        private int groundY = 420;
        private bool goalEffectStarted;
        /// <summary>
        /// Set by DrawEffects once the death effect has finished, or at once in the tutorial.
        /// Update then calls EndRun a single time and clears it.
        /// </summary>
        private bool deathPending;
        private List<MasterStageMonsterResponseDto> stageMonsters;
        /// <summary>
        /// Ring of the leader's positions, one slot per frame for 60 frames. Follower i reads the
        /// slot written 6 * i frames earlier.
        /// </summary>
        private readonly Point[] kh = new Point[60];
        /// <summary>
        /// Normal and rare drop counts shown beside the chest icons.
        /// </summary>
        public readonly DropTally dropTally = new DropTally();
        /// <summary>
        /// Master and drop data of each defeated monster, recorded on Windows only and passed to
        /// the clear screen.
        /// </summary>
        private readonly List<MonsterDrop> monsterDrops = new List<MonsterDrop>();
        /// <summary>
        /// One request entry per defeated monster, holding its key, its id as text and the master
        /// data hash. The list is handed to the clear screen.
        /// </summary>
        private readonly List<StageMonsterRequestDto> defeatedMonsters = new List<StageMonsterRequestDto>();
        public MasterStageMonsterResponseDto boss_master;
        public StageMonsterResponseDto boss_dropinfo;
        public MasterMonsterResponseDto bossMonster;
        /// <summary>
        /// Distances in metres at which the boss first appears or comes back, indexed by bossPhase.
        /// SetupBoss appends one more entry at twice the stage distance.
        /// </summary>
        public List<MasterStageMonsterBossDistanceResponseDto> bossDistances;
        /// <summary>
        /// Hit-point percentages under which the boss escapes, used in order through escapeIndex.
        /// </summary>
        public List<MasterStageMonsterBossEscapeHitPointResponseDto> bossEscapeHitPoints;
        private int helpuserid;
        /// <summary>
        /// Helper state. The value 5 makes the give-up and continue requests send helper id 0.
        /// </summary>
        private int helperstatus;
        private HelpUserResponseDto helpUser;
        /// <summary>
        /// One effect movie serves four uses: symbol 3 plays at a clean goal, symbol 4 on a
        /// wipe-out or on reaching the goal with the boss alive, and symbol 5 before the boss. All
        /// of them share a single frame counter.
        /// </summary>
        private FlashMovie xfleffect;
        /// <summary>
        /// Velocity added to every kitty's x on each frame of the goal effect. It falls by 0.06 for
        /// the first 50 movie frames, then rises by 0.4 per frame.
        /// </summary>
        private float goalDrift;
        /// <summary>
        /// Counts qualifying taps on the pause menu after the option screen has been opened. A tap
        /// only acts once the count has dropped to 0 or below.
        /// </summary>
        private int touchCooldown;
        protected PopupDialog msgbox;
        private LoadingScreen continueLoader;
        private LoadingScreen giveupLoader;
        private TouchScreen gems_scene;
        protected int orderIndex;
        /// <summary>
        /// Frames left in the rise of a leader promoted after the previous one fell. The same value
        /// is the number of pixels it rises on that frame.
        /// </summary>
        private int respawnRise;
        protected BossEnemy bossEnemy;
        /// <summary>
        /// Index into bossDistances for the next distance check. It becomes 1 when the boss first
        /// appears.
        /// </summary>
        protected int bossPhase;
        protected int cp_count;
        /// <summary>
        /// Boss state machine: NULL when the stage has no boss, then Approach, BATTLE and ESCAPE,
        /// and finally DIE.
        /// </summary>
        private BOSS boss_state;
        private Sprite pauseWindow;
        private Sprite optionButton;
        private Sprite giveupButton;
        private Sprite closeButton;
        private Sprite pauseShade;
        /// <summary>
        /// Only RUN lets the world move. Every other state freezes the world and routes taps to
        /// menus or dialogs.
        /// </summary>
        public SceneState sceneState;
        private OtherScreen optionScreen;
        private PopupDialog continueDialog;
        public SpriteList frontLayer;
        private int earnedMoney;
        private int earnedExperience;
        /// <summary>
        /// Next entry of bossEscapeHitPoints to test. Each threshold causes at most one escape.
        /// </summary>
        private int escapeIndex;
        private int skyOffsetX;
        private int skyOffsetY;
        /// <summary>
        /// Read from a feature flag in the constructor. In this mode the goal is never reached: the
        /// stage keeps extending, and loopCount raises monster counts, monster stats and ground
        /// difficulty.
        /// </summary>
        private bool endlessMode;
        /// <summary>
        /// Number of times the stage end has been passed in endless or skip-to-boss mode. It
        /// multiplies the extra monsters, stat points and difficulty changes, and any nonzero value
        /// turns off the boss's distance and hit-point escape checks.
        /// </summary>
        private int loopCount;
        /// <summary>
        /// Stage distance at construction. Endless loops add it to the distance each time, and
        /// skip-to-boss compares travelled against it for the clear.
        /// </summary>
        private int baseDistance;
        /// <summary>
        /// True when the next stage lies in a different event area. It selects the clear text key
        /// without the _STAGE suffix.
        /// </summary>
        private bool nextStageInOtherArea;
        /// <summary>
        /// Prize stage: 10 metres long, with no monsters, items or helper, one flat floor, and the
        /// cage and gacha window sequence at the end.
        /// </summary>
        private bool gachaStage;
        /// <summary>
        /// Step of the gacha-stage ending, NULL while walking. Update runs UpdateRun and
        /// UpdateKitties only in NULL and CLEAR.
        /// </summary>
        private ActionPhase actionPhase;
        private GachaScene gachaScene;
        private int attackReadyWait;
        private Sprite cageSprite;
        private Sprite cageBack;
        private Sprite prizeSprite;
        private Sprite attackReadySprite;
        /// <summary>
        /// Width of the last ground piece. Together with previousGroundWidth it keeps the next
        /// piece's centre clear of both half-widths.
        /// </summary>
        private int groundWidth;
        private int previousGroundWidth;
        /// <summary>
        /// Ground limits from master data, each multiplied by 100 into pixels. groundMin and
        /// groundMax bound a piece's width, widthMin and widthMax the gap between pieces, and
        /// heightMin and heightMax the height step. Endless and gacha modes change this object in
        /// place.
        /// </summary>
        private MasterStageDifficultyResponseDto Difficulty;
        /// <summary>
        /// Counts tutorial pauses. Pause 0 starts the jump-button flash and pause 1 the
        /// attack-button flash, while the tutorial slot is 4.
        /// </summary>
        private int tutorialStep;
        /// <summary>
        /// Leader x that is held fixed while the gacha window is open.
        /// </summary>
        private float heldKittyX;
        private int StageGachaWindowWait;
        /// <summary>
        /// Frames since the boss entered DIE. The skip-to-boss clear waits for ten seconds' worth
        /// of them.
        /// </summary>
        private int bossDeadFrames;
        /// <summary>
        /// Set once the boss warning symbol has finished, so it plays only once.
        /// </summary>
        private bool bossWarningDone;
        private bool goalEffectDone;
        private bool deathEffectDone;
        private bool disposed;

        public int Travelled
        {
            get
            {
                return travelled;
            }
        }

        public List<MasterStageMonsterResponseDto> StageMonsters
        {
            get
            {
                return stageMonsters;
            }
            set
            {
                stageMonsters = value;
            }
        }

        public int EarnedMoney
        {
            get
            {
                return earnedMoney;
            }
        }

        public int WalkSpeed
        {
            get
            {
                return walkSpeed;
            }
            set
            {
                walkSpeed = value;
            }
        }

        /// <summary>
        /// Sets global state for the run and copies the stage. All sprites and objects are built
        /// later, in LoadContent. FooterScreen is switched off here and switched back on in
        /// UnloadContent.
        /// </summary>
        public AdventureScene(SpecialAreaResponseDto area, MasterStageResponseDto stg, int helpuserid, int helperstatus, int distance, bool gachaStage)
        {
            Log.ClearErrors();
            Log.LogDebug(LOG.DumpObjectFields(area));
            Log.LogDebug(LOG.DumpObjectFields(stg));
            DrawBackground.isDraw = false;
            // GameObjects is a global list. Init here and Release in UnloadContent bracket this
            // scene's use of it.
            GameObjects.Init();
            Instance = this;
            endlessMode = FeatureFlags.IsFlagC();
            this.gachaStage = gachaStage;
            if (gachaStage)
            {
                // This writes to the caller's stage object; the copy below then picks up the 10
                // metres.
                stg.distance = 10;
            }
            // Records the highest stage id attempted. The saved value only ever grows.
            if (SaveCache.GetInstance().StageChallengeMaxID < stg.id)
            {
                SaveCache.GetInstance().StageChallengeMaxID = stg.id;
            }
            UseMultiTouch = true;
            this.area = area;
            this.helpuserid = helpuserid;
            this.helperstatus = helperstatus;
            goalEffectStarted = false;
            // A fresh object, so the distance growth in looping modes stays within this scene.
            stage = new MasterStageResponseDto();
            stage.areaId = stg.areaId;
            stage.backImageName = stg.backImageName;
            stage.distance = stg.distance;
            stage.giveGameMoney = stg.giveGameMoney;
            stage.groundImageName = stg.groundImageName;
            stage.id = stg.id;
            stage.limitGameMoney = stg.limitGameMoney;
            stage.name = stg.name;
            stage.nextStageId = stg.nextStageId;
            stage.remoteClass = stg.remoteClass;
            stage.resultCode = stg.resultCode;
            stage.skyImageName = stg.skyImageName;
            stage.stageDifficultyGroupId = stg.stageDifficultyGroupId;
            stage.stageExperience = stg.stageExperience;
            stage.stageMonsterGroupId = stg.stageMonsterGroupId;
            stage.status = stg.status;
            stage.useAction = stg.useAction;
            // A nonzero starting distance also moves the kitties, which AddKitty places at
            // travelled - 100.
            travelled = distance;
            baseDistance = stage.distance;
            FooterScreen.GetInstance().IsActive = false;
            CheckNextStageArea();
        }

        /// <summary>
        /// Only event areas (areaTypeId 1) are checked. Every event-area stage is scanned for the
        /// next stage id, and any match whose area differs from the user's current area sets
        /// nextStageInOtherArea. Nothing here clears the flag. The lists are built with false for
        /// the scan and rebuilt with true afterwards.
        /// </summary>
        private void CheckNextStageArea()
        {
            if (area.areaTypeId == 1)
            {
                MasterDataCache.BuildSpecialAreaLists(false);
                for (int i = 0; i < MasterDataCache.EventAreaStages.Count; i++)
                {
                    for (int j = 0; j < MasterDataCache.EventAreaStages[i].Count; j++)
                    {
                        if (MasterDataCache.EventAreaStages[i][j].id == stage.nextStageId && GameState.user.userStage.areaId != MasterDataCache.EventAreaStages[i][j].areaId)
                        {
                            nextStageInOtherArea = true;
                        }
                    }
                }
                MasterDataCache.BuildSpecialAreaLists(true);
            }
        }

        public SpecialAreaResponseDto GetArea()
        {
            return area;
        }

        public MasterStageResponseDto GetStage()
        {
            return stage;
        }

        /// <summary>
        /// Restarts the run after a paid continue, and in the tutorial after any wipe-out. The full
        /// party is rebuilt at the current travelled position and the scene returns to RUN.
        /// Clearing deathEffectDone and resetting the movie frame lets the death effect play again
        /// on the next wipe-out.
        /// </summary>
        public void Continue()
        {
            CreateKitties();
            deathEffectDone = false;
            sceneState = SceneState.RUN;
            AnimatedSprite.AnimationEnabled = true;
            continueDialog = null;
            xfleffect.ResetFrame();
        }

        /// <summary>
        /// Builds the scene, and the call order matters. SetupBoss fills the boss fields that
        /// CreateGrounds reads to level the ground and to lay long floors near the boss distances.
        /// PlaceMonsters needs that ground for HasGap and FindGround, and PlaceItems avoids the
        /// placed monsters through FindMonster. The header counters are laid out at fixed offsets
        /// from the pause button.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            Engine.MainGame.GetInstance().SetFPS(30);
            Manager.AddScreen(FooterScreen.CreateInstance(this));
            // Low-latency garbage collection for the whole run; UnloadContent restores
            // Interactive.
            GCSettings.LatencyMode = GCLatencyMode.LowLatency;
            FooterScreen.GetInstance().SetFooterVisible(false);
            FooterScreen.GetInstance().SetHeaderVisible(false);
            List<MasterShopResponseDto> list = MasterDataCache.GetShops(2);
            // Shop list 2 must contain at least one entry.
            continuePrice = list[0].chargeMoney;
            if (CONST.SkipTutorialFlag)
            {
                continuePrice = 1;
            }
            // Special areas (type 2) record the status per stage; every other area marks the
            // user's current stage status as 1.
            if (area.areaTypeId == 2)
            {
                GameState.UpdateSpecialStageStatus(area.areaId, stage.id, 1);
            }
            else
            {
                GameState.user.userStage.status = 1;
            }
            uiLayer = new SpriteList();
            backLayer = new SpriteList();
            frontLayer = new SpriteList();
            jumpButton = uiLayer.AddSprite("adventure/ad_button_jump", 0, 0);
            // The jump button sits in the bottom-left corner and the attack button in the
            // bottom-right, each inset by 5 pixels.
            jumpButton.SetPosition(-ScreenInfo.GetAdjustedWidth() / 2 + jumpButton.W / 2, 0f).MoveToBottom().Move(5f, 5f);
            attackButton = uiLayer.AddSprite("adventure/ad_button_attack", 0, 0);
            attackButton.SetPosition(ScreenInfo.GetAdjustedWidth() / 2 - attackButton.W / 2, 0f).MoveToBottom().Move(-5f, 5f);
            if (DEBUG.DebugFlagT)
            {
                float x = jumpButton.x;
                float y = jumpButton.y;
                jumpButton.x = attackButton.x;
                jumpButton.x = attackButton.x;
                attackButton.x = x;
                attackButton.y = y;
            }
            pauseButton = uiLayer.AddSprite("adventure/ad_button_pause", 0, 0).MoveToLeft().MoveToTop().Move(5f, 40f);
            if (gachaStage)
            {
                pauseButton.SetVisible(false);
            }
            bossGauge = GaugeBar.Create("adventure/ad_boss_gauge_bg", "adventure/ad_boss_gauge_frame", "adventure/ad_boss_gauge_gauge");
            bossGauge.SetVisible(false).MoveToBottom().Move(0f, -50f);
            uiLayer.Add(bossGauge);
            xfleffect = new FlashMovie("detheffct");
            // The distance label is positioned 480 pixels right of the pause button. UpdateRun
            // rewrites it every running frame.
            mtext = (NumberLabel)uiLayer.AddFontText("ad_num40", "000m", 0, 0).SetPosition(pauseButton.x + 480f, pauseButton.y + 20f);
            Sprite sprite = uiLayer.AddSprite("common/icon_apple", 0, 0).SetPosition(pauseButton.x + 50f, pauseButton.y);
            appletext = (NumberLabel)uiLayer.AddFontText("ad_num23", "0", 0, 0).SetPosition(pauseButton.x + 80f, pauseButton.y + 18f).SetOrigin(Sprite.Anchor.MiddleLeft);
            Sprite sprite2 = uiLayer.AddSprite("adventure/ad_icon_chest_nomal", 0, 0).SetPosition(pauseButton.x + 170f, pauseButton.y);
            normalChestText = (NumberLabel)uiLayer.AddFontText("ad_num23", "0", 0, 0).SetPosition(pauseButton.x + 210f, pauseButton.y + 18f).SetOrigin(Sprite.Anchor.MiddleLeft);
            Sprite sprite3 = uiLayer.AddSprite("adventure/ad_icon_chest_red", 0, 0).SetPosition(pauseButton.x + 270f, pauseButton.y);
            rareChestText = (NumberLabel)uiLayer.AddFontText("ad_num23", "0", 0, 0).SetPosition(pauseButton.x + 310f, pauseButton.y + 18f).SetOrigin(Sprite.Anchor.MiddleLeft);
            // PlaceItems and PlaceMonsters place nothing on gacha stages, so the money and chest
            // counters are hidden.
            if (gachaStage)
            {
                sprite.SetVisible(false);
                sprite2.SetVisible(false);
                sprite3.SetVisible(false);
                appletext.SetVisible(false);
                normalChestText.SetVisible(false);
                rareChestText.SetVisible(false);
            }
            Tutorial.Begin(this);
            SaveCache.GetInstance();
            // Presets the tutorial slot for area 1, stages 1 and 2, before Tutorial.Run. Update
            // checks for the value 4 when it decides to flash the jump and attack buttons.
            if (area.areaId == 1)
            {
                if (stage.id == 1)
                {
                    GameState.IntSlotB = 4;
                }
                else if (stage.id == 2)
                {
                    GameState.IntSlotB = 18;
                }
            }
            Tutorial.Run();
            SetupBoss();
            CreateGrounds();
            PlaceMonsters();
            CreateKitties();
            PlaceItems();
            CreateProgressGauge();
            // Both backdrops are drawn at double scale. UpdateRun slides the sky 960 pixels left
            // over the length of the stage.
            SpSky = Sprite.CreateFromPath(stage.skyImageName, 0, 0).SetScale(2f).SetPosition((float)(960 - ScreenInfo.GetAdjustedWidth() / 2), 0f).SetLayer(0.01f);
            backSprite = Sprite.CreateFromPath(stage.backImageName, 0, 0).SetScale(2f).SetPosition(480f, 0f).SetLayer(0.02f);
            // Each line of bg/divpos.txt is read as name,x,y. A line whose name equals the back
            // image name, without "bg/" and in lower case, sets skyOffsetX and skyOffsetY, and a
            // later match overwrites an earlier one.
            string[] array = FileStore.ReadLines("bg/divpos.txt");
            string[] array2 = null;
            string[] array3 = array;
            foreach (string text in array3)
            {
                array2 = text.Split(',');
                if (array2[0].Equals(stage.backImageName.Replace("bg/", string.Empty).ToLower()))
                {
                    skyOffsetX = Utility.ParseInt(array2[1]);
                    skyOffsetY = Utility.ParseInt(array2[2]);
                }
            }
            if (Engine.Environment.os == Engine.Environment.OS.ANDROID)
            {
                skyOffsetX = (skyOffsetY = 0);
            }
            // -9999 marks history slots not yet written. Until 6 * i frames have been recorded,
            // follower i reads such a slot and is placed far off screen.
            for (int j = 0; j < kh.Length; j++)
            {
                kh[j].X = -9999;
                kh[j].Y = -9999;
            }
            // Stays hidden until a continue dialog opens in a Japanese environment.
            supportButton = uiLayer.AddSprite("common/button_blank_yellow_large", 0, 0).SetPosition(-180f, -165f);
            supportButton.SetVisible(false);
        }

        /// <summary>
        /// Brings the footer back in front of this screen, because it was added before this
        /// screen's first frame.
        /// </summary>
        public override void OnFirstFrame()
        {
            base.OnFirstFrame();
            Manager.BringToFront(FooterScreen.CreateInstance(this));
        }

        /// <summary>
        /// Scatters limitGameMoney money items between 640 pixels and 200 pixels short of the stage
        /// end. A candidate within 5 pixels of a monster is dropped without a retry, so fewer items
        /// can appear. Ground is searched at offsets 0, -50, +100, -150, +200 and so on from the
        /// candidate. Once the next offset passes 1000, a bare GameObject at y 190 takes the
        /// ground's place. The item itself always stays at the original x.
        /// </summary>
        private void PlaceItems()
        {
            if (gachaStage)
            {
                return;
            }
            List<Point> list = new List<Point>();
            for (int i = 0; i < GameState.StageStart.limitGameMoney; i++)
            {
                int num = Utility.RandomBetween(640, stage.distance * 100 - 200);
                int num2 = 0;
                int num3 = 0;
                if (FindMonster(num + num3, 5) == null)
                {
                    GameObject ground = null;
                    while (ground == null)
                    {
                        ground = FindGround(num + num3, 5);
                        if (num3 < 0)
                        {
                            num3 = (num3 - 50) * -1;
                        }
                        else
                        {
                            num3 = (num3 + 50) * -1;
                        }
                        if (num3 > 1000)
                        {
                            ground = new GameObject();
                            ground.y = 190f;
                        }
                    }
                    // Sets the height above the ground top (ground.y - H / 2) to between 0 and 220
                    // pixels. The inner random caps the outer one, so small draws are common and
                    // items lean toward the full 220 pixels up. Example: ground top 300, inner
                    // draw 150, outer draw 40 gives 300 - (220 - 40) = 120. The two clamps below
                    // keep the result between top - 220 and top.
                    num2 = (int)(ground.y - ground.H / 2) - (220 - Utility.RandomBetween(0, Utility.RandomBetween(0, 220)));
                    if (num2 < ground.y - ground.H / 2 - 220f)
                    {
                        num2 = (int)(ground.y - ground.H / 2) - 220;
                    }
                    if (num2 > ground.y - ground.H / 2)
                    {
                        num2 = (int)(ground.y - ground.H / 2);
                    }
                    list.Add(new Point(num, num2));
                    GameObjects.Add(new ItemObject("ditem", 1)).Move((float)num, (float)num2);
                }
            }
        }

        /// <summary>
        /// Places every non-boss stage monster; master type 2 is left to SetupBoss. Each stage
        /// monster is placed once for each master entry with its id. The range is normally 640
        /// pixels to 200 pixels before the end, and is replaced by the master's own range or, in
        /// endless mode, by a range ahead of the current position. Endless mode then adds extra
        /// copies.
        /// </summary>
        private void PlaceMonsters()
        {
            if (gachaStage || GameState.StageStart.stageMonsterList == null)
            {
                return;
            }
            int num = 0;
            List<StageMonsterResponseDto> list = new List<StageMonsterResponseDto>();
            List<MasterStageMonsterResponseDto> list2 = new List<MasterStageMonsterResponseDto>();
            Log.LogDebug("モンスター情報");
            foreach (StageMonsterResponseDto item in GameState.StageStart.stageMonsterList)
            {
                bool flag = false;
                foreach (MasterStageMonsterResponseDto masterStageMonster in MasterDataCache.data.masterStageMonsterList)
                {
                    if (masterStageMonster.id == item.id)
                    {
                        flag = true;
                        if (masterStageMonster.stageMonsterTypeId != 2)
                        {
                            int min = 640;
                            int max = stage.distance * 100 - 200;
                            // The master range replaces the default only when both bounds are
                            // positive, in metres times 100. Example: bounds of 20 and 50 give
                            // 2000..5000 pixels.
                            if (masterStageMonster.minDistance > 0 && masterStageMonster.maxDistance > 0)
                            {
                                min = masterStageMonster.minDistance * 100;
                                max = masterStageMonster.maxDistance * 100;
                            }
                            // Endless monsters go ahead of the player. Example: travelled 30000
                            // gives 30640..60640 pixels.
                            if (endlessMode)
                            {
                                min = travelled + 640;
                                max = travelled * 2 + 640;
                            }
                            Log.LogDebug(LOG.DumpObjectFields(item));
                            Log.LogDebug(LOG.DumpObjectFields(masterStageMonster));
                            PlaceMonster(item, masterStageMonster, min, max);
                            list.Add(item);
                            list2.Add(masterStageMonster);
                            num++;
                        }
                    }
                }
            }
            // Adds loopCount * GetZeroB() extra monsters, each a random pick from those placed in
            // this call, within the same forward range.
            if (endlessMode)
            {
                int min2 = travelled + 640;
                int max2 = travelled * 2 + 640;
                for (int i = 0; i < loopCount * FeatureFlags.GetZeroB(); i++)
                {
                    int index = Engine.Random.G.Rand((long)list.Count);
                    PlaceMonster(list[index], list2[index], min2, max2);
                }
            }
        }

        /// <summary>
        /// Draws a random x in min..max again while HasGap finds an empty point nearby, for at most
        /// 100 draws. The last draw is used even if it is still near a gap. The monster stands on
        /// the ground top, lifted by its sprite height and its master height; with no ground under
        /// x it is placed at y -240. In endless mode it gains loopCount * GetZeroC() stat points:
        /// draws below 30 add attack, 30 to 59 defense, and the rest hit points.
        /// </summary>
        private void PlaceMonster(StageMonsterResponseDto dropinfo, MasterStageMonsterResponseDto master, int min, int max)
        {
            MonsterObject monster = null;
            int num2;
            int num = 0;
            do
            {
                num2 = Utility.Random(min, max);
                num++;
            }
            while (HasGap(num2) && num < 100);
            monster = new MonsterObject(master, dropinfo);
            GameObject ground = FindGround(num2, 0);
            if (ground == null)
            {
                monster.SetPosition(num2, -240f);
            }
            else
            {
                monster.SetPosition(num2, ground.GetTop() - monster.H - MasterDataCache.Monster(master.monsterId).height);
            }
            if (endlessMode)
            {
                for (int num3 = loopCount * FeatureFlags.GetZeroC(), i = 0; i < num3; i++)
                {
                    int num4 = Engine.Random.G.Rand(100L);
                    if (num4 < 30)
                    {
                        monster.mon.attack++;
                        continue;
                    }
                    if (num4 < 60)
                    {
                        monster.mon.defense++;
                        continue;
                    }
                    monster.mon.hitPoint++;
                }
            }
            GameObjects.Add(monster);
        }

        /// <summary>
        /// Takes the first stage monster whose master type is 2 as the boss and ignores any others.
        /// It loads the boss's monster data, appearance distances and escape thresholds, and
        /// appends a last distance of twice the stage distance, so a phase index one past the
        /// master entries still finds a value. The state starts at Approach and the boss image is
        /// preloaded. Without a boss, boss_state stays NULL and boss_master stays null.
        /// </summary>
        private void SetupBoss()
        {
            if (gachaStage || GameState.StageStart.stageMonsterList == null)
            {
                return;
            }
            foreach (StageMonsterResponseDto stageMonster in GameState.StageStart.stageMonsterList)
            {
                foreach (MasterStageMonsterResponseDto masterStageMonster in MasterDataCache.data.masterStageMonsterList)
                {
                    if (masterStageMonster.id != stageMonster.id || masterStageMonster.stageMonsterTypeId != 2)
                    {
                        continue;
                    }
                    boss_master = masterStageMonster;
                    boss_dropinfo = stageMonster;
                    bossMonster = MasterDataCache.Monster(masterStageMonster.monsterId);
                    bossDistances = MasterDataCache.GetBossDistances(masterStageMonster.stageMonsterBossId);
                    bossEscapeHitPoints = MasterDataCache.GetBossEscapeHitPoints(masterStageMonster.stageMonsterBossId);
                    Log.LogDebug("ボス情報");
                    Log.LogDebug(LOG.DumpObjectFields(bossMonster));
                    Log.LogDebug(LOG.DumpObjectFields(bossDistances));
                    Log.LogDebug(LOG.DumpObjectFields(bossEscapeHitPoints));
                    MasterStageMonsterBossDistanceResponseDto masterStageMonsterBossDistanceResponseDto = new MasterStageMonsterBossDistanceResponseDto();
                    masterStageMonsterBossDistanceResponseDto.bossDistance = stage.distance * 2;
                    bossDistances.Add(masterStageMonsterBossDistanceResponseDto);
                    boss_state = BOSS.Approach;
                    preloadSprites.Add(Sprite.CreateFromPath(bossMonster.imageName, 0, 0));
                    if (DEBUG.DebugFlagS)
                    {
                        SkipToBoss = true;
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the first object of exactly type GroundObject, not a subclass, whose left-right
        /// span overlaps the open range x - gap .. x + gap, or null if none does. With gap 0, x
        /// must lie strictly inside the piece.
        /// </summary>
        public GameObject FindGround(int x, int gap)
        {
            foreach (GameObject f in GameObjects.List)
            {
                if (f.GetType() == typeof(GroundObject) && x + gap > f.GetLeft() && x - gap < f.GetRight())
                {
                    return f;
                }
            }
            return null;
        }

        /// <summary>
        /// Same overlap test for objects of exactly type MonsterObject. A BossEnemy or any other
        /// subtype does not match.
        /// </summary>
        public GameObject FindMonster(int x, int gap)
        {
            foreach (GameObject f in GameObjects.List)
            {
                if (f.GetType() == typeof(MonsterObject) && x + gap > f.GetLeft() && x - gap < f.GetRight())
                {
                    return f;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns true when any of the points x, x ± 20, ..., x ± 180 at height 240 has no object,
        /// that is, when an empty spot lies within 180 pixels. PlaceMonster uses it to keep
        /// monsters away from gaps.
        /// </summary>
        private bool HasGap(int x)
        {
            for (int i = 0; i < 10; i++)
            {
                if (GameObjects.Collision(x - i * 20, 240) == null)
                {
                    return true;
                }
                if (GameObjects.Collision(x + i * 20, 240) == null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the party from scratch. Deck slots 1 to 4, skipping index -2, are mapped into
        /// walking positions 0 to 3 by each character's orderNum. The saved helper position then
        /// takes over its slot, as kind 2 on normal stages or kind 0 (empty) on gacha stages. Kind
        /// 1 is an own character. Positions are walked in order and each kitty created gets the
        /// next index, so the first one found becomes the leader.
        /// </summary>
        private void CreateKitties()
        {
            if (kitties.Count > 0)
            {
                foreach (KittyUnit item in kitties)
                {
                    GameObjects.Remove(item);
                }
                kitties.Clear();
            }
            int[] array = new int[4];
            int[] array2 = new int[4];
            for (int i = 0; i < 4; i++)
            {
                if (GameState.GetDeckCharacterIndex(i + 1) == -2)
                {
                    continue;
                }
                Net.User.UserCharacterResponseDto userCharacterResponseDto = GameState.GetDeckCharacter(i + 1);
                if (userCharacterResponseDto != null)
                {
                    // orderNum is 1-based and must be 1 to 4 to index the four positions.
                    orderIndex = userCharacterResponseDto.orderNum - 1;
                    array[orderIndex] = i + 1;
                    array2[orderIndex] = 1;
                }
            }
            if (!gachaStage)
            {
                // Any own kitty already mapped to the helper's position is displaced.
                orderIndex = SaveCache.GetInstance().helper_character_position;
                array[orderIndex] = 1;
                array2[orderIndex] = 2;
            }
            else
            {
                orderIndex = SaveCache.GetInstance().helper_character_position;
                array[orderIndex] = 1;
                array2[orderIndex] = 0;
            }
            Log.LogDebug("キティ情報");
            int num = 0;
            for (int j = 0; j < 4; j++)
            {
                if (array2[j] == 1)
                {
                    Net.User.UserCharacterResponseDto userCharacterResponseDto2 = GameState.GetDeckCharacter(j + 1);
                    if (userCharacterResponseDto2 == null)
                    {
                        continue;
                    }
                    orderIndex = userCharacterResponseDto2.orderNum - 1;
                    GameState.FindCharacterStatusByGid(userCharacterResponseDto2.id);
                    AddKitty(num++, userCharacterResponseDto2);
                    continue;
                }
                if (array2[j] != 2)
                {
                    continue;
                }
                helpUser = GameState.FindHelpUser(helpuserid, helperstatus);
                // A userId of 0 means no helper was found, and that position stays empty.
                if (helpUser.userId != 0)
                {
                    Net.User.UserCharacterResponseDto userCharacterResponseDto3 = new Net.User.UserCharacterResponseDto();
                    userCharacterResponseDto3.characterId = helpUser.characterId;
                    userCharacterResponseDto3.characterLevelExperience = helpUser.characterLevelExperience;
                    userCharacterResponseDto3.characterLevelNum = helpUser.characterLevelNum;
                    userCharacterResponseDto3.characterPartsId = helpUser.characterPartsId;
                    // The helper is inserted into the user's character list under id int.MinValue.
                    // UnloadContent removes it by the same id.
                    userCharacterResponseDto3.id = int.MinValue;
                    GameState.user.userCharacterList.Add(userCharacterResponseDto3);
                    GameState.FindCharacterStatusByGid(userCharacterResponseDto3.id);
                    AddKitty(num++, userCharacterResponseDto3);
                    preloadSprites.Add(Sprite.CreateFromPath(MasterDataCache.FindCharacterSkill(userCharacterResponseDto3.characterId).imageName, 0, 0));
                    preloadSprites.Add(Sprite.CreateFromPath(MasterDataCache.FindCharacterAttack(userCharacterResponseDto3.characterId).imageName, 0, 0));
                }
            }
            array = null;
            array2 = null;
            // In the tutorial's area 1, stage 2 run, the leader starts with full special energy.
            if (Tutorial.CanRunTutorial() && stage.areaId == 1 && stage.id == 2)
            {
                kitties[0].SpecialEnergyMax();
            }
            GC.Collect(0);
        }

        /// <summary>
        /// Adds the kitty at index i, which must equal kitties.Count before the Add, because
        /// kitties[i] is used right after. It starts 100 pixels left of travelled and 200 pixels
        /// up. Layers run 0.85, 0.75, 0.65, 0.55 by index, so kitties nearer the front of the line
        /// draw on top. Only index 0 is Main. Each kitty is registered with ScriptBridge under a
        /// name that ends in its index.
        /// </summary>
        private void AddKitty(int i, Net.User.UserCharacterResponseDto sk)
        {
            Log.LogDebug(LOG.DumpObjectFields(sk));
            kitties.Add(new KittyUnit(i, sk));
            kitties[i].x = -100 + travelled;
            kitties[i].y = -200f;
            kitties[i].Walk = WalkSpeed;
            kitties[i].SetOriginFraction(0f, 0.2f);
            kitties[i].SetLayer(0.85f - i * 0.1f);
            if (i == 0)
            {
                kitties[i].Main = true;
            }
            else
            {
                kitties[i].Main = false;
            }
            GameObjects.Add(kitties[i]);
            object obj = kitties[i];
            ScriptBridge.Register("キティ状態" + i, ref obj);
        }

        /// <summary>
        /// Lays ground pieces rightward from groundX until groundX passes the stage distance in
        /// metres, or 100 metres beyond it in normal mode. Each centre follows the last by half of
        /// each width plus a random gap; each height steps randomly and is clamped. A piece becomes
        /// one long floor of twice the stage distance when both gap limits are below 1, within 50
        /// metres of the end, or within 100 metres of a boss distance. Looping modes call this
        /// again at each end, continuing from groundX.
        /// </summary>
        private void CreateGrounds()
        {
            bool flag = true;
            GroundObject ground = null;
            Difficulty = MasterDataCache.FindStageDifficulty(stage.stageDifficultyGroupId);
            Log.LogDebug("地面難易度情報");
            Log.LogDebug(LOG.DumpObjectFields(Difficulty));
            // One random tint per call, applied to the pieces only in endless and skip-to-boss
            // modes.
            Microsoft.Xna.Framework.Color color = new Microsoft.Xna.Framework.Color((int)Engine.Random.G.Rand(255L), (int)Engine.Random.G.Rand(255L), (int)Engine.Random.G.Rand(255L));
            if (endlessMode || SkipToBoss)
            {
                // Master data without gaps is given default gap and step ranges in the looping
                // modes.
                if (Difficulty.widthMin < 1f && Difficulty.widthMax < 1f)
                {
                    Difficulty.widthMax = 3f;
                    Difficulty.widthMin = 1f;
                    Difficulty.heightMax = 2f;
                    Difficulty.heightMin = 1f;
                }
            }
            // Zero gap limits on gacha stages force the long-floor rule below, and the gacha rule
            // then widens the piece to four times the distance.
            if (gachaStage)
            {
                Difficulty.widthMax = 0f;
                Difficulty.widthMin = 0f;
                Difficulty.heightMax = 0f;
                Difficulty.heightMin = 0f;
            }
            // Makes loopCount * GetZeroD() random changes. Draws 0 to 15 raise widthMax, 16 to 31
            // widthMin, 32 to 47 heightMax and 48 to 63 heightMin; 64 to 79 lower groundMin; the
            // rest lower groundMax. The caps afterwards limit gaps to 6 and 5, height steps to 3
            // and 2, and keep piece widths at least 2 and 1.
            if (endlessMode)
            {
                for (int num = loopCount * FeatureFlags.GetZeroD(), i = 0; i < num; i++)
                {
                    int num2 = Engine.Random.G.Rand(100L);
                    if (num2 < 16)
                    {
                        Difficulty.widthMax += 1f;
                        continue;
                    }
                    if (num2 < 32)
                    {
                        Difficulty.widthMin += 1f;
                        continue;
                    }
                    if (num2 < 48)
                    {
                        Difficulty.heightMax += 1f;
                        continue;
                    }
                    if (num2 < 64)
                    {
                        Difficulty.heightMin += 1f;
                        continue;
                    }
                    if (num2 < 80)
                    {
                        Difficulty.groundMin -= 1f;
                        continue;
                    }
                    Difficulty.groundMax -= 1f;
                }
                if (Difficulty.widthMax > 6f)
                {
                    Difficulty.widthMax = 6f;
                }
                if (Difficulty.widthMin > 5f)
                {
                    Difficulty.widthMin = 5f;
                }
                if (Difficulty.heightMax > 3f)
                {
                    Difficulty.heightMax = 3f;
                }
                if (Difficulty.heightMin > 2f)
                {
                    Difficulty.heightMin = 2f;
                }
                if (Difficulty.groundMax <= 2f)
                {
                    Difficulty.groundMax = 2f;
                }
                if (Difficulty.groundMin <= 1f)
                {
                    Difficulty.groundMin = 1f;
                }
            }
            do
            {
                previousGroundWidth = groundWidth;
                groundWidth = (int)Engine.Random.G.Rand((long)(int)(Difficulty.groundMin * 100f), (long)(int)(Difficulty.groundMax * 100f));
                // For the first piece there is no previous width, so the new random width is used
                // on both sides.
                if (previousGroundWidth == 0)
                {
                    previousGroundWidth = groundWidth;
                }
                int num3 = (int)(Difficulty.widthMax * 100f);
                int min = (int)(Difficulty.widthMin * 100f);
                int num4 = (int)(Difficulty.heightMax * 100f);
                int min2 = (int)(Difficulty.heightMin * 100f);
                // The first piece, laid from groundX -1920, is at least 1920 pixels wide.
                if (groundX == -1920 && groundWidth < 1920)
                {
                    groundWidth = 1920;
                }
                if (Difficulty.widthMin < 1f && Difficulty.widthMax < 1f)
                {
                    groundWidth = stage.distance * 100 * 2;
                }
                // In normal mode, every piece once groundX is past the point 50 metres before the
                // end is a single long floor.
                if (groundX > (stage.distance - 50) * 100 && !endlessMode && !SkipToBoss)
                {
                    groundWidth = stage.distance * 100 * 2;
                }
                if (gachaStage)
                {
                    groundWidth = stage.distance * 100 * 4;
                }
                // Within 100 metres (10000 pixels) before any boss distance, the piece becomes a
                // long floor.
                if (!SkipToBoss && boss_master != null && flag)
                {
                    for (int j = 0; j < bossDistances.Count; j++)
                    {
                        if (groundX > bossDistances[j].bossDistance * 100 - 10000)
                        {
                            groundWidth = stage.distance * 100 * 2;
                        }
                    }
                }
                // Example: on the first piece a random width of 800 is kept as the previous width
                // before the 1920 minimum applies. With a gap of 150, groundX = -1920 + 400 + 960
                // + 150 = -410, so the piece spans -1370..550.
                groundX = groundX + previousGroundWidth / 2 + groundWidth / 2 + (int)Engine.Random.G.Rand((long)min, (long)num3);
                // Steps the height by a random amount between minus one draw and plus another
                // draw, each draw taken from heightMin..heightMax times 100.
                groundY = (int)(groundY + Engine.Random.G.Rand(-Engine.Random.G.Rand((long)min2, (long)num4), Engine.Random.G.Rand((long)min2, (long)num4)));
                // Stages with a boss keep all ground level at 420.
                if (boss_master != null)
                {
                    groundY = 420;
                }
                if (groundY < 200)
                {
                    groundY = 200;
                }
                if (groundY > 420)
                {
                    groundY = 420;
                }
                ground = new GroundObject(stage.groundImageName, groundWidth);
                ground.Move((float)groundX, (float)groundY).SetLayer(0.05f);
                if (endlessMode || SkipToBoss)
                {
                    ground.color = color;
                }
                GameObjects.Add(ground);
            }
            while ((endlessMode || SkipToBoss) ? (CONST.RUN.PixelsToMetres(groundX) <= stage.distance) : (CONST.RUN.PixelsToMetres(groundX) <= stage.distance + 100f));
        }

        /// <summary>
        /// Per-frame update. Touches are dispatched first in every state, because Touch also runs
        /// the menus. Tutorial pauses and non-RUN states stop early, after game-over polling. With
        /// no kitties left, it waits for deathPending from DrawEffects and then calls EndRun.
        /// Otherwise the run, the followers, the boss and the goal check advance, and
        /// GameObjects.Update runs last unless CheckGoal has already unloaded the scene.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            if (IsUnloaded)
            {
                return;
            }
            if (gachaStage)
            {
                UpdateGachaStage();
            }
            else
            {
                // The footer accepts input only while the run is not moving. On gacha stages
                // UpdateGachaStage sets it instead.
                FooterScreen.GetInstance().IsActive = !(sceneState == SceneState.RUN);
            }
            FrameCount++;
            TouchPoint[] array = TouchManager.GetAllTouches();
            for (int i = 0; i < array.Count(); i++)
            {
                Touch(array[i].Clone(), i);
            }
            if (FrameCount == 0)
            {
                OnFirstFrame();
            }
            if (Tutorial.IsPopupExiting())
            {
                if (Tutorial.IsHoldingInput())
                {
                    sceneState = SceneState.RUN;
                }
                Tutorial.ClosePopupMessage();
                Tutorial.RetryConnection();
                AnimatedSprite.AnimationEnabled = true;
            }
            Tutorial.Update();
            // Each tutorial exec pauses the scene. With the tutorial slot at 4, the first two also
            // start an endless white-and-black flash on the jump button and then on the attack
            // button.
            if (Tutorial.exec())
            {
                if (GameState.IntSlotB == 4)
                {
                    if (tutorialStep == 0)
                    {
                        Anime.Add(jumpButton, new AnimeEffect[] { new 無限(new AnimeEffect[] { new ColorFlash(15, Microsoft.Xna.Framework.Color.White), new ColorFlash(15, Microsoft.Xna.Framework.Color.Black) }) });
                    }
                    else if (tutorialStep == 1)
                    {
                        Anime.Add(attackButton, new AnimeEffect[] { new 無限(new AnimeEffect[] { new ColorFlash(15, Microsoft.Xna.Framework.Color.White), new ColorFlash(15, Microsoft.Xna.Framework.Color.Black) }) });
                    }
                }
                tutorialStep++;
                sceneState = SceneState.PAUSE;
                return;
            }
            if (sceneState == SceneState.GAMEOVER || sceneState == SceneState.GEMS)
            {
                UpdateGameOver();
            }
            if (sceneState != SceneState.RUN)
            {
                if (Tutorial.CanRunTutorial())
                {
                    Anime.Update();
                }
                return;
            }
            // With the whole party gone, only animations and the death hand-off run. EndRun fires
            // once, after DrawEffects sets deathPending.
            if (kitties.Count < 1)
            {
                Anime.Update();
                UpdateKitties();
                if (deathPending)
                {
                    deathPending = false;
                    deathEffectDone = false;
                    EndRun();
                }
                return;
            }
            TextBox.SetText(0, "先頭キティＸ座標：" + kitties[0].x);
            TextBox.SetText(1, "先頭キティＹ座標：" + kitties[0].y);
            Anime.Update();
            if (FrameCount == 1)
            {
                Sound.BGMLoopPlay(2);
            }
            // From the goal distance onward, every monster and kitty is made non-hittable.
            if (IsNearGoal(0))
            {
                Type monsterType = typeof(MonsterObject);
                Type kittyType = typeof(KittyUnit);
                foreach (GameObject item in GameObjects.List)
                {
                    if (item != null && (item.GetType() == monsterType || item.GetType() == kittyType))
                    {
                        item.Hittable = false;
                    }
                }
            }
            // Past the CLEAR phase of a gacha stage, walking and the follower chain stop.
            if (actionPhase == ActionPhase.NULL || actionPhase == ActionPhase.CLEAR)
            {
                UpdateRun();
                UpdateKitties();
            }
            UpdateBoss();
            CheckGoal();
            // CheckGoal may already have loaded the next screen, in which case updating the
            // objects is skipped.
            if (IsUnloaded)
            {
                return;
            }
            GameObjects.Update();
        }

        /// <summary>
        /// Runs the gacha ending in order: NULL, CLEAR, AttackReady, Launch, START, WINDOW. Passing
        /// the distance spawns the cage and prize. When the leader crosses screen centre, the
        /// attack-ready sign shows for 15 frames. Launch slides the scroll and cage until the cage
        /// is centred. START then holds the party cheering for 1.5 seconds before the gacha screen
        /// opens.
        /// </summary>
        private void UpdateGachaStage()
        {
            if (actionPhase == ActionPhase.NULL)
            {
                if (CONST.RUN.PixelsToMetres(travelled) > stage.distance)
                {
                    actionPhase = ActionPhase.CLEAR;
                    cageBack = uiLayer.AddSprite("anywhay/blank", 0, 0);
                    if (StageGachaDataRequest.ResponseDtoJustBefore.givingCharacterList.Count > 0)
                    {
                        // The prize shown is the first given character, else the first given item,
                        // else a blank sprite.
                        prizeSprite = uiLayer.Add(GameState.CreateItemSprite(StageGachaDataRequest.ResponseDtoJustBefore.givingCharacterList[0].characterId, StageGachaDataRequest.ResponseDtoJustBefore.givingCharacterList[0].characterPartsId));
                        prizeSprite.SetScale(1.5f);
                    }
                    else if (StageGachaDataRequest.ResponseDtoJustBefore.givingItemList.Count > 0)
                    {
                        prizeSprite = uiLayer.Add(GameState.GetItemSprite(StageGachaDataRequest.ResponseDtoJustBefore.givingItemList[0].itemId, 0, 0, 0, 0));
                    }
                    else
                    {
                        prizeSprite = uiLayer.AddSprite("anywhay/blank", 0, 0);
                    }
                    cageSprite = uiLayer.AddSprite("adventure/torikago", 0, 0);
                    cageSprite.SetPosition(ScreenInfo.GetAdjustedWidth() / 2 + cageSprite.W / 2 - 5, -30f);
                    AlignCage();
                }
            }
            else if (actionPhase == ActionPhase.CLEAR)
            {
                AlignCage();
                // UpdateRun stops advancing travelled once the phase leaves NULL, so the camera
                // holds while the leader keeps walking. AttackReady begins when the leader's right
                // edge passes the screen's centre.
                if (kitties[0].x - travelled + kitties[0].W > ScreenInfo.GetAdjustedWidth() / 2)
                {
                    actionPhase = ActionPhase.AttackReady;
                    attackReadySprite = uiLayer.AddSprite("adventure/attack_ready", 0, 0).Move((float)(ScreenInfo.GetAdjustedWidth() / 2 - 100), 0f);
                }
            }
            else if (actionPhase == ActionPhase.AttackReady)
            {
                attackReadyWait++;
                if (attackReadyWait == 15)
                {
                    attackReadySprite.SetVisible(false);
                    actionPhase = ActionPhase.Launch;
                }
            }
            else if (actionPhase == ActionPhase.Launch)
            {
                // Example: with an adjusted width of 960 and a cage 200 wide, the cage starts at
                // 575, reaches 5 after 57 frames, and is then snapped to 0.
                int num = 10;
                travelled += num;
                cageSprite.Move((float)(-num), 0f);
                AlignCage();
                if (Math.Abs(cageSprite.x) < num)
                {
                    cageSprite.x = 0f;
                    AlignCage();
                    actionPhase = ActionPhase.START;
                    StageGachaWindowWait = 0;
                    heldKittyX = kitties[0].x;
                    attackButton.SetVisible(false);
                    jumpButton.SetVisible(false);
                    for (int i = 0; i < kitties.Count; i++)
                    {
                        if (kitties[i] != null)
                        {
                            kitties[i].Main = false;
                            kitties[i].Cheer();
                        }
                    }
                }
            }
            else if (actionPhase == ActionPhase.START)
            {
                kitties[0].x = heldKittyX;
                StageGachaWindowWait++;
                // Waits for 1.5 seconds' worth of frames, converted by Utility.FPS.
                if (StageGachaWindowWait > Utility.FPS(1.5))
                {
                    actionPhase = ActionPhase.WINDOW;
                    EnsureWindow();
                    Manager.BringToFront(gachaScene);
                    Manager.BringToFront(FooterScreen.CreateInstance(this));
                    // The cage, prize and backing are raised to 0.652, 0.651 and 0.65. AlignCage
                    // is no longer called in this phase, so these layers stay.
                    cageSprite.SetLayer(0.652f);
                    prizeSprite.SetLayer(0.651f);
                    cageBack.SetLayer(0.65f);
                }
            }
            else if (actionPhase == ActionPhase.WINDOW)
            {
                kitties[0].x = heldKittyX;
                Manager.BringToFront(gachaScene);
            }
            // The footer stays active for the whole gacha ending.
            FooterScreen.GetInstance().IsActive = true;
        }

        /// <summary>
        /// Keeps the backing and prize aligned with the cage, with the prize offset vertically by
        /// half the height difference minus 40. The final line puts the cage one full layer above
        /// the prize, giving cage 1.32, prize 0.32 and backing 0.31.
        /// </summary>
        private void AlignCage()
        {
            cageBack.Move(cageSprite);
            prizeSprite.Move(cageSprite).Move(0f, (int)((cageSprite.H - prizeSprite.H) / 2 - 40));
            if (cageSprite != null)
            {
                cageSprite.SetLayer(0.3f);
            }
            if (cageBack != null)
            {
                cageBack.SetLayer(0.31f);
            }
            if (prizeSprite != null)
            {
                prizeSprite.SetLayer(0.32f);
            }
            if (attackReadySprite != null)
            {
                attackReadySprite.SetLayer(0.33f);
            }
            cageSprite.SetLayer(prizeSprite.Layer + 1f);
        }

        /// <summary>
        /// Polls the game-over side screens. When the market popup closes, EndRun runs again, which
        /// reopens the continue dialog and rechecks the balance if payments are enabled. A finished
        /// continue request restarts the run. A finished give-up request drops the helper and loads
        /// the my-page scene.
        /// </summary>
        private void UpdateGameOver()
        {
            if (sceneState == SceneState.GEMS && gems_scene.IsExiting)
            {
                EndRun();
            }
            if (continueLoader != null && continueLoader.IsLoadSucceeded())
            {
                continueLoader.ExitScreen();
                continueLoader = null;
                Continue();
            }
            if (giveupLoader != null && giveupLoader.IsLoadSucceeded())
            {
                giveupLoader.ExitScreen();
                giveupLoader = null;
                GameState.RemoveHelpUser(helpuserid);
                AnimatedSprite.AnimationEnabled = true;
                Screens.LoadingScreen.Load(Manager, true, null, new Screens.GameScreen[1]
                {
                    new MyPageScene(false)
                });
            }
        }

        /// <summary>
        /// Advances the boss. Approach spawns the boss 100 pixels before the first distance, 100
        /// pixels ahead of the scroll position, and enters BATTLE. BATTLE ends in DIE when hit
        /// points reach 0 or the boss object is deleted. On the first pass, BATTLE also moves to
        /// ESCAPE when the next distance is passed or hit points fall under the next threshold.
        /// ESCAPE brings the boss back at the next distance, or on the next frame once loopCount is
        /// nonzero.
        /// </summary>
        private void UpdateBoss()
        {
            if (boss_state == BOSS.NULL)
            {
                return;
            }
            if (boss_state == BOSS.DIE)
            {
                bossDeadFrames++;
                return;
            }
            if (boss_state == BOSS.Approach)
            {
                if (travelled >= bossDistances[0].bossDistance * 100 - 100)
                {
                    bossEnemy = new BossEnemy(boss_master, boss_dropinfo);
                    bossEnemy.StartMotion("通常").SetPosition(travelled + 100, -240f);
                    GameObjects.Add(bossEnemy);
                    bossPhase = 1;
                    boss_state = BOSS.BATTLE;
                    Sound.BGMLoopPlay(3);
                }
            }
            else if (boss_state == BOSS.BATTLE)
            {
                // Defeat returns the music to the running track and hides the gauge.
                if (bossEnemy.HP < 1)
                {
                    boss_state = BOSS.DIE;
                    bossGauge.visible = false;
                    Sound.BGMLoopPlay(2);
                    return;
                }
                // A boss deleted without its hit points reaching 0 also counts as DIE. The
                // kitties' walk speed is restored.
                if (bossEnemy.Delete)
                {
                    bossEnemy = null;
                    if (kitties.Count > 0)
                    {
                        for (int i = 0; i < kitties.Count; i++)
                        {
                            kitties[i].Walk = WalkSpeed;
                        }
                    }
                    boss_state = BOSS.DIE;
                    bossGauge.visible = false;
                    Sound.BGMLoopPlay(2);
                    return;
                }
                bossGauge.visible = true;
                bossGauge.SetGauge((float)bossEnemy.HP / (float)bossMonster.hitPoint);
                if (loopCount == 0)
                {
                    // Passing the next distance while still fighting sends the boss away.
                    // bossPhase already points at the distance where ESCAPE will bring it back.
                    if (travelled > bossDistances[bossPhase].bossDistance * 100 - 100)
                    {
                        bossPhase++;
                        bossEnemy.Escape();
                        boss_state = BOSS.ESCAPE;
                        Sound.BGMLoopPlay(2);
                    }
                    // Example: with hitPoint 1000, HP 450 and threshold 50, the check 450 * 100 /
                    // 1000 = 45 < 50 triggers the escape, and the next threshold is used from then
                    // on.
                    if (bossEscapeHitPoints.Count > escapeIndex && bossEnemy.HP > 0 && bossEnemy.HP * 100 / bossMonster.hitPoint < bossEscapeHitPoints[escapeIndex].bossEscapeHitPoint)
                    {
                        escapeIndex++;
                        bossEnemy.Escape();
                        boss_state = BOSS.ESCAPE;
                        Sound.BGMLoopPlay(2);
                    }
                }
            }
            else if (boss_state == BOSS.ESCAPE)
            {
                bossGauge.visible = true;
                bossGauge.SetGauge((float)bossEnemy.HP / (float)bossMonster.hitPoint);
                // On the first pass the boss stays away until travelled reaches 100 pixels before
                // bossDistances[bossPhase]. Later loops return it at once.
                if (loopCount == 0)
                {
                    if (bossDistances.Count < bossPhase)
                    {
                        return;
                    }
                    if (travelled < bossDistances[bossPhase].bossDistance * 100 - 100)
                    {
                        return;
                    }
                }
                bossPhase++;
                bossEnemy.SetVisible(true);
                bossEnemy.StartMotion("通常").SetPosition(travelled + 100, -240f);
                bossEnemy.ComeBack();
                boss_state = BOSS.BATTLE;
                Sound.BGMLoopPlay(3);
            }
        }

        /// <summary>
        /// Decides when the run ends. Endless mode never clears. Skip-to-boss clears only after the
        /// base distance, with the boss dead for ten seconds. Gacha stages stop the party once the
        /// ending sequence is under way. Normal stages clear 20 metres past the distance. Key codes
        /// 67, 82 and 71, and app re-activation, are also handled here.
        /// </summary>
        private void CheckGoal()
        {
            if (endlessMode)
            {
                return;
            }
            if (SkipToBoss)
            {
                if (CONST.RUN.PixelsToMetres(travelled) >= baseDistance && boss_state == BOSS.DIE && bossDeadFrames > Utility.FPS(10.0))
                {
                    ClearStage();
                }
            }
            else if (CONST.RUN.PixelsToMetres(travelled) > stage.distance && gachaStage)
            {
                if (actionPhase != ActionPhase.NULL && actionPhase != ActionPhase.CLEAR)
                {
                    for (int i = 0; i < kitties.Count; i++)
                    {
                        kitties[i].Walk = 0;
                    }
                }
            }
            else if (CONST.RUN.PixelsToMetres(travelled) > stage.distance + 20f)
            {
                ClearStage();
            }
            // While key code 67 is down, outside gacha stages, the boss is marked dead and the
            // stage clears.
            if (!gachaStage && Utility2.IsKeyDown(67))
            {
                boss_state = BOSS.DIE;
                ClearStage();
            }
            // Key code 82 or the app being re-activated opens the pause menu through OnResume.
            if (Utility2.IsKeyDown(82) || Engine.MainGame.GetInstance().OnActivated)
            {
                OnResume();
            }
            // While key code 71 is down, every MonsterObject and BossEnemy takes maximum damage
            // and every uncollected item is counted as collected.
            if (!Utility2.IsKeyDown(71))
            {
                return;
            }
            foreach (GameObject item in GameObjects.List)
            {
                if (item.GetType() == typeof(MonsterObject))
                {
                    ((MonsterObject)item).Damage(true, int.MaxValue, 1, true);
                }
                if (item.GetType() == typeof(BossEnemy))
                {
                    ((BossEnemy)item).Damage(true, int.MaxValue, 1, true);
                }
            }
            foreach (GameObject item in GameObjects.List)
            {
                ItemObject itemObject = item as ItemObject;
                if (item.GetType() == typeof(ItemObject) && !itemObject.Get)
                {
                    AddMoney(1);
                    itemObject.Get = true;
                    item.visible = false;
                }
            }
        }

        /// <summary>
        /// Returns true once travelled reaches the stage distance minus MinusGapMetre metres.
        /// Endless mode always returns false. Example: distance 300 and a gap of 10 give true from
        /// 290 metres on.
        /// </summary>
        public bool IsNearGoal(int MinusGapMetre = 0)
        {
            if (endlessMode)
            {
                return false;
            }
            if (CONST.RUN.PixelsToMetres(travelled) < stage.distance - MinusGapMetre)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Advances one running frame. It updates the labels, adds WalkSpeed to travelled, flashes
        /// the distance label at quarter marks, scrolls the backdrops, and either extends the stage
        /// in looping modes or moves the progress marker.
        /// </summary>
        private void UpdateRun()
        {
            if (gachaStage && actionPhase != ActionPhase.NULL)
            {
                return;
            }
            // The label stops at the stage distance, and D3 pads it to three digits, so 7 metres
            // shows as "007m".
            if (IsNearGoal())
            {
                mtext.SetText("ad_num40", stage.distance.ToString("D3") + "m");
            }
            else
            {
                mtext.SetText("ad_num40", CONST.RUN.PixelsToMetres(travelled).ToString("D3") + "m");
            }
            travelled += WalkSpeed;
            // Example: with distance 400 the step is 100 metres, so flashes come at 10000, 20000,
            // 30000 and 40000 pixels, while the 0 mark is passed without a flash. A distance below
            // 4 gives a step of 0, so the label never flashes.
            if (travelled >= nextMilestone * 100)
            {
                if (nextMilestone > 0)
                {
                    Anime.Add(mtext, new AnimeEffect[] { new ColorFlash(4, Microsoft.Xna.Framework.Color.YellowGreen), new AnimeEffect(4), new ColorFlash(4, Microsoft.Xna.Framework.Color.White), new AnimeEffect(4), new ColorFlash(4, Microsoft.Xna.Framework.Color.YellowGreen), new AnimeEffect(4), new ColorFlash(4, Microsoft.Xna.Framework.Color.White) });
                }
                nextMilestone += stage.distance / 4;
            }
            appletext.SetText("ad_num23", earnedMoney.ToString());
            normalChestText.SetText("ad_num23", dropTally.Nomal.ToString());
            rareChestText.SetText("ad_num23", dropTally.Rare.ToString());
            // On Windows only, the speed is recomputed every frame. Example: base speed 10, 250
            // metres, setting 100 and multiplier 2 give 10 + 250 / 100 * 2 = 14, using integer
            // division.
            if (Engine.Environment.os == Engine.Environment.OS.WINDOWS)
            {
                int previousSpeed = WalkSpeed;
                if (FeatureFlags.GetZeroA() > 0)
                {
                    WalkSpeed = CONST.RUN.KITTY.SPEED + CONST.RUN.PixelsToMetres(travelled) / FeatureFlags.GetSetting100() * FeatureFlags.GetZeroA();
                }
                else
                {
                    WalkSpeed = FeatureFlags.GetSetting13();
                }
                if (WalkSpeed != previousSpeed && kitties.Count > 0)
                {
                    for (int i = 0; i < kitties.Count; i++)
                    {
                        kitties[i].Walk = WalkSpeed;
                    }
                }
            }
            backSprite.x -= 9f;
            backScroll -= 9;
            // When the back sprite's right edge passes the base screen width, it jumps right by
            // its own width, so the scrolling repeats.
            if (backSprite.GetRight() < ScreenInfo.BaseWidth)
            {
                backSprite.x += backSprite.W;
            }
            // Moves the sky by 960 divided by the number of frames in distance + 20 metres.
            // Example: distance 300 at speed 10 takes 32000 / 10 = 3200 frames, about 0.3 pixels
            // per frame.
            SpSky.x -= 960f / ((float)(stage.distance + 20f) * 100f / WalkSpeed);
            if (endlessMode || SkipToBoss)
            {
                // At the stage end in a looping mode, objects more than one base screen width
                // behind the leader are deleted. The distance grows by 100 metres in skip-to-boss
                // or by baseDistance in endless, and ground (plus monsters in endless) is added
                // from the old end onward.
                if (CONST.RUN.PixelsToMetres(travelled) >= stage.distance)
                {
                    loopCount++;
                    foreach (GameObject item in GameObjects.List)
                    {
                        if (item.x + item.W < kitties[0].x - ScreenInfo.BaseWidth)
                        {
                            item.Delete = true;
                        }
                    }
                    if (SkipToBoss)
                    {
                        stage.distance += 100;
                    }
                    else
                    {
                        stage.distance += baseDistance;
                    }
                    CreateGrounds();
                    if (endlessMode)
                    {
                        PlaceMonsters();
                    }
                }
            }
            else if (IsNearGoal() && progressKitty != null)
            {
                progressKitty.SetPosition(progressBar.W / 2, -190f);
            }
            else if (progressKitty != null)
            {
                // Maps progress onto a bar 90 percent of the screen wide. Example: width 960 gives
                // a bar of 864 and a margin of 48; halfway gives 48 + 432 - 480 = 0, the bar's
                // centre.
                float num = travelled / (stage.distance * 100f);
                int num2 = (int)(ScreenInfo.GetAdjustedWidth() * 0.9);
                int num3 = (ScreenInfo.GetAdjustedWidth() - num2) / 2;
                progressKitty.SetPosition((float)num3 + (float)num2 * num - (float)(ScreenInfo.GetAdjustedWidth() / 2), -190f);
            }
        }

        /// <summary>
        /// Builds the progress bar 190 pixels up, 90 percent of the screen wide, with ticks at the
        /// centre, both ends and both quarter points. The looping modes have no fixed end, so they
        /// skip it.
        /// </summary>
        private void CreateProgressGauge()
        {
            if (endlessMode || SkipToBoss)
            {
                return;
            }
            progressBar = uiLayer.AddSprite("adventure/ad_progress_gauge_bar", 0, 0).SetPosition(0f, -190f).SetSize((int)(ScreenInfo.GetAdjustedWidth() * 0.9), 0);
            uiLayer.AddSprite("adventure/ad_progress_gauge_scale", 0, 0).SetPosition(0f, -190f);
            uiLayer.AddSprite("adventure/ad_progress_gauge_scale", 0, 0).SetPosition(progressBar.W / 2, -190f);
            uiLayer.AddSprite("adventure/ad_progress_gauge_scale", 0, 0).SetPosition(-(progressBar.W / 2), -190f);
            uiLayer.AddSprite("adventure/ad_progress_gauge_scale", 0, 0).SetPosition(progressBar.W / 4, -190f);
            uiLayer.AddSprite("adventure/ad_progress_gauge_scale", 0, 0).SetPosition(-(progressBar.W / 4), -190f);
            progressKitty = uiLayer.AddSprite("adventure/ad_progress_gauge_kitty", 0, 0).SetPosition(-256f, -190f);
        }

        /// <summary>
        /// Records the leader's position, then places each follower from the history. It handles a
        /// fallen leader, whose successor rises from below, and a deleted leader, whose successor
        /// takes over at once. It also maps key codes 90 (jump), 88 and 2 (attack) and a pending
        /// resume on Windows (attack) to the leader.
        /// </summary>
        private void UpdateKitties()
        {
            if (kitties.Count < 1)
            {
                return;
            }
            kh[kh_pos].X = (int)kitties[0].x;
            kh[kh_pos].Y = (int)kitties[0].y;
            for (int i = 1; i < kitties.Count; i++)
            {
                int num = kh_pos - 6 * i;
                if (num < 0)
                {
                    num = kh.Length + num;
                }
                // Follower i uses the leader's position from 6 * i frames earlier, moved left by
                // (W - 60) * i and right by WalkSpeed for each of those frames. Example: W 160,
                // speed 10, i 1 gives X - (100 - 60) = X - 40.
                kitties[i].x = kh[num].X - ((kitties[0].W - 60) * i - WalkSpeed * (6 * i));
                // A follower is never more than 50 pixels ahead of the kitty before it.
                if (kitties[i - 1].x - kitties[i].x < -50f)
                {
                    kitties[i].x = kitties[i - 1].x - -50f;
                }
                kitties[i].y = kh[num].Y;
            }
            kh_pos++;
            if (kh_pos >= kh.Length)
            {
                kh_pos = 0;
            }
            // Example: respawnRise starts at 32, so the rise covers 31 + 30 + ... + 0 = 496
            // pixels, from 400 up to -96. The kitty becomes Main with zero gravity when the count
            // reaches 0.
            if (respawnRise > 0)
            {
                respawnRise--;
                kitties[0].x = travelled + -100;
                kitties[0].y -= respawnRise;
                if (respawnRise == 0)
                {
                    kitties[0].Main = true;
                    kitties[0].Gravity = 0;
                }
            }
            else
            {
                // A leader that has fallen below y 400 is removed, and the next kitty is placed at
                // that height 100 pixels behind the scroll position to begin its rise.
                if (kitties[0].y > 400f)
                {
                    if (DEBUG.超連射)
                    {
                        kitties[0].Gravity = -32;
                        return;
                    }
                    GameObjects.Remove(kitties[0]);
                    kitties.RemoveAt(0);
                    if (kitties.Count < 1)
                    {
                        return;
                    }
                    kitties[0].x = travelled + -100;
                    kitties[0].y = 400f;
                    kitties[0].Gravity = 2004318071;
                    respawnRise = 32;
                }
                // A deleted leader is dropped from the list at once. If none remain, the
                // death-effect path in DrawEffects takes over.
                if (kitties[0].Delete)
                {
                    Sound.QueueSe(21);
                    kitties.RemoveAt(0);
                    if (kitties.Count < 1)
                    {
                        gameOverWait = Utility.FPS(1.0);
                        return;
                    }
                    kitties[0].Main = true;
                }
            }
            if (Utility2.IsKeyDown(90))
            {
                Jump();
            }
            if (Utility2.IsKeyDown(88))
            {
                Attack();
            }
            if (Utility2.IsKeyDown(2))
            {
                Attack();
            }
            if (Engine.Environment.os == Engine.Environment.OS.WINDOWS && Engine.MainGame.GetInstance().ResumePending)
            {
                Attack();
            }
            if (DEBUG.超連射 && FrameCount % 5 == 0)
            {
                Jump();
                Attack();
            }
        }

        /// <summary>
        /// Opens the clear screen. The text key depends on whether the boss died and on whether the
        /// next stage is in another area; when the boss was never met or fought, the key stays null
        /// and the clear flag stays true. A boss still alive gives a not-cleared result, and in the
        /// tutorial a retry dialog is shown instead. Money is doubled when IntSlotE is 2.
        /// </summary>
        private void ClearStage()
        {
            bool flag = true;
            string text = null;
            if (boss_state == BOSS.DIE)
            {
                flag = true;
                text = "BOSS_DIE_CLEAR";
                if (!nextStageInOtherArea)
                {
                    text = "BOSS_DIE_CLEAR_STAGE";
                }
            }
            else if (boss_state == BOSS.BATTLE || boss_state == BOSS.ESCAPE || boss_state == BOSS.Approach)
            {
                flag = false;
                text = "BOSS_NODIE_NOCLEAR";
                if (!nextStageInOtherArea)
                {
                    text = "BOSS_NODIE_NOCLEAR_STAGE";
                }
                if (Tutorial.CanRunTutorial())
                {
                    GameState.IntSlotB = 15;
                    AnimatedSprite.AnimationEnabled = false;
                    sceneState = SceneState.RETRY;
                    msgbox = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02").SetLocalizedText("TUTORIAL_RETRY1");
                    return;
                }
            }
            int num = 1;
            num = ((GameState.IntSlotE != 2) ? 1 : 2);
            Screens.LoadingScreen.Load(Manager, true, null, new Screens.GameScreen[1]
            {
                new StageClearScreen(area, stage, helpuserid, helperstatus, earnedExperience, earnedMoney * num, defeatedMonsters, flag, text, monsterDrops, CONST.RUN.PixelsToMetres(travelled))
            });
        }

        /// <summary>
        /// Ends a failed run. The tutorial continues at once for free. Otherwise the state becomes
        /// GAMEOVER, and either a give-up request is sent (when giving up, or when payments are
        /// disabled) or the continue dialog opens. Helper status 5 sends helper id 0.
        /// </summary>
        public void EndRun(bool giveup = false)
        {
            if (Tutorial.CanRunTutorial())
            {
                Continue();
                return;
            }
            if (continueDialog != null)
            {
                continueDialog = null;
            }
            sceneState = SceneState.GAMEOVER;
            Sound.QueueSe(18);
            int num = helpuserid;
            if (helperstatus == 5)
            {
                num = 0;
            }
            if (giveup)
            {
                giveupLoader = new LoadingScreen(new StageGiveupRequest(GetArea(), GetStage(), num), null, false);
                Manager.AddScreen(giveupLoader);
            }
            else if (!GameState.gameConfigResponseDto.paymentExecuteFlag)
            {
                giveupLoader = new LoadingScreen(new StageGiveupRequest(GetArea(), GetStage(), num), null, false);
                Manager.AddScreen(giveupLoader);
            }
            else
            {
                CreateContinueMessageBox();
            }
        }

        /// <summary>
        /// Opens the Yes/No continue dialog. With too little to pay, the CONTINUE2 text leads to
        /// the market. Otherwise the CONTINUE text shows the item 8 count in skip mode, or the
        /// price and balance. On Japanese environments the support button shows as well.
        /// </summary>
        private void CreateContinueMessageBox()
        {
            if (IsShortOfContinueCost())
            {
                if (Engine.Environment.IsJapanese())
                {
                    supportButton.visible = true;
                }
                continueDialog = new PopupDialog(PopupDialog.DialogType.YesNo, "common/popupwindow_02").SetLocalizedText(GameState.WWTicketString("CONTINUE2"));
            }
            else
            {
                if (Engine.Environment.IsJapanese())
                {
                    supportButton.visible = true;
                }
                if (CONST.SkipTutorialFlag)
                {
                    continueDialog = new PopupDialog(PopupDialog.DialogType.YesNo, "common/popupwindow_02").SetLocalizedText(GameState.WWTicketString("CONTINUE"), GameState.GetItemCount(8));
                }
                else
                {
                    continueDialog = new PopupDialog(PopupDialog.DialogType.YesNo, "common/popupwindow_02").SetLocalizedText(GameState.WWTicketString("CONTINUE"), continuePrice, GameState.user.user.chargeMoney);
                }
            }
        }

        /// <summary>
        /// Skip mode needs at least one of item 8; otherwise the user's charge money must cover
        /// continuePrice.
        /// </summary>
        private bool IsShortOfContinueCost()
        {
            if (CONST.SkipTutorialFlag)
            {
                return GameState.GetItemCount(8) < 1;
            }
            return GameState.user.user.chargeMoney < continuePrice;
        }

        /// <summary>
        /// Routes one touch, in priority order: tutorial waits for a jump or attack tap, footer
        /// blocking, the support page, the pause button and pending resume, then menus and dialogs
        /// in non-RUN states, and finally play input. Each step that handles the touch returns, so
        /// later steps never see it.
        /// </summary>
        public override void Touch(TouchPoint tl, int Count)
        {
            if (Tutorial.CanRunTutorial() && tl.IsTapped())
            {
                // Wait states 48266 and 42877 accept only taps on the jump and attack buttons,
                // which are hit-tested at 4 times their width and twice their height.
                if (Tutorial.GetWaitState() == 48266)
                {
                    if (jumpButton.HitScaled(tl.GetX(), tl.GetY(), 4f, 2f))
                    {
                        Tutorial.ClosePopup();
                        Jump();
                        sceneState = SceneState.RUN;
                        return;
                    }
                }
                else if (Tutorial.GetWaitState() == 42877 && attackButton.HitScaled(tl.GetX(), tl.GetY(), 4f, 2f))
                {
                    Tutorial.ClosePopup();
                    Attack();
                    sceneState = SceneState.RUN;
                    return;
                }
            }
            if (FooterScreen.GetInstance().IsCloseButtonVisible())
            {
                if (FooterScreen.GetInstance().IsTouchBlocked(tl))
                {
                    Sound.QueueSe(2);
                    FooterScreen.GetInstance().StopServerRequest();
                    supportPageOpen = false;
                    return;
                }
            }
            else if (supportButton != null && !supportPageOpen && tl.IsQuickTap(36) && supportButton.visible && supportButton.Hit(tl, true))
            {
                supportPageOpen = true;
                MarketGridScreen.OpenSupportPage();
                return;
            }
            if (supportPageOpen)
            {
                return;
            }
            if (tl.IsQuickTap(36) && pauseButton.Hit(tl, true))
            {
                Pause();
                return;
            }
            if (Engine.Environment.os != Engine.Environment.OS.WINDOWS && Engine.MainGame.GetInstance().ResumePending)
            {
                Pause();
                return;
            }
            if (sceneState != SceneState.RUN)
            {
                // In menus, a quick tap counts, and a pending resume counts only for the first
                // touch of the frame (Count 0).
                if (tl.IsQuickTap(36) || Engine.MainGame.GetInstance().ResumePending && Count == 0)
                {
                    if (Tutorial.HasScript())
                    {
                        Tutorial.HasPopup();
                    }
                    else if (sceneState == SceneState.PAUSE)
                    {
                        if (optionScreen != null && !optionScreen.popDel)
                        {
                            return;
                        }
                        // Example: after the option screen opens, touchCooldown is 2. Once it
                        // closes, the first tap lowers it to 1 and is swallowed, and the second
                        // lowers it to 0 and acts.
                        touchCooldown--;
                        if (touchCooldown > 0)
                        {
                            return;
                        }
                        if (msgbox != null && msgbox.visible)
                        {
                            if (msgbox.IsButtonPressed(PopupDialog.Button.YES))
                            {
                                EndRun(true);
                            }
                            else
                            {
                                msgbox.SetVisible(false);
                            }
                        }
                        else if (closeButton.Hit(tl, true) || Engine.MainGame.GetInstance().ResumePending)
                        {
                            sceneState = SceneState.RUN;
                            AnimatedSprite.AnimationEnabled = true;
                            pauseWindow.visible = false;
                            pauseShade.visible = false;
                            optionButton.visible = false;
                            giveupButton.visible = false;
                            closeButton.visible = false;
                        }
                        else if (giveupButton.Hit(tl, true))
                        {
                            if (Tutorial.CanRunTutorial())
                            {
                                return;
                            }
                            if (msgbox == null)
                            {
                                msgbox = new PopupDialog(PopupDialog.DialogType.YesNo, "common/popupwindow_02").SetLocalizedText("CONTINUE3");
                            }
                            msgbox.SetVisible(true);
                        }
                        else if (optionButton.Hit(tl, true))
                        {
                            optionScreen = new OtherScreen(OtherScreen.MODE.Restricted);
                            touchCooldown = 2;
                            Manager.AddScreen(optionScreen);
                        }
                    }
                    else if (sceneState == SceneState.GAMEOVER)
                    {
                        if (!GameState.gameConfigResponseDto.paymentExecuteFlag)
                        {
                            return;
                        }
                        // YES on CONTINUE sends the continue request, YES on CONTINUE2 opens the
                        // market in GEMS state, and YES on CONTINUE3 sends the give-up. The null
                        // checks on the loaders keep a second tap from sending a request twice.
                        if (continueDialog != null)
                        {
                            if (continueDialog.IsButtonPressed(PopupDialog.Button.YES))
                            {
                                if (continueDialog.IsMessageKey(GameState.WWTicketString("CONTINUE")) && continueLoader == null)
                                {
                                    supportButton.visible = false;
                                    int helpuserid = this.helpuserid;
                                    if (helperstatus == 5)
                                    {
                                        helpuserid = 0;
                                    }
                                    continueLoader = new LoadingScreen(new StageContinueTask(GetArea(), GetStage(), helpuserid), null, false);
                                    Manager.AddScreen(continueLoader);
                                    return;
                                }
                                if (continueDialog.IsMessageKey(GameState.WWTicketString("CONTINUE2")))
                                {
                                    supportButton.visible = false;
                                    gems_scene = MarketScene.Create(MarketScene.MODE.POPUP, 8);
                                    Manager.AddScreen(gems_scene);
                                    sceneState = SceneState.GEMS;
                                    return;
                                }
                                if (continueDialog.IsMessageKey("CONTINUE3") && giveupLoader == null)
                                {
                                    supportButton.visible = false;
                                    int helpuserid2 = this.helpuserid;
                                    if (helperstatus == 5)
                                    {
                                        helpuserid2 = 0;
                                    }
                                    giveupLoader = new LoadingScreen(new StageGiveupRequest(GetArea(), GetStage(), helpuserid2), null, false);
                                    Manager.AddScreen(giveupLoader);
                                    return;
                                }
                            }
                            // NO on either continue text asks to confirm the give-up (CONTINUE3);
                            // NO on that confirmation reopens the continue dialog.
                            if (continueDialog.IsButtonPressed(PopupDialog.Button.NO))
                            {
                                if (continueDialog.IsMessageKey(GameState.WWTicketString("CONTINUE")) || continueDialog.IsMessageKey(GameState.WWTicketString("CONTINUE2")))
                                {
                                    continueDialog.SetLocalizedText("CONTINUE3");
                                }
                                else if (continueDialog.IsMessageKey("CONTINUE3"))
                                {
                                    CreateContinueMessageBox();
                                }
                            }
                        }
                    }
                    else if (sceneState == SceneState.RETRY && msgbox.IsButtonPressed(PopupDialog.Button.OK))
                    {
                        AnimatedSprite.AnimationEnabled = true;
                        Sound.QueueSe(1);
                        Screens.LoadingScreen.Load(Manager, true, null, new Screens.GameScreen[1]
                        {
                            new StageSelectScene(0, GameState.user.userStage.areaId, 0)
                        });
                    }
                }
                return;
            }
            // While running, taps go to the game objects, and jump and attack work only while a
            // kitty exists and the goal is not yet reached. In the tutorial, using a button stops
            // its flash.
            GameObjects.Touch(tl);
            if (kitties.Count >= 1 && !IsNearGoal() && tl.IsTapped())
            {
                if (jumpButton.HitScaled(tl.GetX(), tl.GetY(), 4f, 2f))
                {
                    if (Tutorial.CanRunTutorial())
                    {
                        Anime.Remove(jumpButton);
                        jumpButton.SetColor(Microsoft.Xna.Framework.Color.White);
                    }
                    Jump();
                }
                if (attackButton.HitScaled(tl.GetX(), tl.GetY(), 4f, 2f))
                {
                    if (Tutorial.CanRunTutorial())
                    {
                        Anime.Remove(attackButton);
                        attackButton.SetColor(Microsoft.Xna.Framework.Color.White);
                    }
                    Attack();
                }
            }
        }

        /// <summary>
        /// With a tutorial script active, nothing pauses. Otherwise the menu opens only outside
        /// gacha stages, before the goal, while running.
        /// </summary>
        private void Pause()
        {
            if (Tutorial.HasScript())
            {
                if (Tutorial.HasPopup())
                {
                    return;
                }
            }
            else if (!gachaStage && !IsNearGoal() && sceneState == SceneState.RUN)
            {
                ShowPauseMenu();
            }
        }

        /// <summary>
        /// Freezes the run and shows the pause window. The sprites are created on the first pause
        /// only; later pauses just make them visible again.
        /// </summary>
        private void ShowPauseMenu()
        {
            sceneState = SceneState.PAUSE;
            AnimatedSprite.AnimationEnabled = false;
            if (pauseWindow == null)
            {
                pauseShade = Sprite.CreateFromPath("fullw", 0, 0).SetColor(Microsoft.Xna.Framework.Color.Black * 0.25f).SetScale(30f);
                pauseWindow = Sprite.CreateFromPath("adventure/ad_pause_window", 0, 0);
                optionButton = Sprite.CreateFromPath("common/button_option", 0, 0).Move(0f, -40f);
                giveupButton = Sprite.CreateFromPath("common/button_giveup", 0, 0).Move(0f, 20f);
                closeButton = Sprite.CreateFromPath("common/button_close", 0, 0).Move(0f, 80f);
                if (Tutorial.CanRunTutorial())
                {
                    giveupButton.SetColor(Microsoft.Xna.Framework.Color.DarkGray);
                }
            }
            else
            {
                pauseWindow.visible = true;
                pauseShade.visible = true;
                optionButton.visible = true;
                giveupButton.visible = true;
                closeButton.visible = true;
            }
        }

        private void Attack()
        {
            if (kitties != null && kitties.Count > 0)
            {
                kitties[0].Attack();
            }
        }

        private void Jump()
        {
            if (kitties != null && kitties.Count > 0)
            {
                kitties[0].Jump();
            }
        }

        /// <summary>
        /// Draws in layers, back to front: the tiled backdrop, the world objects and back layer,
        /// the UI, an additive pass for the front layer and object effects, the effect movie, then
        /// the pause window and dialogs. DrawBackgroundTiled must run first, because it sets
        /// SpriteGroup.Y for the object pass.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            int num = GetCameraY();
            SpriteGroup.X = -travelled;
            // Parallax: the back moves at half the camera height and the sky at two thirds.
            // Example: camera 60 gives back 0 and sky 10.
            int num2 = -30 + (int)((float)num / 2f);
            int num3 = -30 + (int)((float)num / 1.5f);
            if (kitties.Count > 0)
            {
                SpSky.y = num3;
                backSprite.y = num2;
            }
            DrawBackgroundTiled(num);
            SpriteGroup.Draw(Manager.SpriteBatch);
            GameObjects.Draw(Manager.SpriteBatch, SpriteGroup.X, SpriteGroup.Y);
            backLayer.X = -travelled;
            if (kitties.Count > 0)
            {
                backLayer.Y = -num;
            }
            backLayer.Draw(Manager.SpriteBatch);
            uiLayer.Draw(Manager.SpriteBatch);
            SpriteList.EndBatch(Manager.SpriteBatch);
            Manager.SpriteBatch.Begin(Microsoft.Xna.Framework.Graphics.SpriteSortMode.Texture, Microsoft.Xna.Framework.Graphics.BlendState.Additive, Microsoft.Xna.Framework.Graphics.SamplerState.LinearClamp, Microsoft.Xna.Framework.Graphics.DepthStencilState.None, Microsoft.Xna.Framework.Graphics.RasterizerState.CullCounterClockwise, null, SpriteList.CreateViewMatrix());
            frontLayer.X = -travelled;
            if (kitties.Count > 0)
            {
                frontLayer.Y = -num;
            }
            frontLayer.Draw(Manager.SpriteBatch);
            GameObjects.DrawEffects(Manager.SpriteBatch, SpriteGroup.X, SpriteGroup.Y);
            SpriteList.EndBatch(Manager.SpriteBatch);
            DrawEffects();
            if (pauseWindow != null && pauseWindow.visible)
            {
                SpriteList.BeginBatch(Manager.SpriteBatch);
                pauseWindow.Draw(Manager.SpriteBatch);
                optionButton.Draw(Manager.SpriteBatch);
                giveupButton.Draw(Manager.SpriteBatch);
                closeButton.Draw(Manager.SpriteBatch);
                SpriteList.EndBatch(Manager.SpriteBatch);
            }
            if (msgbox != null && msgbox.visible)
            {
                SpriteList.BeginBatch(Manager.SpriteBatch);
                msgbox.Draw(Manager.SpriteBatch);
                SpriteList.EndBatch(Manager.SpriteBatch);
            }
            if (continueDialog != null && continueDialog.visible)
            {
                SpriteList.BeginBatch(Manager.SpriteBatch);
                continueDialog.Draw(Manager.SpriteBatch);
                SpriteList.EndBatch(Manager.SpriteBatch);
            }
        }

        /// <summary>
        /// Draws the sky, plus three overlapping copies to the right in looping modes, then the
        /// back image clipped to the screen. When the scroll reaches the texture's end, the back is
        /// drawn in two parts, the tail and then the head of the texture. Source rectangles are
        /// half the destination size, matching the double scale.
        /// </summary>
        private void DrawBackgroundTiled(int CameraY)
        {
            Manager.SpriteBatch.Begin(Microsoft.Xna.Framework.Graphics.SpriteSortMode.Deferred, Microsoft.Xna.Framework.Graphics.BlendState.Opaque, Microsoft.Xna.Framework.Graphics.SamplerState.LinearClamp, Microsoft.Xna.Framework.Graphics.DepthStencilState.None, Microsoft.Xna.Framework.Graphics.RasterizerState.CullCounterClockwise, null, SpriteList.CreateViewMatrix());
            SpSky.drawgapy = -CameraY;
            SpSky.Draw(Manager.SpriteBatch);
            if (endlessMode || SkipToBoss)
            {
                float x = SpSky.x;
                SpSky.x += SpSky.W - 1;
                SpSky.Draw(Manager.SpriteBatch);
                SpSky.x += SpSky.W - 2;
                SpSky.Draw(Manager.SpriteBatch);
                SpSky.x += SpSky.W - 3;
                SpSky.Draw(Manager.SpriteBatch);
                SpSky.x = x;
            }
            SpriteGroup.Y = -CameraY;
            SpriteList.EndBatch(Manager.SpriteBatch);
            // Flattens the camera for the back image: 100 stays 100, while -220 becomes 20.
            CameraY = (CameraY - 100) / 4 + 100;
            SpriteList.BeginBatch(Manager.SpriteBatch);
            int num = ScreenInfo.GetAdjustedWidth();
            int num2 = ScreenInfo.BaseHeight;
            // Example: screen 960 and back width 1920 give a threshold of -960. A scroll of -1200
            // draws 720 pixels from source x 600, then 240 pixels from source x 0.
            int num3 = backScroll % backSprite.W;
            if (num3 < -(backSprite.W - ScreenInfo.GetAdjustedWidth()))
            {
                num -= -num3 - (backSprite.W - ScreenInfo.GetAdjustedWidth());
            }
            int num4 = CameraY / 2;
            int num5 = 0;
            // This branch is taken only when the flattened camera value is negative.
            if (num4 / 2 < 0)
            {
                num4 = 0;
                num5 = -CameraY;
                num2 -= -CameraY;
            }
            Sprite.DrawClipped(Manager.SpriteBatch, backSprite.Tex, new Microsoft.Xna.Framework.Rectangle(-ScreenInfo.GetAdjustedWidth() / 2, -ScreenInfo.BaseHeight / 2 + num5, num, num2), new Microsoft.Xna.Framework.Rectangle(-num3 / 2, num4, num / 2, num2 / 2), Microsoft.Xna.Framework.Color.White, 0f, new Vector2(0f, 0f), Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 1f, false, false);
            if (num3 < -(backSprite.W - ScreenInfo.GetAdjustedWidth()))
            {
                int num6 = num;
                num = ScreenInfo.GetAdjustedWidth() - num;
                Sprite.DrawClipped(Manager.SpriteBatch, backSprite.Tex, new Microsoft.Xna.Framework.Rectangle(-ScreenInfo.GetAdjustedWidth() / 2 + num6, -ScreenInfo.BaseHeight / 2 + num5, num, num2), new Microsoft.Xna.Framework.Rectangle(0, num4, num / 2, num2 / 2), Microsoft.Xna.Framework.Color.White, 0f, new Vector2(0f, 0f), Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 1f, false, false);
            }
        }

        /// <summary>
        /// Plays the effect movie. With no kitties, symbol 4 runs to its end and then sets
        /// deathPending, which is set at once in the tutorial. At the goal, symbol 3 plays, with a
        /// sound on frame 1, when there is no boss or it is dead; otherwise symbol 4 plays. In both
        /// cases the kitties drift by goalDrift. Symbol 5 warns once, 11 metres before the first
        /// boss distance.
        /// </summary>
        private void DrawEffects()
        {
            if (kitties.Count < 1)
            {
                if (Tutorial.CanRunTutorial())
                {
                    deathPending = true;
                    return;
                }
                if (xfleffect != null && !deathEffectDone)
                {
                    if (xfleffect.IsSymbolFinished(4))
                    {
                        deathEffectDone = true;
                        deathPending = true;
                    }
                    if (xfleffect != null && !xfleffect.IsSymbolFinished(4))
                    {
                        xfleffect.Draw(Manager.SpriteBatch, 4, 0, 0, false);
                        xfleffect.NextFrame();
                    }
                }
                return;
            }
            if (IsNearGoal(0))
            {
                if (xfleffect != null && !goalEffectDone)
                {
                    if (!goalEffectStarted)
                    {
                        goalEffectStarted = true;
                        xfleffect.Frame = 0;
                    }
                    if (!gachaStage)
                    {
                        if (boss_state == BOSS.NULL || boss_state == BOSS.DIE)
                        {
                            xfleffect.Draw(Manager.SpriteBatch, 3, 0, 0, false);
                            xfleffect.NextFrame();
                            if (xfleffect.Frame == 1)
                            {
                                Sound.QueueSe(17);
                            }
                            // Example: after 50 frames goalDrift is about -3, and at +0.4 per
                            // frame it turns positive about eight frames later, pushing the party
                            // right.
                            if (xfleffect.Frame < 50)
                            {
                                goalDrift -= 0.06f;
                            }
                            else
                            {
                                goalDrift += 0.4f;
                            }
                            if (xfleffect.IsSymbolFinished(3))
                            {
                                goalEffectDone = true;
                            }
                        }
                        else
                        {
                            if (Tutorial.CanRunTutorial())
                            {
                                deathPending = true;
                                return;
                            }
                            if (xfleffect.IsSymbolFinished(4))
                            {
                                goalEffectDone = true;
                            }
                            else if (xfleffect != null)
                            {
                                xfleffect.Draw(Manager.SpriteBatch, 4, 0, 0, false);
                                xfleffect.NextFrame();
                            }
                        }
                    }
                }
                for (int i = 0; i < kitties.Count; i++)
                {
                    if (kitties[i] != null)
                    {
                        kitties[i].x += goalDrift;
                    }
                }
            }
            if (xfleffect != null && bossDistances != null && !bossWarningDone && bossDistances[0].bossDistance - 11 < CONST.RUN.PixelsToMetres(travelled))
            {
                xfleffect.Draw(Manager.SpriteBatch, 5, 0, 0, false);
                xfleffect.NextFrame();
                if (xfleffect.IsSymbolFinished(5))
                {
                    bossWarningDone = true;
                }
            }
        }

        /// <summary>
        /// The leader's height, clamped to -220..100, or 0 with no kitties.
        /// </summary>
        private int GetCameraY()
        {
            int result = 0;
            if (kitties.Count > 0)
            {
                result = (int)kitties[0].y;
                if (result > 100)
                {
                    result = 100;
                }
                if (result < -220)
                {
                    result = -220;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the support skills of the followers at indices 1 onward, or null with no
        /// kitties. If a lookup throws, the partly filled array is returned.
        /// </summary>
        public MasterCharacterSupportSkillResponseDto[] GetSupportSkills()
        {
            if (kitties.Count < 1)
            {
                return null;
            }
            MasterCharacterSupportSkillResponseDto[] array = new MasterCharacterSupportSkillResponseDto[kitties.Count - 1];
            try
            {
                if (kitties.Count > 1)
                {
                    for (int i = 1; i < kitties.Count; i++)
                    {
                        array[i - 1] = MasterDataCache.FindCharacterSupportSkill(kitties[i].kitty.characterId);
                    }
                }
                return array;
            }
            catch (Exception)
            {
                return array;
            }
        }

        public List<StageMonsterRequestDto> DefeatedMonsters
        {
            get
            {
                return defeatedMonsters;
            }
        }

        /// <summary>
        /// Example: 3 items at giveGameMoney 5 add 15.
        /// </summary>
        public void AddMoney(int count)
        {
            int num = 1;
            earnedMoney += count * stage.giveGameMoney * num;
        }

        /// <summary>
        /// Adds the monster's experience and a request entry. A drop counts as normal when dropType
        /// is 1 and as rare for any other type.
        /// </summary>
        public void RecordMonsterDefeat(MasterStageMonsterResponseDto mons, StageMonsterResponseDto monstar)
        {
            if (Engine.Environment.os == Engine.Environment.OS.WINDOWS)
            {
                AdventureScene.MonsterDrop monsterDrop = new AdventureScene.MonsterDrop();
                monsterDrop.masterData = mons;
                monsterDrop.dropInfo = monstar;
                monsterDrops.Add(monsterDrop);
            }
            bool dropFlag = monstar.dropFlag;
            earnedExperience += monstar.experience;
            StageMonsterRequestDto stageMonsterRequestDto = new StageMonsterRequestDto();
            stageMonsterRequestDto.key = monstar.key;
            stageMonsterRequestDto.requestorId = monstar.id.ToString();
            stageMonsterRequestDto.masterDataHash = MasterDataCache.data.masterDataHash;
            defeatedMonsters.Add(stageMonsterRequestDto);
            if (dropFlag)
            {
                if (mons.dropType == 1)
                {
                    dropTally.Nomal++;
                }
                else
                {
                    dropTally.Rare++;
                }
            }
        }

        /// <summary>
        /// Undoes the run's global changes: the GC mode, the helper character (id int.MinValue) and
        /// helper user, the music, background drawing, the object list and the footer. It also
        /// closes any side screens still open. Instance is cleared here.
        /// </summary>
        public override void UnloadContent()
        {
            Tutorial.ClearScene();
            GCSettings.LatencyMode = GCLatencyMode.Interactive;
            Engine.MainGame.GetInstance().SetFPS(30);
            GameState.RemoveCharacterByDbId(int.MinValue);
            GameState.RemoveHelpUser(helpuserid);
            Sound.BGMLoopPlay(1);
            DrawBackground.isDraw = true;
            GameObjects.Release();
            FooterScreen.GetInstance().IsActive = true;
            xfleffect.DisposeTextures();
            Instance = null;
            EffectPlayer.Clean();
            if (continueLoader != null)
            {
                continueLoader.ExitScreen();
                continueLoader = null;
            }
            if (giveupLoader != null)
            {
                giveupLoader.ExitScreen();
                giveupLoader = null;
            }
            if (gems_scene != null)
            {
                gems_scene.ExitScreen();
                gems_scene = null;
            }
            if (optionScreen != null)
            {
                optionScreen.ExitScreen();
                optionScreen = null;
            }
            ScriptBridge.Reset();
            base.UnloadContent();
        }

        /// <summary>
        /// Re-activation pauses only while running and short of the goal.
        /// </summary>
        public override void OnResume()
        {
            if (sceneState == SceneState.RUN && !IsNearGoal())
            {
                ShowPauseMenu();
            }
        }

        /// <summary>
        /// Creates and adds the gacha screen once, and only on gacha stages.
        /// </summary>
        public void EnsureWindow()
        {
            if (gachaStage && gachaScene == null)
            {
                gachaScene = new GachaScene();
                Manager.AddScreen(gachaScene);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Managed cleanup runs only on the first call with disposing true. The finalizer path only
        /// sets the flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed && disposing)
            {
                if (continueLoader != null)
                {
                    continueLoader.Dispose();
                }
                if (giveupLoader != null)
                {
                    giveupLoader.Dispose();
                }
            }
            disposed = true;
        }

        ~AdventureScene()
        {
            Dispose(false);
        }

        /// <summary>
        /// Boss progress. NULL means the stage has no boss.
        /// </summary>
        public enum BOSS
        {
            NULL,
            Approach,
            BATTLE,
            ESCAPE,
            DIE
        }

        /// <summary>
        /// RUN moves the world. PAUSE, GAMEOVER, RETRY and GEMS freeze it for menus, dialogs or the
        /// market popup.
        /// </summary>
        public enum SceneState
        {
            RUN,
            PAUSE,
            GAMEOVER,
            Pending,
            RETRY,
            GEMS
        }

        /// <summary>
        /// Steps of the gacha-stage ending. NULL means still walking.
        /// </summary>
        public enum ActionPhase
        {
            NULL,
            CLEAR,
            AttackReady,
            Launch,
            START,
            WINDOW,
            EFFECT
        }

        /// <summary>
        /// One defeated monster's master data and drop info, for the clear screen.
        /// </summary>
        public class MonsterDrop
        {
            public MasterStageMonsterResponseDto masterData;
            public StageMonsterResponseDto dropInfo;
        }

        /// <summary>
        /// Chest counts shown in the header, both starting at 0.
        /// </summary>
        public class DropTally
        {
            public int Nomal;
            public int Rare;

            public DropTally()
            {
                Nomal = 0;
                Rare = 0;
            }
        }
    }
}
