/*
 * Shows a yes/no popup with a localized message. When a button is pressed, the screen flags itself
 * as exiting and pushes the matching follow-up state onto the stack it belongs to.
 */
using Net;
using System;
using System.Xml.Serialization;
using Engine;

namespace App {
    public class ConfirmScreen : State {
        ScreenStack Scene;
        PopupDialog msgbox;
        string Message;
        State yesState, noState;

        public ConfirmScreen(String Message, Engine.State yesState, Engine.State noState) {
            this.Message = Message;
            this.yesState = yesState;
            this.noState = noState;
        }

        public override void Initialize() {
            // Parent is read here, so the stack must be assigned before Initialize runs; Update
            // later adds the chosen state to this captured stack.
            Scene = Parent;
            msgbox = new PopupDialog(PopupDialog.DialogType.YesNo, "common/popupwindow_02").SetLocalizedText(Message);
            msgbox.SetTextScale(0.9f);
        }

        public override void Update() {
            // If both buttons read as pressed in one frame, yes wins. Either way the chosen state
            // is added right after this one is flagged.
            if (msgbox.IsButtonPressed(PopupDialog.Button.YES)) {
                Exit();
                Scene.Add(yesState);
            } else if (msgbox.IsButtonPressed(PopupDialog.Button.NO)) {
                Exit();
                Scene.Add(noState);
            }
        }

        public override void Draw() {
            using (new Engine.SpriteBatchScope(Engine.SpriteBatchScope.DrawMode2.DEFAULT)) {
                msgbox.Draw(Screens.ScreenManager.GetInstance().SpriteBatch);
            }
        }

        public override void Unload() {

        }

    }
}
