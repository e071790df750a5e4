/*
 * Wraps each server call in a request object. Connect builds the API base URL once, marks the
 * object 状態.通信中, runs the subclass's Request, and marks it 状態.通信終了 whether Request returns or
 * throws. Each Request calls one Net endpoint and copies the response's resultCode into the shared
 * field. Only when IsError reports success does it write returned values into GameState or
 * SaveCache. Several subclasses accept extra codes by overriding IsError, so that override also
 * decides whether local state changes.
 */
using System;
using System.Collections.Generic;

namespace App
{
	/// <summary>
	/// 通信処理の基本クラス
	/// </summary>
	public abstract class ApiRequestBase
	{
		public enum 状態 {
			何もしていない
			, 通信中
			, 通信終了
		}
		
		/// <summary>
		/// Moves from 状態.何もしていない to 状態.通信中 and then to 状態.通信終了 inside Connect; nothing here sets it
		/// back to 状態.何もしていない.
		/// </summary>
		protected 状態 state = 状態.何もしていない;
		protected 状態 bstate = 状態.何もしていない;
		
		/// <summary>
		/// Starts as "-1", so IsError reports an error until a Request has stored a real code.
		/// </summary>
		protected string resultCode = "-1";
		
		public ApiRequestBase()
		{
		}

		public virtual ApiRequestBase SetParameter(string Key,string Value){
			return(this);
		}
		
		/// <summary>
		/// The state becomes 状態.通信終了 on both paths, so anything waiting for that state stops
		/// waiting after a failure too, and the exception reaches the caller. The method only ever
		/// returns true, so failure shows up as an exception or through IsError, never in the
		/// return value.
		/// </summary>
		public bool Connect()
		{
			ApiRequestBase.ConfigureServer();
	
			state = 状態.通信中;
			try
			{
				Request();
			}
			catch(Exception e)
			{
				state = 状態.通信終了;
				throw e;
			}
			state = 状態.通信終了;

			return(true);
		}
		
		/// <summary>
		/// Each override sets resultCode, from its response or directly, and checks IsError before
		/// changing local state.
		/// </summary>
		public abstract void Request();

		public virtual 状態 GetState()
		{
			return(this.state);
		}
		
		public virtual string GetResultCode()
		{
			return(this.resultCode);
		}
		
		/// <summary>
		/// 通信成功ならばfalse、失敗ならばtrue
		/// </summary>
		public virtual bool IsError()
		{
			// The comparison is exact, so "00", " 0" or a null code all count as errors.
			if (this.resultCode == "0")
			{
				return(false);
			}

			return(true);
		}

		/// <summary>
		/// Static, so every request type shares it, and the URL is built once unless
		/// ConfigureServer(true) is called.
		/// </summary>
		private static bool bSetUp=false;
		public static void ConfigureServer(bool force=false)
		{
			// == binds tighter than &, so this returns early only when setup has already run and
			// force is false.
			if(bSetUp&force==false)return;
			ConnectionUtil.SetTargetServer(Share.ProductType);
			// The URL joins the scheme, "://", the domain and "/api/v1", read after
			// SetTargetServer has been given Share.ProductType.
			NetUtil.SetApiRequestUrl(ConnectionUtil.GetScheme() + "://" + ConnectionUtil.GetDomain() + "/api/v1");
			bSetUp=true;
		}
	}

	public class ActionRecoverRequest : ApiRequestBase
	{
		public ActionRecoverRequest()
		{
		}

