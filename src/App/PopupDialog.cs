/*
 * Draws a popup dialog: a background window, a text label with wrapped lines, and a set of buttons
 * chosen by DialogType. The constructor creates the buttons before it sizes the background,
 * because one layout widens the dialog. It creates the text label only when a text provider
 * exists. SetText and SetLocalizedText wrap their text with WrapText and put it into that one
 * label. Draw places the background, text and buttons around the sprite's x and y on every call.
 * IsButtonPressed reads the first touch and tests the button stored in the Buttons array, whose
 * slots are indexed by the Button enum.
 */
using System;
using System.Collections.Generic;
using Engine;
using Microsoft.Xna.Framework.Graphics;

namespace App
{
    /// <summary>
    /// ダイアログスプライト
    /// </summary>
    public class PopupDialog : Sprite
    {   
        /// <summary>
        /// Each value is also a slot index in Buttons, and MAX sets the array's size.
        /// ConfigureButtons reads ButtonHeight through literal indices that match this order, so
        /// inserting or reordering values would make those reads point at the wrong slots.
        /// </summary>
        public enum Button
        {
            OK,
            YES,
            NO,
            BUY,
            CANSEL,
            Expansion,
            MODORU,
            Recovery,
            GOUSEI,
            SELL,
            CLOSE,
            DOUI,
            CancelAlt,
            FULLTOUCH,
            MAX,
        }

        /// <summary>
        /// Decides which buttons ConfigureButtons creates, how Draw lays them out, and which button
        /// IsButtonPressed reports while a resume or activation is pending. NULL creates no button
        /// and uses a ButtonHeight of 50.
        /// </summary>
        public enum DialogType
        {
            NULL,
            OK,
            YesNo,
            BuyCancel,
            ExpansionBack,
            RecoveryBack,
            Synthesis,
            CLOSE,
            Confirm,
            FULLTOUCH,
        }

        protected Sprite		Background			;	
        private TextLabel	spText				;
        /// <summary>
        /// Height of the button row. Draw uses it to lift the text and to place the buttons above
        /// the bottom edge of the dialog.
        /// </summary>
        protected int			ButtonHeight			;
        protected int			TextOffsetY;
        
        public DialogType Kind { get { return buttonKind; } }
        public TextLabel SpText  { set { spText = value; } get { return spText; } }
        public int LineWidth { set { lineWidth = value; } get { return lineWidth; } }
        /// <summary>
        /// One slot for each Button value. Slots that the chosen DialogType never fills stay null,
        /// so the draw helpers and IsButtonPressed check for null first.
        /// </summary>
        protected readonly Sprite[] Buttons = new Sprite[(int)Button.MAX] ;
        DialogType buttonKind = DialogType.OK;
        protected int DialogWidth = (int)( ScreenInfo.GetAdjustedWidth() * 0.6 );
        protected int DialogHeight = (int)( ScreenInfo.BaseHeight * 0.6 );
        protected string MessageKey = string.Empty;
        protected string Message = string.Empty;
        /// <summary>
        /// Base line length passed to WrapText. Set LineWidth before calling SetText, because text
        /// that is already set is not wrapped again.
        /// </summary>
        int lineWidth = 14;
        /// <summary>
        /// コンストラクター
        /// </summary>
        public PopupDialog(DialogType bs, string windowsprite = "common/popupwindow_02")
        {
            // Layer is the sprite's Layer value; 0.999f is set here and nowhere else in this
            // class.
            Layer = 0.999f;
            buttonKind = bs;

            // Must run before SetBackground, because the Synthesis case changes DialogWidth, and
            // SetBackground reads DialogWidth.
            ConfigureButtons(bs);
            SetBackground(windowsprite);

            // Without a text provider, spText stays null; SetTextScale and Draw both check for
            // that.
            if(GameState.TextProvider != null){
                SetText(string.Empty);
            }

            SetTextScale(1f);

        }
                
