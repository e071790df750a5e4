/*
 * Draws a three-layer panel for one slot (background, icon and overlay) and moves it with the
 * finger, hiding it when the touch is released. BuildPanels picks the images from the slot's panel
 * kind and id. Refresh swaps in a new slot and rebuilds the sprites hidden. SetVisible shows or
 * hides the three layers together.
 */
using Engine;
using Net;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace App
{
internal class PanelInfoScreen:Engine.TouchScreen{
	
	private const int sx=0;
	
	private const int sy=1;
	
	private const int sw=2;
	
	private const int sh=3;
	
	public const int ModeBlank=0;
	
	public const int ModeSingle=1;
	public const int ModeDouble=3;
	/// <summary>
	/// The slot being displayed; Refresh replaces it.
	/// </summary>
	private KittyBoxMenuScreen.SlotInfo pld;
	private int mode;
	/// <summary>
	/// Set to 1 at construction and on every touch; a release hides the panel only when this is 0
	/// or 1.
	/// </summary>
	public int touchState;

	/// <summary>
	/// Replaced on each Update with the first touch from TouchManager.
	/// </summary>
	private Engine.TouchPoint tl2;
	/// <summary>
	/// Index 0 is the background, 1 the icon and 2 the overlay; BuildPanels never fills index 3.
	/// </summary>
	public readonly Sprite[] panelSprites=new Sprite[4];
	
	/// <summary>
	/// Only columns 2 and 3 of these rows are read. Row 0 sizes the background and overlay at
	/// 100x100. Row 1 scales kitty icons by 120/100 = 1.2, and row 2 scales item and seal icons by
	/// 90/100 = 0.9.
	/// </summary>
	private readonly int[][] panelSizes=new int[][]{
		
		new int[]{
			0,
			0,
			100,
			100
		},
		
		new int[]{
			0,
			0,
			120,
			120
		},
		
		new int[]{
			0,
			0,
			90,
			90
		}
	};
	public readonly int[] positions=new int[2];
	public readonly int[] position=new int[2];
	
	public PanelInfoScreen(KittyBoxMenuScreen.SlotInfo pld_,int mode_,int x_,int y_){
		pld=pld_;
		mode=mode_;
		positions[0]=x_;
		positions[1]=y_;
		// position ends up referring to the same array as positions, so both fields see the same
		// coordinates.
		position=positions;
		touchState=1;
	}
	
	public override void LoadContent(){
		base.LoadContent();
		Manager.AddScreen(FooterScreen.CreateInstance(this));
		// The panels are built at the coordinates given to the constructor.
		BuildPanels(pld,positions[0],positions[1]);
	}
	
	public override void OnFirstFrame(){
		base.OnFirstFrame();
		Manager.BringToFront(FooterScreen.CreateInstance(this));
	}

    public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
    {
        base.Update(gameTime, otherScreenHasFocus, false);
        tl2 = TouchManager.GetFirstTouch();
    }
	
	public override void Touch(TouchPoint tl,int Count){
		// A tap or a held touch moves every layer to the finger; kitty icons keep the -10 y offset
		// they were built with.
		if(tl.IsTapped()||tl.GetState()==TouchPoint.KIND.TOUCH){
			touchState=1;
			if(panelSprites[0]!=null){
				panelSprites[0].SetPosition(tl.GetX(),tl.GetY());
			}
			if(pld.panel==PossessionScreen.PanelKind.Kitty){
				if(panelSprites[1]!=null){
					panelSprites[1].SetPosition(panelSprites[0].x,panelSprites[0].y-10f);
				}
			}else if(panelSprites[1]!=null){
				panelSprites[1].SetPosition(panelSprites[0].x,panelSprites[0].y);
			}
			if(panelSprites[2]!=null){
				panelSprites[2].SetPosition(tl.GetX(),tl.GetY());
			}
		}
		// A release hides all three layers, and nothing in Touch makes them visible again; only
		// SetVisible does.
		if(tl.IsReleased()||tl.GetState()==TouchPoint.KIND.RELEASE){
			if(touchState==1||touchState==0){
				if(panelSprites[0]!=null){
					panelSprites[0].SetVisible(false);
				}
				if(panelSprites[1]!=null){
					panelSprites[1].SetVisible(false);
				}
				if(panelSprites[2]!=null){
					panelSprites[2].SetVisible(false);
				}
			}
		}
	}
	
	public override void Draw(GameTime gameTime){
		using(new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT)){
                SpriteGroup.Draw(Manager.SpriteBatch);
            }
	}
	
	public void SetVisible(bool visb){
		if(panelSprites[0]!=null){
			panelSprites[0].SetVisible(visb);
		}
		if(panelSprites[1]!=null){
			panelSprites[1].SetVisible(visb);
		}
		if(panelSprites[2]!=null){
			panelSprites[2].SetVisible(visb);
		}
	}
	
	/// <summary>
	/// Removes the current layers before rebuilding, so the old sprites do not stay in the group,
	/// then hides the new layers until SetVisible is called.
	/// </summary>
	public void Refresh(KittyBoxMenuScreen.SlotInfo pld_,int x,int y){
		pld=pld_;
		SpriteGroup.Remove(panelSprites[0]);
		SpriteGroup.Remove(panelSprites[1]);
		SpriteGroup.Remove(panelSprites[2]);
		BuildPanels(pld,x,y);
		if(panelSprites[0]!=null){
			panelSprites[0].SetVisible(false);
		}
		if(panelSprites[1]!=null){
			panelSprites[1].SetVisible(false);
		}
		if(panelSprites[2]!=null){
			panelSprites[2].SetVisible(false);
		}
	}
	
	public void BuildPanels(KittyBoxMenuScreen.SlotInfo pld_,int x,int y){
		// Ids from 0 up build by panel kind, and id -2 builds the friend-kitty icon with blank
		// icon and overlay layers. Any other negative id, or a panel kind other than the three
		// listed, builds nothing and leaves the array as it was.
		if(pld_.id>=0){
			if(pld_.panel==PossessionScreen.PanelKind.Kitty){
				// Layers 0.51, 0.511 and 0.512 fix the stacking order of the background, icon and
				// overlay.
				panelSprites[0]=SpriteGroup.AddSprite("anywhay/blankpanel",0,0).SetSize(panelSizes[0][2],panelSizes[0][3]).SetPosition((float)x,(float)y).SetLayer(0.51f);
				// Kitty icons come from CreateItemSprite using the slot's screw value and are
				// placed 10 lower in y than the background.
				panelSprites[1]=SpriteGroup.Add(GameState.CreateItemSprite(pld_.id,pld_.screw)).SetPosition((float)x,(float)(y-10)).SetScale((float)panelSizes[1][2]/100f,(float)panelSizes[1][3]/100f).SetLayer(0.511f);
				panelSprites[2]=SpriteGroup.AddSprite("anywhay/blankpanel",0,0).SetSize(panelSizes[0][2],panelSizes[0][3]).SetPosition((float)x,(float)y).SetLayer(0.512f);
			}else if(pld_.panel==PossessionScreen.PanelKind.Item){
				panelSprites[0]=SpriteGroup.AddSprite("anywhay/blankpanel",0,0).SetSize(panelSizes[0][2],panelSizes[0][3]).SetPosition((float)x,(float)y).SetLayer(0.51f);
				panelSprites[1]=SpriteGroup.Add(GameState.GetItemSprite(pld_.id,0,0,0,0)).SetPosition((float)x,(float)y).SetScale((float)panelSizes[2][2]/100f,(float)panelSizes[2][3]/100f).SetLayer(0.511f);
				panelSprites[2]=SpriteGroup.AddSprite("anywhay/blankpanel",0,0).SetSize(panelSizes[0][2],panelSizes[0][3]).SetPosition((float)x,(float)y).SetLayer(0.512f);
			}else if(pld_.panel==PossessionScreen.PanelKind.Sal){
				panelSprites[0]=SpriteGroup.AddSprite("anywhay/blankpanel",0,0).SetSize(panelSizes[0][2],panelSizes[0][3]).SetPosition((float)x,(float)y).SetLayer(0.51f);
				// Seal thumbnails are found through the decoseal master record for the item id.
				panelSprites[1]=SpriteGroup.AddSprite("sealthumbnail/"+MasterDataCache.FindDecosealByItemId(pld_.id).imageName,0,0).SetPosition((float)x,(float)y).SetScale((float)panelSizes[2][2]/100f,(float)panelSizes[2][3]/100f).SetLayer(0.511f);
				panelSprites[2]=SpriteGroup.AddSprite("anywhay/blankpanel",0,0).SetSize(panelSizes[0][2],panelSizes[0][3]).SetPosition((float)x,(float)y).SetLayer(0.512f);
			}
		}else if(pld_.id==-2){
			panelSprites[0]=SpriteGroup.AddSprite("kittybox/kittyicon_friendkitty",0,0).SetSize(panelSizes[0][2],panelSizes[0][3]).SetPosition((float)x,(float)y).SetLayer(0.51f);
			panelSprites[1]=SpriteGroup.AddSprite("anywhay/blank",0,0).SetPosition((float)x,(float)y).SetScale((float)panelSizes[1][2]/100f,(float)panelSizes[1][3]/100f).SetLayer(0.511f);
			panelSprites[2]=SpriteGroup.AddSprite("anywhay/blank",0,0).SetSize(panelSizes[0][2],panelSizes[0][3]).SetPosition((float)x,(float)y).SetLayer(0.512f);
		}
	}
}
}
