/*
 * Builds a button sprite from either a packed atlas region or a standalone texture, and draws a
 * text label over it on every frame.
 */
using Screens;
using Microsoft.Xna.Framework.Graphics;

namespace Engine {
	/// <summary>
	/// ボタンクラスはボタンだけを作る
	/// </summary>
	public class Button:AnimatedSprite
	{


		protected TextLabel spText;

		public static Button CreateSmall(string Text) {
			return Create("common/button_blank_blue_small", Text);
		}

		public static Button CreateCustom(string texturePath, string Text) {
			return Create(texturePath, Text);
		}

		private static Button Create(string texturePath, string Text) {
			Button button = new Button();
			// A PackIndex of zero or above means the path was found in a packed sheet, so that
			// region is used; a negative index loads the path as its own texture.
			Sprite.cRect rect = Engine.Sprite.FindRect(texturePath);
			if (rect.PackIndex >= 0) {
				button.SetRect(rect);
			}
			else {
				button.SetTexture(texturePath);
			}
			button.spText = TextLabel.Create(Text, 0, 0);
			return button;
		}

		/// <summary>
		/// 描画
		/// </summary>
		public override void Draw(SpriteBatch spriteBatch) {
			base.Draw(spriteBatch);
			spText.x = x;
			spText.y = y + 3;
			spText.Draw(spriteBatch);
		}
	}
}