        public void ConfigureButtons(DialogType bs)
        {
            buttonKind = bs;
            // Each case stores ButtonHeight from the first button it adds, using that button's
            // enum value as the index. For example, YesNo reads Buttons[1], which is YES. The
            // array is not cleared between calls, so buttons from an earlier call keep their
            // slots.
            switch (bs)
            {
                case DialogType.OK:
                    AddButton("common/button_ok", Button.OK, string.Empty);
                    ButtonHeight = Buttons[0].H;
                    break;
                case DialogType.YesNo:
                    AddButton("common/button_yes", Button.YES, string.Empty);
                    AddButton("common/button_no", Button.NO, string.Empty);
                    ButtonHeight = Buttons[1].H;
                    break;
                case DialogType.BuyCancel:
                    AddButton("common/button_buy", Button.BUY, string.Empty);
                    AddButton("common/button_cancell", Button.CANSEL, string.Empty);
                    ButtonHeight = Buttons[3].H;
                    break;
                case DialogType.ExpansionBack:
                    AddButton("common/button_expansion", Button.Expansion, string.Empty);
                    AddButton("common/button_cancell", Button.MODORU, string.Empty);
                    ButtonHeight = Buttons[5].H;
                    break;
                case DialogType.RecoveryBack:
                    AddButton("common/button_recovery", Button.Recovery, string.Empty);
                    AddButton("common/button_cancell", Button.MODORU, string.Empty);
                    ButtonHeight = Buttons[7].H;
                    break;
                case DialogType.Synthesis:
                    AddButton("common/button_expansion", Button.Expansion, string.Empty);
                    AddButton("common/button_strmix", Button.GOUSEI, string.Empty);
                    AddButton("common/button_exchange", Button.SELL, string.Empty);
                    ButtonHeight = Buttons[5].H;
                    DialogWidth = (int)(ScreenInfo.GetAdjustedWidth() * 0.8);
                    break;
                    
                case DialogType.Confirm:
                    AddButton("common/button_doui", Button.DOUI, string.Empty);
                    AddButton("common/button_cansel", Button.CancelAlt, string.Empty);
                    ButtonHeight = Buttons[11].H;
                    break;
                    
                case DialogType.CLOSE:
                    AddButton("common/button_close_small", Button.CLOSE, string.Empty);
                    ButtonHeight = Buttons[10].H;
                    break;

                case DialogType.FULLTOUCH:
                    // Unlike the other cases, this slot holds a "TOUCH_SCREEN" text label made
                    // into a button, so the layout needs a text provider.
                    Buttons[(int)Button.FULLTOUCH] = TextLabel.Create( GameState.TextProvider.GetText("TOUCH_SCREEN"), 0, 0 );
                    Buttons[(int)Button.FULLTOUCH].SetButton(true);
                    Buttons[(int)Button.FULLTOUCH].SetScale(1.1f);
                    ButtonHeight = Buttons[(int)Button.FULLTOUCH].H;
                    break;
                    
                default:
                    ButtonHeight = 50;
                    break;
            }
        }

        public PopupDialog SetBackground(string s)
        {
            Background = Sprite.CreateFromPath( s, 0, 0 );
            // Only the width follows the dialog; the height stays the height of the loaded image.
            Background.SetSize(DialogWidth, Background.H);
            return this;
        }

        /// <summary>
        /// テキストをセット
        /// </summary>
        /// <param name="s">セット文字列</param>		
        public PopupDialog SetText(string s)
        {  
            // Message keeps the text before wrapping, and GetText returns that version. The label
            // shows the wrapped copy.
            Message = s;
            s = WrapText(s, lineWidth);

            if(spText == null){
                spText = TextLabel.Create(s, 0, 0);
            }else{
                spText.SetText(s);
            }
            return this;
        }

        public string GetText(){ return Message; }
        
