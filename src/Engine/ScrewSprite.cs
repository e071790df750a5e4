/*
 * Draws a character animation with a small screw icon drawn under it. Size and scale changes are
 * recorded so the icon can follow at half the character's scale.
 */
#region Using

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Net.Master;
using App;

#endregion

namespace Engine
{
	public class ScrewSprite : AnimatedSprite
	{
		protected int screw;
		protected Sprite iconSprite;

		public ScrewSprite( int jobid , int screwid )
		{
			this.screw = screwid;
			LoadAnimation( GetImageName( jobid ) ) ;
			iconSprite = Engine.Sprite.CreateFromPath( "screw/" + screwid.ToString("D04") ) ;
		}

		/// <summary>
		/// Returns an empty string when the character id is not found in the master data.
		/// </summary>
		public static string GetImageName( int jobid )
		{
			MasterCharacterResponseDto job = MasterDataCache.FindCharacter( jobid ) ;
			if( job == null )
			{
				return string.Empty ;
			}
			return job.imageName.Replace("kitty/","kittyui/") ;
		}


		public override Sprite SetSize(int w, int h)
		{
			// Stores the scale that results from the target size, for example a 200-pixel texture
			// sized to 100 gives 0.5.
			this.scalew = (float)w / this.Tex.Width;
			this.scaleh = (float)h / this.Tex.Height;
			return base.SetSize( w , h ) ;
		}

		public override Sprite SetScale(float w, float h)
		{
			this.scalew = w;
			this.scaleh = h;
			return base.SetScale(w, h);
		}

		protected int rotatecount ;

		public override void Draw(SpriteBatch spriteBatch)
		{
			if (this.visible == false)
			{
				return;
			}
			if (Delete == true)
			{
				iconSprite.Delete = Delete;
			}
			// The icon is drawn at half scale and offset left and down by amounts that grow with
			// that scale, then drawn before the base sprite so the character is painted over it.
			float s = this.scalew * 0.5f;
			float s2 = this.scaleh * 0.5f;
			iconSprite.x = this.x - 35 * s;
			iconSprite.y = this.y + 60 * s2;
			iconSprite.SetScale(s, s2);
			iconSprite.drawgapx = this.drawgapx;
			iconSprite.drawgapy = this.drawgapy;
			iconSprite.SetOriginFraction( OriginFractionX , OriginFractionY ) ;
			iconSprite.SetColor(this.color);
			iconSprite.Draw( spriteBatch);
			base.Draw(spriteBatch);
		}
	}
}
