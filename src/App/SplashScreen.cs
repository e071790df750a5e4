/*
 * Shows a startup screen, prepares shared state, then hands control to MainGame. The constructor
 * starts in-app billing through the Android activity and constructs a set of ComponentModel
 * converter objects. LoadContent picks the splash mode by platform, loads the background, sprite
 * atlas and save data, reads optional numeric debug switches from the command line, and then
 * initialises achievements. Update calls GoToMainGame, which adds MainGame to the screen manager
 * and exits this screen. The switch happens at once, or after a short delay when the splash image
 * is shown.
 */
namespace App
{
  using Microsoft.Xna.Framework;
  using Engine;

  using System;

  class SplashScreen : Engine.TouchScreen
  {
    /// <summary>
    /// Set only on Android in LoadContent. It decides whether a splash sprite is shown, and whether
    /// Update delays the switch to MainGame.
    /// </summary>
    private bool useSplashImage;
    public SplashScreen()
    {
        // Billing is started first, then one instance of each converter type below is constructed.
        // Every instance is discarded at once, so only the act of constructing each type has any
        // effect.
        Engine.EntryPointAndroid.GetActivity().InitInAppBlling();
        //次の行を足さないと治らないプラットフォームです
        //System.MissingMethodException: System.Int32 System.ComponentModel.ComponentConverter.Compare(System.String, System.String) 

        //全部足します
        new System.ComponentModel.ArrayConverter();
        new System.ComponentModel.BooleanConverter();
        new System.ComponentModel.ByteConverter();
        new System.ComponentModel.CharConverter();
        new System.ComponentModel.CollectionConverter();
        new System.ComponentModel.CultureInfoConverter();
        new System.ComponentModel.DateTimeConverter();
        new System.ComponentModel.DecimalConverter();
        new System.ComponentModel.DoubleConverter();
        new System.ComponentModel.ExpandableObjectConverter();
        new System.ComponentModel.GuidConverter();
        new System.ComponentModel.Int16Converter();
        new System.ComponentModel.Int32Converter();
        new System.ComponentModel.Int64Converter();
        new System.ComponentModel.MultilineStringConverter();
        new System.ComponentModel.SByteConverter();
        new System.ComponentModel.SingleConverter();
        new System.ComponentModel.StringConverter();
        new System.ComponentModel.TimeSpanConverter();
        new System.ComponentModel.TypeConverter();
        new System.ComponentModel.TypeConverterAttribute();
        new System.ComponentModel.UInt16Converter();
        new System.ComponentModel.UInt32Converter();
        new System.ComponentModel.UInt64Converter();
    }

    #region 他メソッドのオーバーライド（継承・実装に関わるもの）