		public override void Request()
		{
			// With CONST.SkipTutorialFlag set, the ticket endpoint is used and a success always
			// removes the first item of type 5. Otherwise that item is removed only when the
			// charge money comes back unchanged.
			if(CONST.SkipTutorialFlag){
				Net.Item.TicketActionRecover req=new Net.Item.TicketActionRecover();
				var res=req.ApiRequest();
				resultCode=res.resultCode;
				
				if(IsError()==false)
				{
					GameState.RemoveFirstItemOfType(5);
					GameState.LastSyncSeconds=GameState.GetUserMasterRank().maxAction;
				}
			}else{
				Net.Item.ActionRecover req=new Net.Item.ActionRecover();
				var res=req.ApiRequest();
				resultCode=res.resultCode;
				
				if(IsError()==false)
				{
					// Local 100 and response 100 remove an item; local 100 and response 90 keep
					// the items and store 90.
					if(GameState.user.user.chargeMoney == res.chargeMoney){
						GameState.RemoveFirstItemOfType(5);
					}
					// This runs after the comparison above; swapping the two would make the
					// comparison always true.
					GameState.user.user.chargeMoney = res.chargeMoney;
					GameState.LastSyncSeconds=GameState.GetUserMasterRank().maxAction;
				}
			}
		}
	}

	public class FriendAgreementRequest : ApiRequestBase
	{
		int m_user_id;
		public FriendAgreementRequest ( int user_id ){
			this.m_user_id = user_id;
		}

		public override void Request()
		{
			Net.Friend.AgreementResult req=new Net.Friend.AgreementResult();
			var res=req.ApiRequest(
				m_user_id
			);
			resultCode=res.resultCode;
			
			IsError();
		}
		
		/// <summary>
		/// Overridden so that code "28" counts as success for every caller that checks IsError
		/// after Connect.
		/// </summary>
		public override bool IsError()
		{
			/// エラーコード28は、承認済
			if (this.resultCode == "0")
			{
				return(false);
			}
			if(this.resultCode == "28")
			{
				return(false);
			}
			return true;
		}
	}

	/// <summary>
	/// Thrown by InitialSetupRequest when the game config call fails; Connect rethrows it after
	/// marking the request finished.
	/// </summary>
	public class ServerErrorException : Exception
	{
		public ServerErrorException () :base(){
		}
	}

	public class BoxExtensionRequest : ApiRequestBase
	{
		public BoxExtensionRequest()
		{
		}
		public override void Request()
		{
			Net.Item.BoxExtensionResult req=new Net.Item.BoxExtensionResult();
			var res=req.ApiRequest(1); 
			resultCode=res.resultCode;
			
			// On success the server's chargeMoney and characterBox replace the local values
			// outright.
			if(IsError()==false)
			{
				GameState.user.user.chargeMoney=res.chargeMoney;
				GameState.user.user.characterBox=res.characterBox; 
			}
		}
	}

	public class BuyKeyItemRequest:ApiRequestBase{
		int shopid;
		/// <summary>
		/// Static, so all instances share it: GetResponse returns whichever purchase ran last, and
		/// null before any has run.
		/// </summary>
		static Net.Item.BuyKeyItemResponseDto responseDto;

		public BuyKeyItemRequest ( int shopid_ ){
			this.shopid = shopid_;
		}
		
		public override void Request()
		{
			Net.Item.BuyKeyItem req=new Net.Item.BuyKeyItem();
			responseDto = req.ApiRequest(shopid);
			// A null response, and a missing userItem, are replaced with empty objects so the
			// reads below do not hit null references.
			if(responseDto==null){
				responseDto = new Net.Item.BuyKeyItemResponseDto();
			}
			if(responseDto.userItem==null){
				responseDto.userItem = new Net.Item.UserItemResponseDto();
			}
			
			resultCode=responseDto.resultCode;

			if(IsError()==false)
			{
				GameState.user.user.gameMoney=responseDto.gameMoney;
				GameState.AddItem(new Net.User.UserItemResponseDto{
				   	id=responseDto.userItem.id,
				   	itemId=responseDto.userItem.itemId
			   });
			}
		}
		public static Net.Item.BuyKeyItemResponseDto GetResponse()
		{
			return responseDto;
		}
	}

