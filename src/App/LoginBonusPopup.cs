
/*
 * A touch-screen popup that shows one login-bonus reward. The constructor only stores the reward
 * data and sets IsEnabled. LoadContent builds every sprite once through CreateSprites and hides
 * the footer's back button. Update and Draw then keep that fixed sprite group running, and Touch
 * ignores input. In CreateSprites, s_get chooses which message lines appear, and s_category
 * chooses the icon, amount text and reward name.
 */
namespace App
{
	class LoginBonusPopup:Engine.TouchScreen
	{
        public const string CloseButton = "ﾊﾐ";
        public const string ReadyButton = "ﾊｱ";
        public const string FavButton = "favButton";
        public const string AddButton = "AddButton";
        public const string NextButton = "ﾌｱ";
		/// <summary>
		/// Slots 0–6 hold the messages, the icon and the two name labels. Rarity stars fill the
		/// tail of the array, counting back from its length of 40, so a rarity above 33 would
		/// overwrite the lower slot references.
		/// </summary>
		readonly Engine.Sprite[]	sprites = new Engine.Sprite[40];

		public bool IsEnabled = false;
		int itemId;
		int s_amount;
		int s_category;
		int nextDay;
		int s_login_day;
		/// <summary>
		/// Only category 3 sets this, by matching a character's itemId. Without a match it stays 0.
		/// </summary>
		int kittyId = 0;
		bool s_get;

		public LoginBonusPopup(int itemId_, int amount_, int category_, int nextDay_,int day_,bool get_)
		{
			IsEnabled = true;
			itemId = itemId_;
			s_amount = amount_;
			s_category = category_;
			nextDay = nextDay_;
			s_login_day = day_;
			s_get = get_;
		}

		public override void LoadContent()
		{
			base.LoadContent();

			CreateSprites();
             // The footer instance may not exist, so it is null-checked before its back button is
             // hidden.
             if (FooterScreen.GetInstance() != null)
             {
                FooterScreen.GetInstance().SetBackButtonVisible(false);
             }
		}

