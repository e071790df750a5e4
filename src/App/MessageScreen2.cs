/*
 * Shows a single-button popup whose text is looked up from the given localization key, and flags
 * itself as exiting once OK is pressed.
 */
using System;
using System.Xml.Serialization;
using Engine;
using Net;

namespace App {
    public class MessageScreen2 : State {
        PopupDialog msgbox;
        String meskey;

        public MessageScreen2(String meskey) {
            this.meskey = meskey;
        }

        public override void Initialize() {
            msgbox = new PopupDialog(PopupDialog.DialogType.OK, "common/popupwindow_02").SetLocalizedText(meskey);
        }

        public override void Update() {
            if (msgbox.IsButtonPressed(PopupDialog.Button.OK)) {
                // Exit only sets IsExiting; unlike the confirm screen, no follow-up state is
                // pushed.
                Exit();
            }
        }

        public override void Draw() {
            using (new Engine.SpriteBatchScope(Engine.SpriteBatchScope.DrawMode2.DEFAULT)) {
                msgbox.Draw(Screens.ScreenManager.GetInstance().SpriteBatch);
            }
        }
    }


}