	public class ChangeWallpaperRequest : ApiRequestBase
	{
		int new_wallpaper_useritemid;
		public ChangeWallpaperRequest(int new_wallpaper_useritemid){
			this.new_wallpaper_useritemid = new_wallpaper_useritemid;
		}
		public override void Request()
		{
			Net.User.ChangeWallpaper req=new Net.User.ChangeWallpaper();
			var res=req.ApiRequest(
				GameState.user.user.id
				,new_wallpaper_useritemid
				);
			if(res==null){
				res = new Net.User.ChangeWallpaperResponseDto();
			}
			resultCode=res.resultCode;
			if (this.IsError () == false) {
				// The stored wallpaper is the user item id passed to the constructor, not a value
				// from the response.
				GameState.user.user.wallPaper = this.new_wallpaper_useritemid;
			}
		}
		/// <summary>
		/// Every code other than "0", including 16 and "-1", is treated as an error.
		/// </summary>
		public override bool IsError ()
		{
			/// 壁紙を所有していない場合のエラー対応
			if(this.resultCode != "0"){
				return true;
			}
			return false;
		}
	}

	public class InitialSetupRequest : ApiRequestBase
	{
		bool first;
		public InitialSetupRequest(bool first){
			this.first = first;
		}
		public override void Request()
		{
			// The config is loaded first; if it fails, LoadGameConfig throws and the unique-key
			// step is never reached.
			this.LoadGameConfig();
			if ( this.first){
				/// 初回起動の処理 UUID生成
				var req=new Net.User.CreateUniqueKey();
				Net.User.CreateUniqueKeyResponseDto res = null;
				// The first argument is 2 on iPhone and 1 on every other OS.
				if ( Engine.Environment.os == Engine.Environment.OS.IPHONE){
					res=req.ApiRequest(2,Engine.Environment.DeviceID.deviceid, Engine.Environment.Country, Engine.Environment.Language);
				} else {
					res=req.ApiRequest(1,Engine.Environment.DeviceID.deviceid, Engine.Environment.Country, Engine.Environment.Language);
				}
				// This overwrites the code left by LoadGameConfig, so on first launch the result
				// reflects only the unique-key call.
				resultCode=res.resultCode;
				if (IsError () == false) {
					SaveCache.GetInstance ().uuid = res.uuId;
				}
			} else {
				/// キーチェックのエラーではない。
				this.resultCode = "0";
			}
		}

		/// <summary>
		/// LoadGameConfig also calls this override, so a config response of "4" counts as success
		/// too.
		/// </summary>
		public override bool IsError ()
		{
			if (this.resultCode == "0"){
				return false;
			}
			if ( this.resultCode == "4"){
				/// 既登録エラー
				return false;
			}
			return true;
		}

		private void LoadGameConfig()
		{
			var req=new Net.Config.GameConfig();
			var res=req.ApiRequest();
			if(res==null){
				res = new Net.Config.GameConfigResponseDto();
			}
			
			resultCode=res.resultCode;
			if (IsError()==false)
			{
				/// ゲームコンフィグデータを保持
				GameState.gameConfigResponseDto = res;
				// With DEBUG.DebugFlagY on, the cached config's paymentExecuteFlag is forced to
				// false after it is stored.
				if(DEBUG.DebugFlagY){
					GameState.gameConfigResponseDto.paymentExecuteFlag = false;
				}
			} else {
				// Throwing here, rather than only setting resultCode, aborts the rest of Request.
				throw new ServerErrorException ();
			}
			
		}
	}

	public class SleepRequest : ApiRequestBase
	{
		private int msec;
		public SleepRequest(int msec=0)
		{
			this.msec = msec;
		}
		public override void Request()
		{
			Engine.Utility.Sleep(this.msec);
			resultCode = "0";
		}
	}