		public override void Update(Microsoft.Xna.Framework.GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
		{
			// Passing false for coveredByOtherScreen makes the base update run as if nothing
			// covers the popup.
			base.Update(gameTime, otherScreenHasFocus, false);
		}

		/// <summary>
		/// Left empty, so taps on this screen have no effect here.
		/// </summary>
		public override void Touch(Engine.TouchPoint tl, int Count)
		{
            
		}
		public override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
		{
			using (new Engine.SpriteBatchScope(Engine.SpriteBatchScope.DrawMode2.DEFAULT))
			{
				SpriteGroup.Draw(Manager.SpriteBatch);
			}
		}

		void CreateSprites()
		{
			// The layer offsets from Z give a fixed order between the icon (0.003), the name
			// shadow (0.004) and the texts (0.005).
			float Z = 1.0f;

			int X = 0;
			int Y = -10;

            int iconX = X - 120;
            int iconY = Y - 30;

            if (s_get)
            {
                //メッセージ

                sprites[0] = SpriteGroup.AddText(
                    GameState.TextProvider.GetText("LOGIN_BONUS_MESSAGE_01"), 0, 0)
                    .SetOrigin(Engine.Sprite.Anchor.TopLeft)
                    .Move(X - 150, Y - 110).SetScale(1.0f).SetLayer(Z + 0.005f);

                // This centres the text at a rate of about 14 px per character. The product is
                // computed before halving, so a 10-character text lands at X + 40 - 70 = -30.
                sprites[1] = SpriteGroup.AddText(
                    GameState.TextProvider.GetText("LOGIN_BONUS_MESSAGE_02", nextDay), 0, 0)
                    .SetOrigin(Engine.Sprite.Anchor.TopLeft)
                    .Move(X + (40 - GameState.TextProvider.GetText("LOGIN_BONUS_MESSAGE_02", nextDay).Length * 14 / 2), Y - 60)
                    .SetScale(1.0f).SetLayer(Z + 0.005f);

            }
            else
            {
                //メッセージ

                sprites[0] = SpriteGroup.AddText(
                    GameState.TextProvider.GetText("LOGIN_BONUS_MESSAGE_03"), 0, 0)
                    .SetOrigin(Engine.Sprite.Anchor.TopLeft)
                    .Move(X - 150, Y - 110).SetScale(1.0f).SetLayer(Z + 0.005f);

                // This uses the same centring around X + 20. Unlike the other branch, this case
                // adds a third line that shows s_login_day.
                sprites[1] = SpriteGroup.AddText(
                    GameState.TextProvider.GetText("LOGIN_BONUS_MESSAGE_04", nextDay), 0, 0)
                    .SetOrigin(Engine.Sprite.Anchor.TopLeft)
                    .Move(X + (20 - GameState.TextProvider.GetText("LOGIN_BONUS_MESSAGE_04", nextDay).Length * 14 / 2), Y - 60)
                    .SetScale(1.0f).SetLayer(Z + 0.005f);
                sprites[2] = SpriteGroup.AddText(
                    GameState.TextProvider.GetText("LOGIN_BONUS_MESSAGE_05", s_login_day), 0, 0)
                    .SetOrigin(Engine.Sprite.Anchor.TopLeft)
                    .Move(X - 160, Y + 40)
                    .SetScale(1.0f).SetLayer(Z + 0.005f);
            }

            // The placeholder "name" is what appears when s_category is not 1, 3, 4 or 8.
            string name = "name";

            if (s_category == 4)
            {
                name = MasterDataCache.Item(itemId).name;

                //	メッセージ
                sprites[3] = SpriteGroup.AddText("x " + s_amount, 0, 0).SetOrigin(Engine.Sprite.Anchor.TopLeft)
                    .Move(X, Y)
                    .SetScale(1.0f).SetLayer(Z + 0.005f);

                //	宝箱画像
                sprites[4] = SpriteGroup.AddSprite("adventure/ad_icon_chest_nomal", 0, 0).Move(iconX, iconY - 2 + 10)
                    .SetScale(1.5f).SetLayer(Z + 0.003f);
            }
            else if (s_category == 1)
            {
                name = MasterDataCache.Item(itemId).name;

                //	メッセージ
                sprites[3] = SpriteGroup.AddText("x " + s_amount, 0, 0).SetOrigin(Engine.Sprite.Anchor.TopLeft)
                    .Move(X, Y)
                    .SetScale(1.0f).SetLayer(Z + 0.005f);

                //	エサ画像
                sprites[4] = SpriteGroup.AddSprite("common/icon_apple", 0, 0).Move(iconX, iconY - 2 + 10)
                    .SetScale(1.5f).SetLayer(Z + 0.003f);
            }
            else if (s_category == 8)
            {
                name = MasterDataCache.Item(itemId).name;

                //	キーアイテム画像
                int key_item_position = 0;

                // This is a linear search for the item's list index, and the last match wins.
                // Without a match the index stays 0, so the first item's image is used. This
                // category shows no amount text.
                for (int i = 0; i < MasterDataCache.ItemList().Count; i++)
                {
                    if (MasterDataCache.ItemList()[i].id == itemId)
                    {
                        key_item_position = i;
                    }
                }

                sprites[4] = SpriteGroup.AddSprite("keyitem/" + MasterDataCache.ItemList()[key_item_position].imageName, 0, 0)
                    .Move(iconX, iconY - 2 + 10)
                    .SetScale(1.0f).SetLayer(Z + 0.003f);
            }
            else if (s_category == 3)//猫のクラス
            {
                //	猫の画像
                for (int i = 0; i < MasterDataCache.GetCharacterList().Count; i++)
                {
                    // The last character whose itemId matches wins. Without a match, FindCharacter
                    // is called with 0.
                    if (MasterDataCache.GetCharacterList()[i].itemId == itemId)
                    {
                        kittyId = MasterDataCache.GetCharacterList()[i].id;
                    }
                }
                name = (MasterDataCache.FindCharacter(kittyId).name);

                int rarity = MasterDataCache.FindCharacter(kittyId).rarityId;
                int pos = X + 60;
                for (int i = 0; i < rarity; i++)
                {
                    // The stars are centred on X + 60 with a 22 px step. For example, rarity 3
                    // places them at 27, 49 and 71 when X is 0.
                    sprites[sprites.Length - rarity + i] = SpriteGroup.AddSprite("kittybox/icon_star", 0, 0).Move(pos - 11 * rarity, Y + 10)
                        .SetLayer(Z + 0.005f);
                    pos += 22;
                }

                sprites[4] = SpriteGroup.Add(GameState.CreateItemSprite(kittyId, 2001))
                    .Move(iconX, iconY - 12)
                    .SetScale(1.5f).SetLayer(Z + 0.003f);
            }
            // This is a black copy shifted one pixel right and down, acting as the name's shadow.
            // Its text ends near X + 60, so a 4-character name starts at 60 - 56 = 4, which puts
            // the shadow at 5.
            sprites[5] = SpriteGroup.AddText(name, 0, 0).SetOrigin(Engine.Sprite.Anchor.TopLeft).Move(X + (60 - name.Length * 14) + 1, Y - 30 + 1)
                .SetScale(1.0f).SetLayer(Z + 0.004f).SetColor(Microsoft.Xna.Framework.Color.Black);

            sprites[6] = SpriteGroup.AddText(name, 0, 0).SetOrigin(Engine.Sprite.Anchor.TopLeft).Move(X + (60 - name.Length * 14), Y - 30)
                .SetScale(1.0f).SetLayer(Z + 0.005f);

		}

		public override void UnloadContent()
		{
			base.UnloadContent();
		}
	}
}