    public override void LoadContent()
    {
      base.LoadContent();
      IsEnabled = false;

      // Only Android shows the splash sprite. Every other platform leaves the flag false and goes
      // to MainGame on the first Update.
      if ( Engine.Environment.os == Engine.Environment.OS.ANDROID )
      {
        // こっちの場含
        useSplashImage = true;
      }

      if ( useSplashImage )
      {
        DrawBackground.LoadBackground("fullw");
        Sprite spr = SpriteGroup.AddSprite("splash", 0, 0);
        // Scales the splash so its height becomes 480 units. A sprite 960 high gets scale 0.5, and
        // one 240 high gets 2.0.
        spr.SetScale( 480.0f / spr.H );
      }
      else
      {
        DrawBackground.LoadBackground(null);
      }

      Sprite.LoadAtlas("pac.map");

      SaveCache.Load();


      //start_kittyrun.batから起動された場合、コマンドライン引数としてクサラ効果用パラメータが指定されているかもしれない。
      string[] args = System.Environment.GetCommandLineArgs();
      // Every argument, including the first entry (the program path), is matched by substring, so
      // a key counts wherever it appears. The value is what remains after the key and its colon
      // are removed, trimmed and parsed as a short; /kittyattacktype:3 stores 3. A missing or
      // non-numeric value makes short.Parse throw FormatException, and a value outside
      // -32768..32767 throws OverflowException; either exception leaves LoadContent.
      if (args != null)
      {
          foreach (string param in args)
          {
              if (param.IndexOf("/kittyattacktype") >= 0)
              {
                  //大サラ
                  DEBUG.kittyAttackType = short.Parse(param.Replace("/kittyattacktype:", string.Empty).Trim());
              }
              // These three options become true only when the value is 1. Both
              // /kittyattacknoscale:0 and /kittyattacknoscale:2 give false.
              if (param.IndexOf("/kittyattacknoscale") >= 0)
              {
                  //大サラを拡大縮小しませんか？
                  DEBUG.kittyAttackScale = (1 == short.Parse(param.Replace("/kittyattacknoscale:", string.Empty).Trim()));
              }
              if (param.IndexOf("/kittyattacknorotate") >= 0)
              {
                  //大サラの回転拒否しませんか？
                  DEBUG.kittyAttackRotate = (1 == short.Parse(param.Replace("/kittyattacknorotate:", string.Empty).Trim()));
              }
              if (param.IndexOf("/kittyattacknoadditive") >= 0)
              {
                  //大サラの加算合成拒否しませんか
                  DEBUG.kittyAttackAdd = (1 == short.Parse(param.Replace("/kittyattacknoadditive:", string.Empty).Trim()));
              }
              // Each remaining key stores its parsed value unchanged into the DEBUG field it is
              // paired with.
              if (param.IndexOf("/ﾅｶｱ") >= 0)
              {
                  DEBUG.DebugValueA = short.Parse(param.Replace("/ﾅｶｱ:", string.Empty).Trim());
              }
              if (param.IndexOf("/ﾆｶｱ") >= 0)
              {
                  DEBUG.DebugValueB = short.Parse(param.Replace("/ﾆｶｱ:", string.Empty).Trim());
              }
              if (param.IndexOf("/ﾇｶｱ") >= 0)
              {
                  DEBUG.DebugValueC = short.Parse(param.Replace("/ﾇｶｱ:", string.Empty).Trim());
              }
              if (param.IndexOf("/ﾈｶｱ") >= 0)
              {
                  DEBUG.DebugValueD = short.Parse(param.Replace("/ﾈｶｱ:", string.Empty).Trim());
              }
              if (param.IndexOf("/ﾉｶｱ") >= 0)
              {
                  DEBUG.DebugValueE = short.Parse(param.Replace("/ﾉｶｱ:", string.Empty).Trim());
              }
              if (param.IndexOf("/ﾊｶｱ") >= 0)
              {
                  DEBUG.DebugValueF = short.Parse(param.Replace("/ﾊｶｱ:", string.Empty).Trim());
              }
              if (param.IndexOf("/ﾐｹｲ") >= 0)
              {
                  DEBUG.DebugLimitA = short.Parse(param.Replace("/ﾐｹｲ:", string.Empty).Trim());
              }
              if (param.IndexOf("/ﾑｹｲ") >= 0)
              {
                  DEBUG.DebugLimitB = short.Parse(param.Replace("/ﾑｹｲ:", string.Empty).Trim());
              }
              if (param.IndexOf("/ﾒｹｲ") >= 0)
              {
                  DEBUG.DebugLimitC = short.Parse(param.Replace("/ﾒｹｲ:", string.Empty).Trim());
              }
              if (param.IndexOf("/ﾓｹｲ") >= 0)
              {
                  DEBUG.DebugLimitD = short.Parse(param.Replace("/ﾓｹｲ:", string.Empty).Trim());
              }
          }
      }


      // Achievements are initialised only after the save data above has been loaded.
      Achievements.Init();
    }

    public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
    {
      // With the splash, the switch waits for the frame on which FrameCount equals 15. The test is
      // equality, so the switch happens on that one frame only.
      if ( useSplashImage )
      {
        // アイコンタッチ直後にイメージが表示されないのに、1/60sだけ表示されている
        if (FrameCount == 15)
        {
          GoToMainGame();
        }
      }
      else
      {
        GoToMainGame();
      }
      // The base update always receives false for coveredByOtherScreen. It runs after the switch
      // call, so it still runs on the frame in which ExitScreen was requested.
      base.Update(gameTime, otherScreenHasFocus, false);
    }

    /// <summary>
    /// 制御を移す
    /// </summary>
    private void GoToMainGame()
    {
      // Only the splash path loaded the "fullw" background, so only that path clears it before
      // MainGame takes over.
      if ( useSplashImage )
      {
        DrawBackground.LoadBackground(null);
      }

      // MainGame is added to the manager before this screen exits.
      Manager.AddScreen(new MainGame());
      ExitScreen();
    }

    public override void Touch(TouchPoint tl, int Count) { }

    public override void Draw(GameTime gameTime)
    {
      // The using block closes the sprite batch scope even if drawing throws.
      using (new SpriteBatchScope(SpriteBatchScope.DrawMode2.DEFAULT))
      {
        SpriteGroup.Draw(Manager.SpriteBatch);
      }
    }
    #endregion
  }
}