	public class DecosealLoadRequest : ApiRequestBase
	{
		int userId;
		Net.Decoseal.DecosealLoadResponseDto responseDto;
		public DecosealLoadRequest(int userId){
			this.userId = userId;
		}
		public override void Request()
		{
			Net.Decoseal.DecosealLoad request=new Net.Decoseal.DecosealLoad();
			responseDto= request.ApiRequest(userId); 
			// Null responses and null lists become empty ones, so Get returns a DTO whose two
			// lists can be iterated even after a failed reply.
			if(responseDto==null){
				responseDto = new Net.Decoseal.DecosealLoadResponseDto();
			}

			if(responseDto.roomCharacterList==null){
				responseDto.roomCharacterList = new List<Net.Decoseal.RoomCharacterDtoResponseDto>();
			}
			if(responseDto.userDecosealList==null){
				responseDto.userDecosealList = new List<Net.Decoseal.UserDecosealResponseDto>();
			}

			resultCode=responseDto.resultCode;	
			if ( IsError()==false ) {
				// Another user's data stays only in this object for Get; only the current user's
				// data goes into GameState.
				if(GameState.user.user.id == userId){//自分の場合
					GameState.DecosealLoad = responseDto;
				}
			}
		}
		public Net.Decoseal.DecosealLoadResponseDto Get(){
			return this.responseDto;
		}
	}

	public class DecosealSaveRequest : ApiRequestBase
	{
		private List<Net.Decoseal.UserDecosealRequestDto> userDecosealInsertList;
		private List<Net.Decoseal.UserDecosealRequestDto> userDecosealDeleteList;
		public DecosealSaveRequest(List<Net.Decoseal.UserDecosealRequestDto> userDecosealInsertList, List<Net.Decoseal.UserDecosealRequestDto> userDecosealDeleteList){
			this.userDecosealInsertList = userDecosealInsertList;
			this.userDecosealDeleteList = userDecosealDeleteList;
		}
		public override void Request()
		{
			Net.Decoseal.DecosealSave request=new Net.Decoseal.DecosealSave();
			// The update list is always sent empty; only inserts and deletes come from the
			// constructor.
			List<Net.Decoseal.UserDecosealRequestDto> userDecosealUpdateList = new List<Net.Decoseal.UserDecosealRequestDto>();
			var responseDto=request.ApiRequest(userDecosealInsertList,userDecosealUpdateList, userDecosealDeleteList); 
			if(responseDto==null){
				responseDto = new Net.Decoseal.DecosealSaveResponseDto();
			}
			resultCode=responseDto.resultCode;	
			if(IsError()){
			}else{
				/// 管理アイテム情報は削除
				foreach(Net.Decoseal.UserDecosealRequestDto dto in this.userDecosealDeleteList){
					GameState.RemoveItemByUserItemId(dto.userItemId);//ローカルから削除
				}
			}
		}
		/// <summary>
		/// Every code other than "0" is an error, as in ChangeWallpaperRequest.
		/// </summary>
		public override bool IsError ()
		{
			if(this.resultCode != "0"){
				return true;
			}
			return false;
		}
	}

