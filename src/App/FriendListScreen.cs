/*
 * Runs the friends section: a top menu of five entries leads to a friend list, an ID search, an
 * approval list, the player's own ID or a visitor list. Screens change through a state machine.
 * Handlers call startCreateTop to store a target state, and the next Update applies it and
 * dispatches to that state's update method. Acting on a user opens a confirmation window built by
 * look_fa. Yes starts a server request inside a LoadingScreen, which the matching update method
 * polls until 通信終了, then maps the result code to a message through dlg_result. Closing that
 * message runs go_function, which returns either to the search screen or to the list. A changed
 * friend count is saved when the screen unloads.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace App
{
    /// <summary>
    /// Owns the overlay sprites and the child screens it adds: the top menu, the list view and the
    /// loading screens. On unload it marks each of them as exiting.
    /// </summary>
    class FriendListScreen : Engine.TouchScreen, IDisposable
    {
        /// <summary>
        /// Which section is open: FLIST, SEARCH, FAPP, MYID or FVLIST. list_start reads it to
        /// choose the list kind, and the back button reads it to decide where a closed confirmation
        /// window returns.
        /// </summary>
        int scMode = NONE;
        /// <summary>
        /// Current state; Update dispatches on it. Handlers change it only indirectly, through
        /// startCreateTop, so it still holds the previous state until the next Update.
        /// </summary>
        int stat = ST_MAIN;
        /// <summary>
        /// Set by startCreateTop and cleared by Update once starget has been copied into stat.
        /// </summary>
        bool startmode = false;
        int starget = NONE;
        /// <summary>
        /// Popup shown after a request or a validation error. While it is non-null, TouchMenu sends
        /// every tap to the popup and ignores the rest of the screen.
        /// </summary>
        PopupDialog dlg = null;
        /// <summary>
        /// Asks the next Update to build and show the result popup with msg_parameter as its text.
        /// </summary>
        bool launch_dialog_flag = false;
        string msg_parameter = null;
        /// <summary>
        /// Id of the user the confirmation window and the follow-up request act on. It comes from
        /// the list selection or from the ID search response.
        /// </summary>
        int look_id = 0;
        KittyBoxScene fListView;
        /// <summary>
        /// Confirmation kind passed to look_fa: 0 delete, 1 accept, 2 block, 3 friend request. The
        /// Yes and No branches in TouchMenu switch on it.
        /// </summary>
        int ask_mode;
        public bool inputBlocked = false;
        
        /// <summary>
        /// Launch mode from the constructor. 0 opens the top menu. 1 and 2 open the approval list
        /// and the visitor list directly, and leaving those lists exits to MyPageScene instead of
        /// returning to the menu.
        /// </summary>
        int mode;
        /// <summary>
        /// Loading screen that wraps the request in flight. Each update method polls it, then exits
        /// and clears it once the state is 通信終了.
        /// </summary>
        LoadingScreen connectlibhandler;
        /// <summary>
        /// Continuation run when the result popup closes. dlg_result sets it to searchid_start or
        /// list_start.
        /// </summary>
        Callback go_function;
        /// <summary>
        /// Last ID search result. look_fa with mode 3 builds the confirmation profile from it.
        /// </summary>
        Net.User.IdSearchResponseDto user_idresponse;
        /// <summary>
        /// Text read from the native input box when the search panel is torn down. It is checked to
        /// be exactly 10 display units wide before a search is sent.
        /// </summary>
        string str_id;
        /// <summary>
        /// Top menu screen. Touches in ST_MAIN are hit-tested against its items, and it is exited
        /// once an item is chosen.
        /// </summary>
        FriendsStageScreen subMenu;
        FriendsStageScreen.PageData bData;
        /// <summary>
        /// Set whenever the cached friend or pending data changes. UnloadContent saves the cache
        /// only when it is true.
        /// </summary>
        public bool friendsChanged = false;
        bool disposed;
        
        #region private
        
        const int NONE = 0;
        const int FLIST = 1;
        const int SEARCH = 2;
        const int FAPP = 3;
        const int MYID = 4;
        const int FVLIST = 5;
        
        /// <summary>
        /// Number of navigation entries, equal to FVLIST (5). It bounds the loop in
        /// delete_top_menu.
        /// </summary>
        const int MAXNAVIBUTTONS = FVLIST;
       
        /// <summary>
        /// Screen states stored in stat and starget. ST_ID_CON is held for one frame before
        /// ST_IDSEARCH begins polling, and ST_DIALOG marks that the result popup is up.
        /// </summary>
        const int ST_MAIN = 0x00;
        const int ST_FLIST = 0x01;
        const int ST_SEARCH = 0x02;
        const int ST_ID_CON = 0x03;
        const int ST_IDSEARCH = 0x04;
        const int ST_WINDOW = 0x05;
        const int ST_DELETE = 0x06;
        const int ST_DIALOG = 0x07;
        const int ST_EXTRA = 0x08;
        const int ST_ACC_CON = 0x09;
        const int ST_SUBMENU = 0x0A;
        const int ST_ACC_DENY = 0x0B;
        const int ST_RESERVED = 0x0C;
        const int ST_MOT = 0x0D;
        const int ST_MYID = 0x0E;
        
        /// <summary>
        /// Item indices returned by the top menu's GetItemIndexAt. They follow the order of grph_
        /// and menu_titlestr.
        /// </summary>
        const int MENU_FRIEND = 0;
        const int MENU_IDSEARCH = 1;
        const int MENU_APP = 2;
        const int MENU_MYID = 3;
        const int MENU_FVL = 4;

        const int MENU_X = -140;
        const int MENU_Y = 72;
        const int MENU_PITCH = 52;
        const int LAST_PLAY_COLOR_R = 104;
        const int TOP_MARGIN = -20;
        const int MENU_TEXT_Y = 22;
        const int MENU_TEXT_X = 0;
        const int HEADER_BANNER_HEIGHT = -190;
        const int ROW_OFFSET = 30;
        const int COPY_MAX = 100;
        
        readonly string[] menu_titlestr = { 
    		GameState.TextProvider.GetText("FRIEND_LIST"),
	        GameState.TextProvider.GetText("ID_SEARCH"),
    		GameState.TextProvider.GetText("FRIEND_APPROVAL"),
            GameState.TextProvider.GetText("MY_ID"),
            GameState.TextProvider.GetText("VISITOR_LIST")
    	};

        readonly Engine.Sprite[] lists = new Engine.Sprite[5];
        readonly Engine.Sprite[] ite0 = new Engine.Sprite[5];
        
        /// <summary>
        /// Sprites of the confirmation window. look_fa fills slots 0 to 11, and delete_askwindow
        /// passes every slot to SpriteGroup.Remove.
        /// </summary>
        readonly Engine.Sprite[] mistake_si = new Engine.Sprite[13];
        /// <summary>
        /// Sprites of the ID search panel (slots 0 to 3) or the My ID panel (slots 0 to 4). Both
        /// panels share this array, so only one can be shown at a time.
        /// </summary>
        readonly Engine.Sprite[] copys = new Engine.Sprite[COPY_MAX];

        /// <summary>
        /// Entry count handed to the top menu. It matches the five images in grph_ and the five
        /// subtitles in text_.
        /// </summary>
        int MENU = 5;

        readonly string[] grph_ = { "friends/friends_menubutton_friendslist",
                                     "friends/friends_menubutton_friendssearch",
                                     "friends/friends_menubutton_friendsapp",
                                     "friends/friends_menubutton_myid", 
                                     "friends/friends_visitor" };

        readonly string[] text_ = { string.Empty,
                                    string.Empty,
                                    string.Empty,
                                    string.Empty,
                                    string.Empty
        };


        #endregion

        
        /// <summary>
        /// Sets only the starting state. Content is built later in LoadContent, according to md.
        /// </summary>
        public FriendListScreen(int md = NONE)
        {
            
            scMode = NONE;
            stat = ST_MAIN;
            startmode = false;
            dlg = null;
            launch_dialog_flag = false;
            mode = md;
			
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // The footer is added before any section is built, because the section setup methods
            // below call FooterScreen.GetInstance to set titles, hints and the back button.
            Manager.AddScreen(FooterScreen.CreateInstance(this));
            // Mode 0 builds the top menu at once. Modes 1 and 2 pick the approval list or the
            // visitor list and open it through list_start, so no menu is created.
            if (mode == 0)
            {
                create_top_menu();
            }
            else if (mode == 1)
            {
                scMode = FAPP;
                list_start();
            }
            else if (mode == 2)
            {
                scMode = FVLIST;
                list_start();
            }
            
        }

        public override void OnFirstFrame()
        {
            base.OnFirstFrame();
            // Brings the footer back in front of the child screens that LoadContent added after
            // it.
            Manager.BringToFront(FooterScreen.CreateInstance(this));
        }


        public override void OnWarmup()
        {
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {

            // Applies a state change requested in an earlier call. When the target is ST_MAIN, the
            // top menu is rebuilt here because the previous section removed it.
            if (startmode)
            {
                startmode = false;
                stat = starget;
                if (stat == ST_MAIN)
                {
                    create_top_menu();
                }
            }

            // The result popup is built here, one frame after dlg_result, so the state change to
            // ST_DIALOG and the popup appear together.
            if (launch_dialog_flag)
            {
                dlg = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02");
                dlg.SetText(msg_parameter);
                SpriteGroup.Add(dlg);
                launch_dialog_flag = false;
            }

            switch (stat)
            {
                case ST_MAIN:
                    // On the top menu, pending server messages come first. A message box that is
                    // closing triggers a retry of the last request, and a request still executing
                    // skips the rest of this frame, including base.Update.
                    if (ServerRequestHandler.IsMessageBoxExiting())
                    {
                        ServerRequestHandler.CloseMessageBox();
                        ServerRequestHandler.RetryLastRequest();
                        return;
                    }
                    else
                    {
                        ServerRequestHandler.Update();
                        if (ServerRequestHandler.exec())
                        {
                            return;
                        }
                    }
                    break;
                case ST_FLIST:
                    list_update();
                    break;
                // Holds the new loading screen for one frame, then moves to the polling state.
                case ST_ID_CON:
                    stat = ST_IDSEARCH;
                    break;
                case ST_IDSEARCH:
                    idconnect_update();
                    break;
                case ST_WINDOW:
                    ask_update();
                    break;
                case ST_DELETE:
                    delete_update();
                    break;

                case ST_ACC_CON:
                    acccon_update();
                    break;
                case ST_ACC_DENY:
                    accdeny_update();
                    break;
                case ST_MOT:
                    motion_update();
                    break;
                default:
                    break;
            }

            // Passes false for coveredByOtherScreen, so this screen keeps updating while the
            // footer or a child screen lies on top of it.
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        #region Touch
        public override void Touch(Engine.TouchPoint tl,int Count)
        {
            // No input while a loading screen is present, so a request cannot be started twice.
            if( Manager.ContainsScreenOfType( typeof( LoadingScreen ) ) ){
                return;
            }
            if(inputBlocked){
                return;
            }
            // After a pending resume, a touch on the top menu leaves for MyPageScene, but only
            // once more than 5 frames have run.
            if( (stat == ST_MAIN) && Engine.MainGame.GetInstance().ResumePending && this.FrameCount >5){
                FooterScreen.GetInstance().ChangeScreen(new MyPageScene(true));
                return;
            }
            // Only quick taps (threshold 36) reach the menu logic, unless a resume is pending.
            if( tl.IsQuickTap(36) || Engine.MainGame.GetInstance().ResumePending){
                TouchMenu(tl);
            }
        }
        #endregion
        #region TouchMenu
        void TouchMenu(Engine.TouchPoint tl)
        {
            int x = tl.GetX(), y = tl.GetY();
            // While a popup is up it takes all input. OK runs go_function only in ST_DIALOG. A
            // back touch closes the popup and runs go_function in any state.
            if (dlg != null)
            {
                if (dlg.IsButtonPressed(PopupDialog.Button.OK))
                {
                    SpriteGroup.Remove(dlg);
                    dlg = null;
                    Engine.Sound.QueueSe(1);
                    if (stat == ST_DIALOG)
                    {
                        go_function.Invoke();
                    }
                }
                else if (y < HEADER_BANNER_HEIGHT &&
                    FooterScreen.GetInstance().IsTouchBlocked(tl) ||
                    Engine.MainGame.GetInstance().ResumePending)
                {
                    Engine.Sound.QueueSe(2);
                    SpriteGroup.Remove(dlg);
                    dlg = null;
                    go_function.Invoke();
                }
                return;
            }

            // Back handling: each section removes its own sprites or input box and then returns.
            // The list and search go back to the menu, and a confirmation window goes back to the
            // search or the list it came from.
            if (y < HEADER_BANNER_HEIGHT &&
                FooterScreen.GetInstance().IsTouchBlocked(tl) ||
                    Engine.MainGame.GetInstance().ResumePending )
            {
                Engine.Sound.QueueSe(2);
                if (stat == ST_FLIST)
                {
                    startCreateTop(ST_MAIN);
                }
                else if (stat == ST_SEARCH)
                {
                    delete_idsearch();
                    startCreateTop(ST_MAIN);
                }
                else if (stat == ST_WINDOW)
                {
                    delete_askwindow();
                    
                    if (scMode == SEARCH)
                    {
                        searchid_start();
                    }
                    else
                    {
                        list_start();
                    }
                }
                else if (stat == ST_MYID)
                {
                    delete_myid();
                    startCreateTop(ST_MAIN);
                }



            }
            else if (stat == ST_MAIN)
            {
               
            // Same resume shortcut as in Touch, but without the frame count check.
            if (Engine.MainGame.GetInstance().ResumePending)
            {
                FooterScreen.GetInstance().ChangeScreen(new MyPageScene(true));
                    return;
            }
            if (tl.IsQuickTap(36))
            {
                   
                // A negative index means the tap hit no item. Index 0 (NONE, equal to MENU_FRIEND)
                // opens the friend list.
                int id = subMenu.GetItemIndexAt(tl, 0);
                if (id >= 0)
                {
                    Engine.Sound.QueueSe (1);
                }
                if (id == NONE)
                {
                    scMode = FLIST;
                    list_start();


                }
                else if (id == MENU_IDSEARCH)
                {
                    scMode = SEARCH;
                    FooterScreen.GetInstance().SetBackButtonVisible(true);

                    searchid_start();


                }
                else if (id == MENU_APP)
                {
                    scMode = FAPP;
                    list_start();

                }
                else if (id == MENU_MYID)
                {
                    // My ID is the only section that changes state itself before building its
                    // panel. list_start and searchid_start call startCreateTop on their own.
                    scMode = MYID;
                    startCreateTop(ST_MYID);
                    myid_start();

                }
                else if (id == MENU_FVL)
                {
                    scMode = FVLIST;
                    list_start();

                }

                // Any hit item leaves the top menu; create_top_menu rebuilds it when ST_MAIN is
                // entered again.
                if (id != -1)
                {
                    subMenu.ExitScreen();
                }
            }
            }
            else if (stat == ST_SEARCH)
            {
                if (SpriteGroup.Search("kensakuButton").Hit(x, y))
                {
                    Engine.Sound.QueueSe (1);
                    // Tears down the panel first: delete_idsearch is what reads the typed text
                    // into str_id before the input box is hidden, so the width check below depends
                    // on this order.
                    delete_idsearch();
                    look_id = 1234;
                    if (Engine.Utility.GetDisplayWidth(str_id) != 10)
                    {
                        dlg_result(GameState.TextProvider.GetText("INVALID_ID"));
                    }
                    else
                    {
                        idconnect_start();
                    }
                }

            }
            else if (stat == ST_WINDOW)
            {
                    // Yes starts the request for the kind of confirmation shown: 0 delete, 1
                    // accept, 2 deny, 3 friend request. Each branch removes the window first.
                    if (SpriteGroup.Search("askWindowButtonYes").Hit(x, y))
                    {
                        Engine.Sound.QueueSe (1);
                        int md = this.ask_mode;
                        switch (md)
                        {
                            default:
                                break;
                            case 0:
                                delete_askwindow();
                                delete_start();
                                break;
                            case 1:
                                delete_askwindow();
                                acccon_start();
                                break;
                            case 2:
                                delete_askwindow();
                                accdeny_start();
                                break;
                            case 3:
                                delete_askwindow();
                                motion_start();
                                break;

                        }
                    }
                    else if (SpriteGroup.Search("askWindowButtonNo").Hit(x, y))
                    {
                        Engine.Sound.QueueSe (2);
                        switch (this.ask_mode)
                        {
                            default:
                                break;
                            case 0:
                                delete_askwindow();
                                list_start();
                                break;
                            case 1:
                                delete_askwindow();
                                list_start();
                                break;
                            case 2:
                                delete_askwindow();
                                list_start();
                                break;
                            case 3:
                                delete_askwindow();
                                searchid_start();
                                break;
                        }
                    }

            }
            else
            {
                // In My ID, the copy button puts the player's own search ID on the clipboard.
                if( stat == ST_MYID )
                {
                    if( SpriteGroup.Search("copyButton").Hit(x,y) )
                    {
                        Engine.Sound.QueueSe (1);
                        Engine.Utility.CopyToClipboard( GameState.user.user.searchUserId.ToString() );
                    }
                }
            }
        }
        #endregion
        #region Draw

        public override void Draw(GameTime gameTime)
        {
        	// All of this screen's sprites, including the popup and the overlay windows, are drawn
        	// in one sprite batch scope.
        	using(new Engine.SpriteBatchScope(Engine.SpriteBatchScope.DrawMode2.DEFAULT)){
    		SpriteGroup.Draw(Manager.SpriteBatch);
            }

        }
        
        #endregion
        
        
        #region private menu

        /// <summary>
        /// Defers the state change to the start of the next Update, which lets handlers finish
        /// while stat still holds the old state. dlg_result depends on that.
        /// </summary>
        void startCreateTop(int menuID)
        {
            starget = menuID;
            startmode = true;
        }


        void create_top_menu()
        {

            // Fills the shared page data for the menu: five items at the origin, with a badge
            // count for new friends and a flag for pending requests.
            bData.count = MENU;

            bData.x = 0;
            bData.y = 0;
            bData.itemNames = grph_;
            bData.subtitles = text_;
            SaveCache cache = SaveCache.GetInstance();
            // New friends are counted as the growth of the friend list since the last cached
            // count. For example, a cached count of 3 and a list of 5 add 2 to friends_new and
            // store 5. A shrinking list changes nothing here.
            if (cache.friends_now < GameState.friend.userFriendList.Count)
            {
                cache.friends_new += GameState.friend.userFriendList.Count - cache.friends_now;
                cache.friends_now = GameState.friend.userFriendList.Count;
                this.friendsChanged = true;
            }
            bData.num_friends = cache.friends_new;
            bData.newStageCount = GameState.HasPendingFriendRequests() ? 1 : 0;
            FooterScreen.GetInstance().SetTitleSprite("header/header_title_friends");
            FooterScreen.GetInstance().SetHintFormatted(true, "HINT_FRIEND");
            subMenu = new FriendsStageScreen(bData, 0, 0);
            Manager.AddScreen(subMenu);
            FooterScreen.GetInstance().SetBackButtonVisible(false);
            // Unblocks input, which list_start blocks while the list view owns the screen.
            inputBlocked = false;
        }

        void delete_top_menu()
        {
            // Marks the navigation sprites for deletion and hides the back button.
            for (int i = 0; i < MAXNAVIBUTTONS; i++)
            {
                lists[i].Delete = true;
                ite0[i].Delete = true;
            }
            FooterScreen.GetInstance().SetBackButtonVisible(false);
        }

        #endregion
        
		#region list
        /// <summary>
        /// Opens a list view for the current section: list kind 0 for friends, 1 for approval, 4
        /// for visitors. Title and hint are set to match, with the friend list keeping the title
        /// the menu set.
        /// </summary>
        void list_start()
        {
            int md = 0;
            startCreateTop(ST_FLIST);
            switch (scMode)
            {
                case FLIST:
                    md = 0;
                    FooterScreen.GetInstance().SetHintFormatted(true, "HINT_FRIEND_LIST");
                    break;

                case FAPP:
                    md = 1;
                    FooterScreen.GetInstance().SetTitleSprite("header/header_title_friendsapproval");
                    FooterScreen.GetInstance().SetHintFormatted(true, "HINT_FRIEND_APPROVE");
                    break;
                case FVLIST:
                    md = 4;
                    FooterScreen.GetInstance().SetTitleSprite("header/header_title_visitorlist");
                    FooterScreen.GetInstance().SetHintFormatted(true, "HINT_FRIEND_LIST");
                    break;
            }
            fListView = new KittyBoxScene(md);
            Manager.AddScreen(fListView);
            FooterScreen.GetInstance().SetBackButtonVisible(true);
            // The list view handles touches itself. This screen ignores input until look_fa or
            // create_top_menu clears the flag.
            inputBlocked = true;
        }

        void list_update()
        {

            // A missing list view means there is nothing to show: return to the menu in mode 0,
            // otherwise exit to MyPageScene.
            if (fListView == null)
            {
                if( mode == 0 )
                {
                    startCreateTop(ST_MAIN);
                }else
                {
                    ExitScreen();
                    System.GC.Collect();
                    Manager.AddScreen(new MyPageScene(true));

                }
                return;
            }

            // Does nothing while the list is still shown. Its selection is read only after the
            // list hides itself.
            if (fListView.IsListVisible)
            {
                return;
            }

            // SelectedAction -1 closes the list. 1 and 2 ask to accept or block a request, and 3
            // asks to delete a friend. Each request opens a confirmation for the selected user.
            switch (fListView.SelectedAction)
            {
                case -1:
                    fListView.ExitScreen();
                    fListView.IsExiting = true;
                    fListView = null;
                    if( mode == 0 )
                    {
                        startCreateTop(ST_MAIN);
                    }else
                    {
                        ExitScreen();
                        System.GC.Collect();
                        Manager.AddScreen(new MyPageScene(true));
                    }    
                    break;

                
                case 1:
                    look_id = fListView.SelectedKittyId;
                    look_fa(1);
                    startCreateTop(ST_WINDOW);
                    break;
                    
                case 2:
                    look_id = fListView.SelectedKittyId;
                	look_fa(2);
                    startCreateTop(ST_WINDOW);
                    break;
                
                case 3:
                   look_id = fListView.SelectedKittyId;
                    look_fa(0);
                    startCreateTop(ST_WINDOW);
                    break;
                    
                case 0:
                    break;
                    
                default:
                    break;
            }
        }

        #endregion

        #region idconnect

        /// <summary>
        /// Starts an ID search for str_id. idconnect_update polls it from ST_IDSEARCH, one frame
        /// after ST_ID_CON.
        /// </summary>
        void idconnect_start()
        {
            connectlibhandler = new LoadingScreen(new IdSearchTask(str_id), null, false);
            Manager.AddScreen(connectlibhandler);
            startCreateTop(ST_ID_CON);
        }

        void idconnect_update()
        {
            // Waits until the request reaches 通信終了. Code "0" opens a friend request confirmation
            // for the found user, and other codes show a message.
            ApiRequestBase.状態 cstate = connectlibhandler.GetState();

            if (cstate == ApiRequestBase.状態.通信終了)
            {
                string code = connectlibhandler.GetResultCode();
                string msg = connectlibhandler.GetErrorMessage();
                connectlibhandler.ExitScreen();
                connectlibhandler = null;

                if (code.Equals("0"))
                {
                    user_idresponse = IdSearchTask.GetResponse();
                    // look_id comes from the response here, so mode 3 in look_fa reads the profile
                    // from user_idresponse rather than from the list view.
                    look_id = user_idresponse.userId;
                    look_fa(3);
                    startCreateTop(ST_WINDOW);
                }
                else if (code.Equals("47"))
                {
                    dlg_result(GameState.TextProvider.GetText("ID_NOT_FOUND"));/*有効なユーザーIDではありません*/
                }
                else if (code.Equals("49"))
                {
                    dlg_result(GameState.TextProvider.GetText("SEARCH_USER_SELF"));/*自分自身のユーザーID*/
                }
                else
                {
                    dlg_result(msg);
                }
            }

        }

        #endregion

        #region ACCEPT

        /// <summary>
        /// Sends the accept request for look_id. acccon_update polls it in ST_ACC_CON.
        /// </summary>
        void acccon_start()
        {
            connectlibhandler = new LoadingScreen(new FriendAgreementRequest(look_id), null, false);
            Manager.AddScreen(connectlibhandler);
            startCreateTop(ST_ACC_CON);
        }

        void acccon_update()
        {
            ApiRequestBase.状態 cstate = connectlibhandler.GetState();

            if (cstate == ApiRequestBase.状態.通信終了)
            {
                string code = connectlibhandler.GetResultCode();
                string msg = connectlibhandler.GetErrorMessage();
                connectlibhandler.ExitScreen();
                connectlibhandler = null;

                // The request is removed from the pending list after any result. Only code "0"
                // also adds an entry to the friend list, which raises the count create_top_menu
                // compares.
                if (code.Equals("0"))
                {
                    delete_pending_friendlist(look_id);
                    add_friendlist(look_id);
                    dlg_result(GameState.TextProvider.GetText("FRIEND_ACCEPT"));
                }
                else if (code.Equals("33"))
                {
                    delete_pending_friendlist(look_id);
                    dlg_result(GameState.TextProvider.GetText("FRIEND_OWN_MAX"));
                }
                else if (code.Equals("28"))
                {
                    delete_pending_friendlist(look_id);
                    dlg_result(GameState.TextProvider.GetText("FRIEND_FRIEND"));
                }
                else if (code.Equals("34"))
                {
                    delete_pending_friendlist(look_id);
                    dlg_result(GameState.TextProvider.GetText("FRIEND_PARTNER_MAX"));

                }
                else
                {
                    delete_pending_friendlist(look_id);
                    dlg_result(msg);
                }
            }
        }


        #endregion

        #region DENY
        /// <summary>
        /// Sends the deny request for look_id through ReleaseResultTask, the same task delete_start
        /// uses.
        /// </summary>
        void accdeny_start()
        {
            connectlibhandler = new LoadingScreen(new ReleaseResultTask(look_id), null, false);
            Manager.AddScreen(connectlibhandler);
            startCreateTop(ST_ACC_DENY);
        }

        void accdeny_update()
        {
            ApiRequestBase.状態 cstate = connectlibhandler.GetState();

            if (cstate == ApiRequestBase.状態.通信終了)
            {
                string code = connectlibhandler.GetResultCode();
                string msg = connectlibhandler.GetErrorMessage();
                connectlibhandler.ExitScreen();
                connectlibhandler = null;

                // Only a successful deny removes the entry from the pending list. Other codes
                // leave it in place and show the server message.
                if (code.Equals("0"))
                {
                    dlg_result(GameState.TextProvider.GetText("FRIEND_DENY"));/*お断りしました*/
                    delete_pending_friendlist(look_id);
                }
                else
                {
                    dlg_result(msg);
                }
            }
        }
        #endregion

        #region MOTION
        /// <summary>
        /// Sends a friend request to the user found by ID search. It runs in ST_MOT, so dlg_result
        /// returns to the search screen afterwards.
        /// </summary>
        void motion_start()
        {
            connectlibhandler = new LoadingScreen(new MotionResultTask(look_id), null, false);
            Manager.AddScreen(connectlibhandler);
            startCreateTop(ST_MOT);
        }

        void motion_update()
        {
            ApiRequestBase.状態 cstate = connectlibhandler.GetState();
            
            if (cstate == ApiRequestBase.状態.通信終了)
            {
                string code = connectlibhandler.GetResultCode();
                string msg = connectlibhandler.GetErrorMessage();
                connectlibhandler.ExitScreen();
                connectlibhandler = null;

                // Each known result code has its own text. Any other code shows the message from
                // the server.
                if (code.Equals("0"))
                {
                    dlg_result(GameState.TextProvider.GetText("FRIEND_SEND"));
                }
                else if (code.Equals("28"))
                {
                    dlg_result(GameState.TextProvider.GetText("FRIEND_FRIEND"));
                }
                else if (code.Equals("29"))
                {
                    dlg_result(GameState.TextProvider.GetText("FRIEND_MOTION"));
                }
                else if (code.Equals("30"))
                {
                    dlg_result(GameState.TextProvider.GetText("FRIEND_AGREEMENT"));
                }
                else if (code.Equals("33"))
                {
                    dlg_result(GameState.TextProvider.GetText("FRIEND_OWN_MAX"));
                }
                else if (code.Equals("34"))
                {
                    dlg_result(GameState.TextProvider.GetText("FRIEND_PARTNER_MAX"));
                }
                else
                {
                    dlg_result(msg);
                }
            }
        }

        #endregion

        #region ask
        /// <summary>
        /// ST_WINDOW needs no per-frame work; the Yes and No buttons are handled in TouchMenu.
        /// </summary>
        static void ask_update()
        { 
        }
        #endregion

        #region search

        /// <summary>
        /// Requests ST_SEARCH and builds the search panel with its native input box.
        /// </summary>
        void searchid_start()
        {
            startCreateTop(ST_SEARCH);
            popident();
            FooterScreen.GetInstance().SetHintFormatted(true, "HINT_FRIEND_SEARCH");
        }

        /// <summary>
        /// Builds the confirmation window for look_id: a title and question chosen by md, a profile
        /// row with name, rank, last play, portrait and level, and Yes/No buttons named for the hit
        /// tests in TouchMenu. md also becomes ask_mode.
        /// </summary>
        void look_fa(int md)
        {
            float depth = 0.75f;
            int first = 24;
            int firstrank= -50;
            string title_text = GameState.TextProvider.GetText("TITLE");
            string msg_text = "dummy";
            PlayerData di;
            Net.Master.MasterCharacterResponseDto mas;
            
            
            // For list actions the profile comes from the list view. For mode 3 it is assembled
            // from the ID search response.
            if( md != 3)
            {
                di = fListView.FindKittyProfile(look_id);
            }else
            {
                di = new PlayerData();
                // A character id of 0 is replaced with 1 before the master data lookup.
                if( user_idresponse.characterId == 0)
                {
                    user_idresponse.characterId = 1;
                }
                di.job_id = user_idresponse.characterId;
                di.screw = user_idresponse.characterPartsId;
                di.name  = user_idresponse.userName;
                mas = MasterDataCache.FindCharacter( di.job_id );
                di.elem = mas.attributeId;
                di.level = user_idresponse.characterLevelNum;
                di.rank = user_idresponse.rankId;
                // A blank name is replaced with a fixed placeholder, and an unparsable last date
                // falls back to a fixed date, so the row always has something to draw.
                if(di.name.Trim().Length == 0)
                {
                    di.name = "John";
                }
                try
                {
                    di.lastlogin = System.DateTime.Parse( user_idresponse.lastDate);
                }catch(System.FormatException)
                {
                    di.lastlogin = System.DateTime.Parse("2013/01/25");
                }
            }
            // Unblocks input that list_start blocked, so this screen can hit-test the Yes and No
            // buttons.
            inputBlocked = false;
            ask_mode = md;
            switch (md)
            {
                case 0:
                    title_text = GameState.TextProvider.GetText("FRIEND_DELETE_");
                    msg_text = GameState.TextProvider.GetText("FRIEND_SURE_DELETE");
                    break;
                case 1:
                    title_text = GameState.TextProvider.GetText("FRIEND_ENTRY");
                    msg_text = GameState.TextProvider.GetText("FRIEND_ENTRY_CONFIRMATION");
                    break;
                case 2:
                    title_text = GameState.TextProvider.GetText("FRIEND_BLOCK");
                    msg_text = GameState.TextProvider.GetText("FRIEND_BLOCK_CONFIRMATION");
                    break;
                case 3:
                    title_text = GameState.TextProvider.GetText("FRIEND_REQUEST");
                    msg_text = GameState.TextProvider.GetText("FRIEND_REQUEST_CONFIRMATION");
                    break;
            }
            
            FooterScreen.GetInstance().SetHint(false, string.Empty);

            mistake_si[0] = SpriteGroup.AddSprite("common/popupwindow_01", 0, 0).Move(0, 0).SetLayer( depth);
            mistake_si[1] = SpriteGroup.AddText(title_text, 0, 0).Move(0, -130).SetLayer( depth + 0.09f);
            mistake_si[2] = SpriteGroup.AddText(msg_text, 0, 0).Move(0, 50).SetScale(0.7f).SetLayer( depth + 0.03f);

            firstrank = -30;
            mistake_si[3] = SpriteGroup.AddSprite("common/kittylist_bg", 0, 0).Move(0, firstrank).SetLayer( depth + 0.01f);
            mistake_si[4] = SpriteGroup.Add(new Engine.TextSprite(di.name, 256 , 32, Engine.TextSprite.FONTSIZE.MINI )).Move( first+50, firstrank -16).SetLayer( depth +0.02f);
            mistake_si[5] = SpriteGroup.AddText(GameState.TextProvider.GetText("RANK_DRAW", di.rank), 0, 0).SetOrigin(Engine.Sprite.Anchor.TopLeft).Move( first - 65, firstrank - 5).SetScale(.55f).SetColor(new Color(255, 251, 149, 255)).SetLayer(depth + 0.02f);

            
            // Elapsed time since last login, measured from the regional clock and formatted for
            // the last play line.
            System.TimeSpan t = Engine.Utility.GetRegionalTime() - di.lastlogin;
            mistake_si[6] = SpriteGroup.AddText(GameState.TextProvider.GetText("LAST_PLAY", GameState.FormatElapsedText(t)), 0, 0).SetOrigin(Engine.Sprite.Anchor.TopLeft).Move(first - 65, firstrank + 10).SetScale(.55f).SetColor(new Color(LAST_PLAY_COLOR_R, 239, 255, 255)).SetLayer(depth + 0.03f);

            mistake_si[7] = SpriteGroup.Add(GameState.CreateItemSprite(di.job_id, di.screw)).Move(first - 126, firstrank - 18).SetScale(1f).SetLayer(depth + 0.04f);
            // The level label sits left of the portrait at first - 125 (24 - 115 - 10 = -101).
            // Levels of 10 or more move it 15 further left, to -116, to make room for the second
            // digit.
            int lvsize = first - 115 - 10;
            if (di.level >= 10)
            {
                lvsize -= 15;
            }
            mistake_si[8] = SpriteGroup.AddSprite("kittybox/kittybox_txt_lv", 0, 0).SetPosition(lvsize, firstrank + 26).SetLayer(depth + 0.05f);
            mistake_si[9] = SpriteGroup.AddFontText("kittybox_txt_lv", string.Format("" + di.level), 0, 0).SetPosition(lvsize + 34, firstrank + 34).SetLayer(depth + 0.05f);

            mistake_si[10] = SpriteGroup.AddSprite("common/button_yes", 0, 0).Move(-130, 118).SetLayer(depth + 0.06f).SetName("askWindowButtonYes").SetButton(true);
            mistake_si[11] = SpriteGroup.AddSprite("common/button_no", 0, 0).Move(130, 118).SetLayer(depth + 0.06f).SetName("askWindowButtonNo").SetButton(true);
        }

        /// <summary>
        /// Removes the first pending request whose friendUserId matches f_id. friendsChanged is set
        /// even when nothing matched.
        /// </summary>
        void delete_pending_friendlist(int f_id)
        {
            SaveCache cache = SaveCache.GetInstance();
            Net.Friend.PendingFriendListResponseDto responsedata = GameState.pending;
            int i;
            for (i = 0; i < responsedata.pendingFriendList.Count; i++)
            {
                Net.Friend.UserPendingFriendResponseDto pending_user = responsedata.pendingFriendList[i];
                if (f_id == pending_user.friendUserId)
                {
                    responsedata.pendingFriendList.RemoveAt(i);
                    break;
                }
            }
            friendsChanged = true;
        }

        /// <summary>
        /// Pending request count, or 0 when the pending data or its list is null.
        /// </summary>
        public static int CountPendingRequests()
        {
            SaveCache cache = SaveCache.GetInstance();
            if (GameState.pending == null)
            {
                return 0;
            }
            if (GameState.pending.pendingFriendList == null)
            {
                return 0;
            }

            Net.Friend.PendingFriendListResponseDto responsedata = GameState.pending;
            int cnt = responsedata.pendingFriendList.Count;
            return cnt;
        }

        /// <summary>
        /// Appends a newly constructed entry to the friend list, so the list count grows by one.
        /// </summary>
        static void add_friendlist(int f_id)
        {
            Net.Friend.FriendListResponseDto responsedata = GameState.friend;
            Net.Friend.UserFriendListResponseDto ne = new Net.Friend.UserFriendListResponseDto();
            responsedata.userFriendList.Add(ne);
        }
        
        /// <summary>
        /// Passes every slot to SpriteGroup.Remove, including slots look_fa does not fill.
        /// </summary>
        void delete_askwindow()
        {
            for (int i = 0; i < mistake_si.Length; i++)
            {
                SpriteGroup.Remove(mistake_si[i]);
            }
        }

        /// <summary>
        /// Builds the ID search panel in copys 0 to 3. The search button is named kensakuButton for
        /// the hit test in TouchMenu.
        /// </summary>
        void popident()
        {
            float depth = 0.75f;
            int askheight = TOP_MARGIN;
            FooterScreen.GetInstance().SetTitleSprite("header/header_title_searchid");
            copys[0] = SpriteGroup.AddSprite("common/popupwindow_3", 0, 0).Move(0, askheight - 8).SetLayer(depth);
            copys[1] = SpriteGroup.AddText( GameState.TextProvider.GetText( "ID_SEARCH" ), 0, 0 ).Move(0, askheight - 98).SetScale(0.8f).SetLayer( depth + 0.001f);


            // The native input box is placed with a vertical offset of TOP_MARGIN (-20) on Android
            // and -10 elsewhere.
            if( Engine.Environment.os == Engine.Environment.OS.ANDROID )
            {
                Engine.NativeTextInput.Show(0, 1, TOP_MARGIN);
            }else
            {
                Engine.NativeTextInput.Show(0, 1, -10);
            }
            copys[2] = SpriteGroup.AddText(GameState.TextProvider.GetText("FRIEND_ID_INPUT"), 0, 0).Move(0, askheight + 10).SetScale(0.8f).SetLayer(depth + 0.003f);
            copys[3] = SpriteGroup.AddSprite("idsearch/id_button_search", 0, 0).Move(0, askheight + 70).SetLayer(depth + 0.004f).SetName("kensakuButton").SetButton(true);
        }

        /// <summary>
        /// Reads the typed ID before hiding the input box, then removes the panel. Every path out
        /// of the search panel calls this, so str_id holds the last text entered.
        /// </summary>
        void delete_idsearch()
        {
            str_id = Engine.NativeTextInput.GetText(0);
            Engine.NativeTextInput.Hide(0);
            for (int i = 0; i < copys.Length; i++)
            {
                SpriteGroup.Remove(copys[i]);
            }
        }

        /// <summary>
        /// Builds the My ID panel in copys 0 to 4: the player's search ID on a background window,
        /// and a copy button named copyButton.
        /// </summary>
        void myid_start()
        {
            float depth = 0.75f;
            int askheight = TOP_MARGIN;
            FooterScreen.GetInstance().SetBackButtonVisible(true);
            FooterScreen.GetInstance().SetTitleSprite("header/header_title_myid");
            FooterScreen.GetInstance().SetHintFormatted(true, "HINT_MYID");
            copys[0] = SpriteGroup.AddSprite("common/popupwindow_3", 0, 0).Move(0, askheight - 8).SetLayer(depth);
            copys[1] = SpriteGroup.AddText(GameState.TextProvider.GetText("YOUR_ID"), 0, 0).Move(0, askheight - 98).SetScale(0.8f).SetLayer(depth + 0.001f);
            copys[2] = SpriteGroup.AddWindow("idsearch/id_view_bg", 300, 40).Move(0, askheight - 28).SetLayer(depth + 0.002f);
            copys[3] = SpriteGroup.AddText(GameState.user.user.searchUserId, 0, 0).Move(0, askheight - 28).SetLayer(depth + 0.003f);
            copys[4] = SpriteGroup.AddSprite("idsearch/id_button_copy", 0, 0).Move(0, askheight + 70).SetLayer(depth + 0.004f).SetName("copyButton").SetButton(true);
        }

        /// <summary>
        /// Removes the My ID panel. It shares copys with the search panel, so this clears whichever
        /// panel is up.
        /// </summary>
        void delete_myid()
        {
            for (int i = 0; i < copys.Length; i++)
            {
                SpriteGroup.Remove(copys[i]);
            }
        }

        #endregion
		
        #region delete
        /// <summary>
        /// Deletes the friend look_id, polled by delete_update in ST_DELETE. This method requests
        /// the state before adding the loading screen; the other start methods do it the other way
        /// round, and either order works because the change waits for the next Update.
        /// </summary>
        void delete_start()
        {
            startCreateTop(ST_DELETE);
            connectlibhandler = new LoadingScreen(new ReleaseResultTask(look_id), null, false);
            Manager.AddScreen(connectlibhandler);
        }

        void delete_update()
        {
            ApiRequestBase.状態 cstate = connectlibhandler.GetState();
            
            if (cstate == ApiRequestBase.状態.通信終了)
            {
                string code = connectlibhandler.GetResultCode();
                string msg = connectlibhandler.GetErrorMessage();
                connectlibhandler.ExitScreen();
                connectlibhandler = null;

                if (code.Equals("0"))
                {
                    // After a delete, the cached friend count is reset to the current list length,
                    // so create_top_menu will not report new friends it has not seen.
                    SaveCache cache = SaveCache.GetInstance();
                    cache.friends_now = GameState.friend.userFriendList.Count;

                    friendsChanged = true;
                    dlg_result(GameState.TextProvider.GetText("FRIEND_DELETE"));
                }
                else
                {
                    delete_pending_friendlist(look_id);
                    dlg_result(msg);
                }
            }
            

        }
        #endregion
        
        #region mistake
        /// <summary>
        /// Stores the message and picks the continuation from the state that ran the request. The
        /// search, the ID search and the friend request return to search, and every other state
        /// returns to the list. stat still holds that state, because startCreateTop only applies
        /// ST_DIALOG on the next Update.
        /// </summary>
        void dlg_result(string msg)
        {
            msg_parameter = msg;
            if (stat == ST_IDSEARCH || stat == ST_SEARCH || stat == ST_MOT )
            {
                go_function = searchid_start;
            }
            else
            {
                go_function = list_start;
            }

            // Update replaces this instance with the popup it adds to the sprite group, once
            // launch_dialog_flag is seen.
            dlg = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02");
            launch_dialog_flag = true;
            startCreateTop(ST_DIALOG);
        }
        #endregion




        public override void UnloadContent()
        {
            
            // The cache is written only when this screen changed friend or pending data.
            if (friendsChanged)
            {
                SaveCache.Save();

            }
            // Child screens are only marked as exiting here, and the references are dropped.
            if (fListView != null)
            {
                fListView.IsExiting = true;
                fListView = null;
            }

            if (connectlibhandler != null)
            {
                connectlibhandler.IsExiting=true;
                connectlibhandler = null;
            }
            if (subMenu != null)
            {
                subMenu.IsExiting = true;
                subMenu = null;
            }
            base.UnloadContent();
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes repeated calls harmless. The loading screen is disposed only
            // on an explicit Dispose, not from the finalizer.
            if (!disposed)
            {
                if (disposing)
                {
                	if ( connectlibhandler != null )
                	{
	                    connectlibhandler.Dispose();
					}
                }
                disposed = true;
            }
        }

        ~FriendListScreen()
        {
            // The finalizer passes false, so it releases no other managed objects.
            Dispose(false);
        }
        #endregion
    }
}
