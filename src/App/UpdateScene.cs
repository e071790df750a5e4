/*
 * Checks downloadable content against a server file list before the game starts, as a stack of
 * three states. The constructor pushes StartState, which runs the one-time version check,
 * remembers the date from the stored file.list and downloads a fresh file.list. After that
 * succeeds, アップデート compares the new list with the local files, downloads what differs and shows a
 * counter, then reloads text and starts the initial scene. Too many failures lead either straight
 * to the initial scene or to the エラー dialog. ImageDownloader's static counters are shared across
 * the states and reset as each stage begins.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Engine;
using App;
using Net.Master;

namespace App
{
    class UpdateScene : Engine.ScreenStack
    {
        /// <summary>
        /// Failure count that must be exceeded, so the sixth failed download trips it.
        /// </summary>
        public const int ERROR_LIMIT = 5;
        /// <summary>
        /// Date from the file.list stored before the new download; アップデート compares the new list's
        /// date against it.
        /// </summary>
        private long lastFileListDate = 0;

        public UpdateScene()
        {
            ApiRequestBase.ConfigureServer(false);
            Add(new StartState());
        }

        public override void OnFirstFrame()
        {
            base.OnFirstFrame();
            // With DEBUG.DebugFlagR set, the initial scene loads at once.
            if (DEBUG.DebugFlagR)
            {
                MainGame.LoadInitialScene();
            }
        }
        

        /// <summary>
        /// ファイルリストをダウンロードして、最終更新日時と確認してから
        /// 必要ならアップデートしにいく
        /// </summary>
        class StartState : Engine.State
        {
            private UpdateScene Scene;

            public override void Initialize()
            {
                Scene = (UpdateScene)Parent;

                if (!LoadingScreen.SessionChecked)
                {
                    VersionCheck api = new VersionCheck();
                    api.Connect();
                    LoadingScreen.SessionChecked = true;
                }

                // Read before file.list is queued, so this is the previous download's copy. With
                // no stored file the date stays 0, and any positive new date then queues every
                // file.
                string[] list = FileStore.ReadLines("file.list");

                if (list != null)
                {
                    Scene.lastFileListDate = Utility.ParseLong(list[0]);
                }
                // Resetting SuccessCount makes a count of exactly 1 mean that file.list arrived.
                ImageDownloader.SuccessCount = 0;
                ImageDownloader.Add("file.list");
            }

            public override void Update()
            {
                Ui.ShowRequested = true;
                ImageDownloader.Update();

                // Once アップデート is pushed it is on top and only it is updated, and its Initialize
                // resets SuccessCount, so this push happens once.
                if (ImageDownloader.SuccessCount == 1)
                {
                    Parent.Add(new アップデート());
                }

                if (ImageDownloader.FailureCount > ERROR_LIMIT)
                {
                    //何度やってもダウンロードに失敗した場合はバージョンが古すぎると思われるのでSTART画面からやり直す
                    MainGame.LoadInitialScene();
                }
            }
        }


        /// <summary>
        /// アップデート画面
        /// </summary>
        class アップデート : Engine.State
        {
            private UpdateScene Scene;
            private readonly Engine.TextLabel[] labels = new Engine.TextLabel[5];
            private int fileCount;
            private int waitFrames;//完了後の待ちフレーム数

            public override void Initialize()
            {
                Scene = (UpdateScene)Parent;

                ImageDownloader.SuccessCount = 0;
                ImageDownloader.FailureCount = 0;
                // This is now the freshly downloaded file.list: a date on its first line, then one
                // "name,size" entry per line.
                string[] list = FileStore.ReadLines("file.list");
                //file.インフォのファイルに比べて新しく登録されたFilesが無いか確認
                if (list != null)
                {
                    long versionDate = Utility.ParseLong(list[0]);
                    for (int i = 1; i < list.Length; i++)
                    {
                        string line = list[i];
                        if (line != null && line.Length > 1)
                        {
                            string[] info = line.Split(',');
                            //前回情報ダウンロードから更新された場合はファイル情報がかわっているので新ファイルは必ず出現する
                            //SDKからアップデートしたか、リリースビルドから上書き更新した時に発生しうる
                            if (versionDate > Scene.lastFileListDate)
                            {
                                ImageDownloader.Add(info[0].Trim());
                                fileCount++;
                                continue;
                            }
                            // Otherwise a file is queued only when its stored size differs from
                            // the size in the list; lines of one character or less are skipped.
                            if (info[0] != null && info[0].Length > 1)
                            {
                                long fileSize = FileStore.GetFileSize(info[0].Trim(), FileStore.FileSearchMode.ALL);
                                long masterSize = Utility.ParseLong(info[1]);
                                if (fileSize != masterSize)
                                {
                                    ImageDownloader.Add(info[0].Trim());
                                    fileCount++;
                                }
                            }
                        }
                    }
                }

                // Nothing to fetch, so the initial scene loads at once. The labels are never
                // built, which is why Update returns early when fileCount is 0.
                if (fileCount == 0)
                {
                    MainGame.LoadInitialScene();
                    return;
                }

                string message = GetProgressMessage();
                // Four black copies one pixel off diagonally and a white one in the centre, around
                // y 185 minus the first label's height, draw outlined text.
                labels[0] = Parent.SpriteGroup.AddText(message, 0, 0);
                labels[0].Move(1, 185 - labels[0].H + 1).SetColor(Color.Black);
                labels[1] = Parent.SpriteGroup.AddText(GameState.TextProvider.GetText(message), 0, 0);
                labels[1].Move(1, 185 - labels[0].H - 1).SetColor(Color.Black);
                labels[2] = Parent.SpriteGroup.AddText(GameState.TextProvider.GetText(message), 0, 0);
                labels[2].Move(-1, 185 - labels[0].H + 1).SetColor(Color.Black);
                labels[3] = Parent.SpriteGroup.AddText(GameState.TextProvider.GetText(message), 0, 0);
                labels[3].Move(-1, 185 - labels[0].H - 1).SetColor(Color.Black);
                labels[4] = Parent.SpriteGroup.AddText(GameState.TextProvider.GetText(message), 0, 0);
                labels[4].Move(0, 185 - labels[0].H).SetColor(Color.White);
            }

            private string GetProgressMessage()
            {
                // Counts are padded to three digits, so 7 of 42 shows as 007 and 042.
                return GameState.TextProvider.GetText("CONTENT_DOWNLOAD", ImageDownloader.SuccessCount.ToString("D3"), fileCount.ToString("D3"));
            }

            public override void Update()
            {
                Ui.ShowRequested = true;

                if (fileCount == 0)
                {
                    return;
                }

                ImageDownloader.Update();

                string message = GetProgressMessage();
                labels[0].SetText(message);
                labels[1].SetText(message);
                labels[2].SetText(message);
                labels[3].SetText(message);
                labels[4].SetText(message);

                // After the last file, waits until waitFrames passes Utility.FPS(1), then builds a
                // new TextManager for the current language before loading the initial scene.
                if (ImageDownloader.SuccessCount >= fileCount)
                {
                    waitFrames++;
                    if (waitFrames > Utility.FPS(1))
                    {
                        GameState.TextProvider = new Engine.TextManager(Engine.Environment.Language, "string");
                        MainGame.LoadInitialScene();
                    }
                }
                if (ImageDownloader.FailureCount > ERROR_LIMIT)
                {
                    // エラー is pushed on top, which stops this state from being updated.
                    Parent.Add(new エラー());
                }
            }
        }




        /// <summary>
        /// ダウンロード失敗画面
        /// </summary>
        class エラー : Engine.State
        {
            public override void Initialize()
            {

                // Shows an OK-only message window with the IMAGE_DOWNLOAD_ERROR text.
                Engine.Ui.MessageWindow.ConfigureButtons(PopupDialog.DialogType.OK);
                Engine.Ui.MessageWindow.SetLocalizedText("IMAGE_DOWNLOAD_ERROR");
            }

            public override void Update()
            {
                Ui.ShowRequested = true;
                // OK plays sound effect 1 and loads MainGame through the loading screen.
                if (Engine.Ui.MessageWindow.IsButtonPressed(PopupDialog.Button.OK))
                {
                    Engine.Sound.QueueSe(1);
                    Screens.LoadingScreen.Load(new MainGame());
                }
            }
        }

    }
}