	public class EvolutionRequest : ApiRequestBase
	{
		private List<Net.Character.EvolutionResultCharacterRequestDto> evolutionResultCharacterRequestDtoList;
		private List<Net.Character.EvolutionResultItemRequestDto> evolutionResultItemRequestDtoList;
		private Net.Character.EvolutionResultResponseDto responseDto;
		private Net.User.UserCharacterResponseDto kitty;
		private int nextCharacterId = 4;
		public EvolutionRequest(int nextCharacterId, List<Net.Character.EvolutionResultCharacterRequestDto> evolutionResultCharacterRequestDtoList, List<Net.Character.EvolutionResultItemRequestDto> evolutionResultItemRequestDtoList){
			this.nextCharacterId = nextCharacterId;
			this.evolutionResultCharacterRequestDtoList = evolutionResultCharacterRequestDtoList;
			this.evolutionResultItemRequestDtoList = evolutionResultItemRequestDtoList;
		}
		public override void Request()
		{
			Net.Character.EvolutionResult req=new Net.Character.EvolutionResult();
			responseDto= req.ApiRequest(nextCharacterId, evolutionResultCharacterRequestDtoList, evolutionResultItemRequestDtoList);
			if(responseDto==null){
				responseDto = new Net.Character.EvolutionResultResponseDto();
			}
			resultCode=responseDto.resultCode;
			if(IsError()){
			}else{
				GameState.user.user.gameMoney=responseDto.gameMoney;

				// The new character is built field by field from the flat response. GetKitty
				// returns this same object, or null if the request failed or has not run.
				kitty = new Net.User.UserCharacterResponseDto();
				kitty.characterId = responseDto.characterId;
				kitty.characterLevelExperience = responseDto.characterLevelExperience;
				kitty.characterLevelNum = responseDto.characterLevelNum;
				kitty.characterPartsId = responseDto.characterPartsId;
				kitty.id = responseDto.userCharacterId;
				kitty.status = responseDto.status;
				kitty.userItemId = responseDto.userItemId;

				GameState.AddCharacter(kitty);
			}
		}
		public Net.User.UserCharacterResponseDto GetKitty(){
			return this.kitty;
		}
	}
	public class FavoriteRequest : ApiRequestBase
	{
		public FavoriteRequest (){
		}
		public override void Request()
		{
			Net.Friend.FavoriteResult req=new Net.Friend.FavoriteResult();
			
			List<Net.Friend.FavoriteResultFriendRequestDto> frList = new List<Net.Friend.FavoriteResultFriendRequestDto>();
			
			/// 登録
			Net.Friend.FavoriteResultFriendRequestDto dto = new Net.Friend.FavoriteResultFriendRequestDto();
			SaveCache sCache = SaveCache.GetInstance ();
			// The body comes from favorites saved in SaveCache; with none saved, no call is made
			// and the result is "0".
			List<Net.Friend.FavoriteResultFriendRequestDto> favList = sCache.friend_favorite;
			int max = favList.Count;
			if(max==0){
				resultCode = "0";
				return;
			}
			for (int i = 0; i < max; ++i){
				dto = new Net.Friend.FavoriteResultFriendRequestDto();
				dto.friendUserId=favList[i].friendUserId;
				dto.favoriteFlag=favList[i].favoriteFlag;
				frList.Add(dto);
			}

			var res=req.ApiRequest(
				frList
			);
			resultCode=res.resultCode;
			
			if(IsError()==false)
			{
				resultCode = "0";
			}
		}
		
		public override bool IsError()
		{
			if (this.resultCode == "0")
			{
				return(false);
			}
			return (true);
		}
	}
	
	public class FriendTouchRequest : ApiRequestBase
	{

		int frienduserid;
		public FriendTouchRequest(int frienduserid)
		{
			this.frienduserid=frienduserid;
		}

		public override void Request()
		{
			Net.Friend.FriendCharacterTouch req=new Net.Friend.FriendCharacterTouch();
			
			var res=req.ApiRequest(
				GameState.user.user.id,
				frienduserid,
				0
			);
			resultCode=res.resultCode;
			
			var friendCharacterTouchResponseDto=res;
			// Code "54" passes IsError but fails the explicit "0" check, so it counts as success
			// without touching the friend point.
			if(IsError()==false && resultCode == "0")
			{
				GameState.user.userFriendPoint.friendPoint = friendCharacterTouchResponseDto.friendPoint;
				// Clamped, so a server value of 100250 is stored as 99999.
				if(GameState.user.userFriendPoint.friendPoint>99999){
					GameState.user.userFriendPoint.friendPoint = 99999;
				}
			}

		}
		
		public override bool IsError()
		{
			if (this.resultCode == "0")
			{
				return(false);
			}
			if (this.resultCode == "54")
			{
				return(false);
			}
			return(true);
		}	
	}

	public class FriendExtensionRequest : ApiRequestBase
	{
		public FriendExtensionRequest()
		{
		}

		public override void Request()
		{
			Net.Item.FriendExtensionResult req=new Net.Item.FriendExtensionResult();
			var res=req.ApiRequest(4);
			if(res==null){
				res = new Net.Item.FriendExtensionResultResponseDto();
			}
			resultCode=res.resultCode;
			
			// On success both chargeMoney and friendCapacity are overwritten with the server's
			// values.
			if(IsError()==false)
			{
				GameState.user.user.chargeMoney=res.chargeMoney;
				GameState.user.userRank.friendCapacity=res.friendCapacity;
			}
		}
	}
}
