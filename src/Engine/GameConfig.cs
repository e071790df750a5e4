using System;

using App;

namespace Engine
{
    public static class GameConfig //GD037用Configファイル
    {
        /// <summary>
        /// プレイ画面横サイズ(640x480固定) - GD037
        /// </summary>
        public const int ScreenWidth = 640;
        /// <summary>
        /// プレイ画面縦サイズ(640x480固定) - GD037
        /// </summary>
        public const int ScreenHeight = 480;
        /// <summary>
        /// FPS(wondowsはframerate対応、アンドロイドはFPSに依存) - GD037
        /// </summary>
        public const int FPS = 30;
        /// <summary>
        /// The explicit 0 and 1 values let the state be stored or compared as an int.
        /// </summary>
        public enum ToggleState { Disabled = 0, Enabled = 1 }
        /// <summary>
        /// 縦画面固定かどうか - GD037
        /// </summary>
        public const GameConfig.ToggleState DefaultState = GameConfig.ToggleState.Enabled;
        /// <summary>
        /// Xna資源置き場 - GD037
        /// </summary>
        public const String ContentDirectory = "Content";
        /// <summary>
        /// GD037用ロケーション情報(自動にする場合は"auto",多国語処理は入れてない)
        /// </summary>
        public const String LANGUAGE = "en";
        /// <summary>
        /// 多言語テキストのキーを表示するかどうか - GD035
        /// </summary>
        public const Boolean EnableTrace = false;
        /// <summary>
        /// デバッグ表示の見出し等を表示しない - GD037
        /// </summary>
        public const Boolean EnableLogging = false;
        public enum BuildKind { DEBUG, RELEASE, PRODUCT }
        /// <summary>
        /// Hard-wired to PRODUCT. MainGame.Init switches the server setting on this value, and
        /// LOG.DumpObjectFields returns an empty string unless the value is DEBUG.
        /// </summary>
        public static GameConfig.BuildKind BUILD
        {
            get
            {
                GameConfig.BuildKind result = GameConfig.BuildKind.PRODUCT;
                return result;
            }
        }
    }
}