        /// <summary>
        /// テキストを改行で折り返す
        /// </summary>
        /// <param name="s">対象文字列</param>		
        static public string WrapText(string s, int KUGIRI = 14)
        {
            int LEN = 0;
            if (Engine.Environment.IsJapanese() == false)
            {
            s = TextManager.removeDoubleByte(s);
                KUGIRI = KUGIRI * 2  - 2;
            int lastspace = 0; 
            for(int i = 0; i < s.Length ; i++ )
            {
                // Both '\r' and '\n' start a new line count, and they also count as the last break
                // point.
                if(s[i] == '\n' || s[i] == '\r' ){ 
                    LEN = 0; 
                    lastspace = i;
                }else{
                    if(s[i] == ' '){
                        lastspace = i;
                    }
                    LEN++;
                    if(LEN >= KUGIRI )
                    {
                        LEN = i - lastspace;
                                
                        s = s.Remove(lastspace,1);
                        s = s.Insert(lastspace, "\n");
                    }
                }
            }
                
            }else{
                
            // The line break is inserted before the character that reached the limit, and that
            // character is counted again on the new line. So each wrapped line holds KUGIRI−1
            // characters: 13 for the default 14.
            for(int i = 0; i < s.Length ; i++ )
            {
                if(s[i] == '\n' || s[i] == '\r' ){ 
                    LEN = 0;
                }else{
                    LEN++;
                    if(LEN >= KUGIRI )
                    {
                        LEN = 0;
                        s = s.Insert(i, System.Environment.NewLine);
                    }
                }
                
            }
                }
            return s;
        }
        
        //ダイアログのテキストを別言語に変換して設定
        public PopupDialog SetLocalizedText(string s, params object[] args){
            // The key is kept so that GetMessageKey, IsMessageKey and isMultiLanguageIndexof can
            // later tell which message is showing.
            MessageKey = s;
            SetText( GameState.TextProvider.GetText(s, args) );
            return this;
        }
        
        /// <summary>
        /// Adds to the current vertical text offset, while SetTextOffset replaces it.
        /// </summary>
        public PopupDialog OffsetText(int move = 0 )
        {
            TextOffsetY += move;
            return this;
        }
        public PopupDialog SetTextOffset(int textOffset_y = 0)
        {
            TextOffsetY = textOffset_y;
            return this;
        }

        public PopupDialog SetTextScale(float s)
        {
            if(spText != null){
                spText.SetScale(s);
            }
            return this;
        }

        public PopupDialog AddButton(string s ,Button bt, string Text)
        {
            // Replaces anything already in that slot. The third argument is passed to
            // Engine.Button.CreateCustom as its text.
            Buttons[(int)bt] = Engine.Button.CreateCustom( s, Text);
            Buttons[(int)bt].SetButton(true);
            return this;
        }
        public bool IsButtonPressed(Button bt)
        {
            return IsButtonPressed(bt, TouchManager.GetFirstTouch() );
        }
        protected bool IsButtonPressed(Button bt, TouchPoint tl)
        {
            // With no touch at all, even the pending-resume path below is skipped.
            if( tl == null ){ return false; }

            // A FULLTOUCH dialog accepts a quick tap anywhere as a press of any requested button.
            // Other kinds need the tap to hit that button's sprite.
            if( tl.IsQuickTap(36) ){
                if(buttonKind == DialogType.FULLTOUCH){ return true; }
                if(Buttons[(int)bt] == null){ return false; }
                return Buttons[(int)bt].Hit(tl, true);
            }

            // While MainGame reports a pending resume or activation, the dialog answers as if its
            // declining or closing button had been pressed. Synthesis and Confirm have no such
            // answer and return false.
            if( Engine.MainGame.GetInstance().ResumePending || Engine.MainGame.GetInstance().ActivationPending )
            {
                if( buttonKind == DialogType.OK && bt == Button.OK){return true;}
                if(buttonKind == DialogType.YesNo && bt == Button.NO){return true;}
                if(buttonKind == DialogType.BuyCancel && bt == Button.CANSEL){return true;}
                if(buttonKind == DialogType.ExpansionBack && bt == Button.MODORU){return true;}
                if(buttonKind == DialogType.RecoveryBack && bt == Button.MODORU){return true;}
                if(buttonKind == DialogType.CLOSE && bt == Button.CLOSE){return true;}
                if(buttonKind == DialogType.FULLTOUCH){ return true; }
            }

            return false;
        }
        
        public string GetMessageKey()
        {
            return MessageKey;
        }
        public bool IsMessageKey(string s)
        {
            return s.Equals(MessageKey);
        }
        
        /// <summary>
        /// Checks whether the stored message key appears anywhere inside s, not whether the two are
        /// equal.
        /// </summary>
        public bool isMultiLanguageIndexof(string s)
        {
            return s.IndexOf(MessageKey) >= 0;
        }
        
