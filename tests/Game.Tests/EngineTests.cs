using System.Collections.Generic;
using Engine;
using Microsoft.Xna.Framework;
using Xunit;

/// <summary>
/// The engine rules the screens rest on. The screen stack and the frame lookup run on the started game's thread
/// (see TestHost; run under xvfb-run).
/// </summary>
[Collection("Game")]
public class EngineTests
{
	private class Layer : Screens.GameScreen
	{
	}

	private class Box : Sprite
	{
	}

	/// <summary>
	/// Lets the test put an atlas map in place without a pac.map file.
	/// </summary>
	private class Atlas : AnimatedSprite
	{
		public static void Set(Dictionary<string, cRect> map)
		{
			AtlasRects = map;
		}
	}

	[Fact]
	public void ScreenStackAddsOnceBringsToFrontAndRemoves() => TestHost.OnGame(() =>
	{
		Screens.ScreenManager manager = Screens.ScreenManager.GetInstance();
		manager.GetScreens().Clear();
		var a = new Layer();
		var b = new Layer();
		manager.AddScreen(a);
		manager.AddScreen(b);
		manager.AddScreen(a);
		Assert.Equal(new Screens.GameScreen[] { a, b }, manager.GetScreenArray());
		manager.BringToFront(a);
		Assert.Equal(new Screens.GameScreen[] { b, a }, manager.GetScreenArray());
		// With no fade-off time a screen leaves the stack as soon as it exits.
		b.ExitScreen();
		Assert.Equal(new Screens.GameScreen[] { a }, manager.GetScreenArray());
		Assert.True(manager.ContainsScreenOfType(typeof(Layer)));
		manager.GetScreens().Clear();
	});

	[Fact]
	public void SpriteHitsOnlyInsideTheBoxCentredOnItsPosition()
	{
		var s = new Box();
		s.SetSize(40, 20);
		s.SetPosition(100, 50);
		Assert.True(s.Hit(80, 40));
		Assert.True(s.Hit(119, 59));
		Assert.False(s.Hit(120, 50));
		Assert.False(s.Hit(100, 60));
		var other = new Box();
		other.SetSize(10, 10);
		Assert.True(s.Hit(other.SetPosition(124, 50)));
		Assert.False(s.Hit(other.SetPosition(125, 50)));
	}

	[Fact]
	public void TextWidthCountsKanaAsTwoAndHalfWidthKanaAsOne()
	{
		Assert.Equal(3, Utility.GetDisplayWidth("aあ"));
		Assert.Equal(2, Utility.GetDisplayWidth("ｱｲ"));
	}

	[Fact]
	public void AnimatedSpriteFrameComesFromTheAtlasAndAMissingOneIsBlank() => TestHost.OnGame(() =>
	{
		Atlas.Set(new Dictionary<string, Sprite.cRect>
		{
			{ "common/number/bluenum18_7", new Sprite.cRect { PackIndex = 0, X = 10, Y = 20, Width = 12, Height = 18 } },
		});
		try
		{
			AnimatedSprite sheet = AnimatedSprite.Create("common/number");
			sheet.SetFrame("bluenum18_7");
			Assert.Equal(new Rectangle(10, 20, 12, 18), sheet.GetSourceRect());
			Assert.Equal(12, sheet.W);
			Assert.Equal(18, sheet.H);
			Assert.True(sheet.isTexture("bluenum18_7"));
			Assert.False(sheet.isTexture("bluenum18_x"));

			sheet.SetFrame("bluenum18_x");
			Sprite blank = Sprite.CreateFromPath("blank");
			Assert.Equal(new Rectangle(0, 0, blank.W, blank.H), sheet.GetSourceRect());
			Assert.Equal(blank.W, sheet.W);
		}
		finally
		{
			Atlas.Set(null);
		}
	});

	[Fact]
	public void PowerUpMovieTakesEveryTextureTheMixSets() => TestHost.OnGame(() =>
	{
		// KittyMixScreen sets textures 0 to 20 of it: three for the base and each of four materials, the text, the parts.
		var movie = new FlashMovie("powerup");
		for (int i = 0; i <= 20; i++)
			movie.SetTexture(i, "blank");
		Assert.NotNull(movie.GetTexture(20));
	});

	[Fact]
	public void SavedPictureLoadsBackUnderItsName() => TestHost.OnGame(() =>
	{
		using (var buffer = new ImageBuffer(8, 4))
		{
			buffer.EnsureCanvas();
			Assert.True(buffer.Save("savedpicture"));
		}
		Sprite back = Sprite.CreateFromPath("savedpicture", 0, 0);
		Assert.Equal("savedpicture", back.TexturePath);
		Assert.Equal(8, back.W);

		// A picture wider than 2048 is kept out of the sprite, which then draws nothing.
		using (var buffer = new ImageBuffer(2049, 1))
		{
			buffer.EnsureCanvas();
			Assert.True(buffer.Save("widepicture"));
		}
		Sprite wide = Sprite.CreateFromPath("widepicture", 0, 0);
		Assert.Null(wide.Tex);
		using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
		{
			wide.Draw();
		}
	});

	[Fact]
	public void RoomPictureIsSavedOnTheDefaultWallpaper() => TestHost.OnGame(() =>
	{
		App.SealBoxScene.ExportRoomImage("roompicture", DrawBackground.GetMasterBackgroundPath(0), new List<App.SealBoxScene.SealItem>());
		Assert.Equal(1104, Sprite.CreateFromPath("roompicture", 0, 0).W);
	});
}
