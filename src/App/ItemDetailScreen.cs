/*
 * Shows a detail popup for one item, built from the cached master record for the item id given at
 * construction. LoadContent lays out the window, description, close button, thumbnail and name.
 * Touch closes the popup when the close button is released or a resume is pending. Close clears
 * IsOpen, removes the tracked sprites and exits the screen.
 */
using System.Collections.Generic;
using Engine;
using Net;
using Net.Master;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace App
{
internal class ItemDetailScreen:Engine.TouchScreen{
	
	private int itemId;
	/// <summary>
	/// Public flag that is set true at construction and false only in Close, so a holder can poll
	/// whether the popup is still showing.
	/// </summary>
	public bool IsOpen;
	/// <summary>
	/// Holds the sprites this screen adds so RemoveSprites can take them out again; LoadContent
	/// fills indices 0, 1, 2, 4 and 6.
	/// </summary>
	private readonly Sprite[] sprites=new Sprite[10];
	
	public ItemDetailScreen(int a_itemId){
		itemId=a_itemId;
		IsOpen=true;
	}
	
	public override void LoadContent(){
		int x=0;
		int y=0;
		float z=1f;
		
		base.LoadContent();
		Net.Master.MasterItemResponseDto masterItemResponseDto=MasterDataCache.Item(itemId);
		
		sprites[0]=SpriteGroup.AddSprite("kittybox/item_detailwindow",0,0).Move((float)x,(float)y).SetLayer(z);
		sprites[1]=SpriteGroup.AddText(masterItemResponseDto.description,0,0).SetOrigin(Sprite.Anchor.TopLeft).Move((float)(x-144),(float)(y-4)).SetScale(0.7f).SetLayer(z+0.01f);
		sprites[2]=SpriteGroup.AddSprite("common/button_close",0,0).Move((float)x,(float)(y+90)).SetName("btn_close").SetLayer(z+0.1f).SetButton(true);
		
		// The thumbnail source depends on the category: 11 reads from the sealthumbnail folder, 13
		// from wallpaperthumbnail, and any other category asks GameState for the item sprite. All
		// three are sized 80x80 and placed at the same point.
		if(masterItemResponseDto.itemCategoryId==11){
			sprites[4]=SpriteGroup.AddSprite("sealthumbnail/"+masterItemResponseDto.imageName,0,0).Move((float)(x-100),(float)(y-68)).SetLayer(z+0.03f).SetSize(80,80);
		}else if(masterItemResponseDto.itemCategoryId==13){
			sprites[4]=SpriteGroup.AddSprite("wallpaperthumbnail/"+masterItemResponseDto.imageName,0,0).Move((float)(x-100),(float)(y-68)).SetLayer(z+0.03f).SetSize(80,80);
		}else{
			sprites[4]=SpriteGroup.Add(GameState.GetItemSprite(itemId,0,0,0,0)).Move((float)(x-100),(float)(y-68)).SetLayer(z+0.03f).SetSize(80,80);
		}
		
		sprites[6]=SpriteGroup.AddText(masterItemResponseDto.name,0,0).SetOrigin(Sprite.Anchor.MiddleLeft).Move((float)(x-60),(float)(y-85)).SetScale(0.7f).SetColor(new Color(194,255,140)).SetLayer(z+0.01f);
		// These extra shifts are applied after the first placement, to the description, the
		// thumbnail and the name.
		sprites[1].Move(-40f,2f);
		sprites[4].Move(-45f,0f);
		sprites[6].Move(-40f,0f);
		
		// The footer back button is hidden while the popup is open; the footer instance may be
		// absent, hence the null check.
		if(FooterScreen.GetInstance()!=null){
			FooterScreen.GetInstance().SetBackButtonVisible(false);
		}
	}
	
	public override void Touch(TouchPoint tl,int Count){
		float x=tl.GetX();
		float y=tl.GetY();
		
		// A pending resume closes the popup on any touch, before the release check is reached.
		if(Engine.MainGame.GetInstance().ResumePending){
			Close();
		}else if(tl.IsReleased()){
			Sprite sprite=SpriteGroup.Search("btn_close");
			
			// The close test runs only on a release, against the button found by its name.
			if(sprite!=null&&sprite.Hit(tl,true)){
				Close();
			}
		}
	}
	
	private void Close(){
		IsOpen=false;
		RemoveSprites();
		ExitScreen();
	}
	
	public override void Update(GameTime gameTime,bool otherScreenHasFocus,bool coveredByOtherScreen){
		// Passes false as coveredByOtherScreen whatever the caller gives, so the base update
		// treats this screen as uncovered.
		base.Update(gameTime,otherScreenHasFocus,false);
	}
	
	public override void Draw(GameTime gameTime){
		using(new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT)){
                SpriteGroup.Draw(Manager.SpriteBatch);
            }
	}
	
	private void RemoveSprites(){
		// Walks all ten slots and nulls each one after removal.
		for(int i=0;i<sprites.Length;i++){
			SpriteGroup.Remove(sprites[i]);
			sprites[i]=null;
		}
	}
}
}