        /// <summary>
        /// Counts every Draw call, including calls while the dialog is hidden. The FULLTOUCH prompt
        /// uses it to blink.
        /// </summary>
        int FrameCount;
        /// <summary>
        /// 描画処理
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            FrameCount++;
            
            if(visible == false){return;}

            Background.x = x;
            Background.y = y;
            Background.Draw(spriteBatch);

            if( spText != null ){
                spText.x = x;
                // The text is centered on the dialog's x. It is raised by the button row's height,
                // lowered by 15, and shifted by TextOffsetY.
                spText.y = y - ButtonHeight + 15 + TextOffsetY;
                spText.Draw(spriteBatch);
            }

            switch (buttonKind)
            {
                case DialogType.OK:
                    drawOk(spriteBatch, Button.OK);
                    break;
                case DialogType.YesNo:
                    drawLeft(spriteBatch, Button.YES);
                    drawRight(spriteBatch, Button.NO);
                    break;
                case DialogType.BuyCancel:
                    drawLeft(spriteBatch, Button.BUY);
                    drawRight(spriteBatch, Button.CANSEL);
                    break;
                case DialogType.ExpansionBack:
                    drawLeft(spriteBatch, Button.Expansion);
                    drawRight(spriteBatch, Button.MODORU);
                    break;
                case DialogType.RecoveryBack:
                    drawLeft(spriteBatch, Button.Recovery);
                    drawRight(spriteBatch, Button.MODORU);
                    break;
                case DialogType.Synthesis:
                    drawLeft(spriteBatch, Button.Expansion);
                    drawRight(spriteBatch, Button.GOUSEI);
                    drawOk(spriteBatch, Button.SELL);
                    break;
                case DialogType.Confirm:
                    drawLeft(spriteBatch, Button.DOUI);
                    drawRight(spriteBatch, Button.CancelAlt);
                    break;
                case DialogType.CLOSE:
                    drawOk(spriteBatch, Button.CLOSE);
                    break;
                case DialogType.FULLTOUCH:
                    // The prompt is drawn for 40 of every 60 Draw calls, which makes it blink.
                    if( (FrameCount % 60) < 40 ){
                        drawOk(spriteBatch, Button.FULLTOUCH);
                    }
                    break;
                default:
                    break;
            }
        }
        void drawRight(SpriteBatch spriteBatch, Button button)
        {
            if(Buttons[(int)button] == null ){ return; }
            
            // x and y are the dialog's center. For example, with DialogWidth 600 and a button
            // width of 100, the button is placed at x + 300 − 80 = x + 220.
            Buttons[(int)button].x = x + DialogWidth / 2 - Buttons[(int)button].W * 0.8f;
            // Places the button row ButtonHeight − 5 above the bottom edge computed from
            // DialogHeight. This is the same row used by drawLeft and drawOk.
            Buttons[(int)button].y = y + DialogHeight / 2 - ButtonHeight + 5;
            Buttons[(int)button].Draw(spriteBatch);
        }
        void drawLeft(SpriteBatch spriteBatch, Button button)
        {
            if(Buttons[(int)button] == null ){ return; }

            Buttons[(int)button].x = x - DialogWidth / 2 + Buttons[(int)button].W * 0.8f;
            Buttons[(int)button].y = y + DialogHeight / 2 - ButtonHeight + 5;
            Buttons[(int)button].Draw(spriteBatch);
        }
        void drawOk(SpriteBatch spriteBatch, Button button)
        {
            if(Buttons[(int)button] == null ){ return; }
            
            Buttons[(int)button].x = x;
            Buttons[(int)button].y = y + DialogHeight / 2 - ButtonHeight + 5;
            Buttons[(int)button].Draw(spriteBatch);
        }
        
        /// <summary>
        /// A ratio that is zero or negative leaves that dimension unchanged. The buttons are then
        /// rebuilt for the current kind, and the background is stretched to the new width.
        /// </summary>
        public void Resize(float wr,float wh)
        {
            if(wr > 0)
            {
                DialogWidth = (int)(ScreenInfo.GetAdjustedWidth() * wr );
            }
            if(wh > 0)
            {
                DialogHeight = (int)(ScreenInfo.BaseHeight * wh );
            }
            ConfigureButtons(buttonKind);
            Background.SetSize(DialogWidth, Background.H);
        }
    }
}
