/*
 * Overlays up to eight native Android single-line text boxes on the game activity's layout, each
 * addressed by a slot id that indexes a fixed array. Show creates a slot's box on first use,
 * places it from the screen metrics and makes it visible; later calls only make the existing box
 * visible again, so pos and tuning take effect only at creation. Hide removes and disposes the box
 * and dismisses the soft keyboard, so the next Show builds a fresh one. GetText and SetTextInput
 * act only while the slot holds a box, returning empty text or doing nothing otherwise.
 */
using System;

using Engine;

using Android.Widget;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.OS;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework;
using Android.Util;
using Android.Content.Res;

namespace Engine
{
    static class NativeTextInput
    {
        /// <summary>
        /// Slot ids index this array directly, so callers keep ids in the range 0 to 7.
        /// </summary>
        static EditText[] edittext = new EditText[8];
        public static void Show(int id,int pos,int tuning = 0)
        {
            // Positions start at 1; zero or a negative pos shows nothing and creates no box.
            if (pos <= 0)
            {
                return;
            }
            if (edittext[id] == null)
            {
                edittext[id] = new EditText(EntryPointAndroid.GetActivity());
                edittext[id].SetSingleLine();

                using (DisplayMetrics displayMetrics = new DisplayMetrics())
                {
                    EntryPointAndroid.GetActivity().WindowManager.DefaultDisplay.GetMetrics(displayMetrics);
                    // tuning is scaled by the real-to-base height ratio, e.g. tuning 10 with
                    // RealHeight 1920 and BaseHeight 960 becomes a 20-pixel offset.
                    double wr = (double)ScreenInfo.RealHeight / ScreenInfo.BaseHeight;
                    tuning = (int)(tuning * wr);
                    // The box is 40% of screen width by 12% of height, with its left edge at 30%
                    // of width; each pos step moves it up by 9% of height from 45%, e.g. pos 1
                    // puts its top at 36% of height plus tuning.
                    edittext[id].LayoutParameters =
                        new AbsoluteLayout.LayoutParams((int)(displayMetrics.WidthPixels * 0.4f), (int)(displayMetrics.HeightPixels * 0.12f)
                        , (int)(displayMetrics.WidthPixels * 0.3f), (int)(displayMetrics.HeightPixels * (0.45f - 0.09f * pos) + tuning));

                    EntryPointAndroid.GetActivity().layout.AddView(edittext[id]);
                }
            }
            edittext[id].Visibility = Android.Views.ViewStates.Visible;
            edittext[id].ForceLayout();
            EntryPointAndroid.GetActivity().layout.ForceLayout();
        }
        public static void Hide(int id)
        {
            try
            {
                if (edittext[id] == null)
                {
                    return;
                }
                var windowToken = edittext[id].WindowToken;
                EntryPointAndroid.GetActivity().layout.RemoveView(edittext[id]);
                edittext[id].Dispose();
                edittext[id] = null;
                using (InputMethodManager inputMethodManager = (InputMethodManager)EntryPointAndroid.GetActivity().GetSystemService(Context.InputMethodService))
                {
                    // The token was read from the box before it was removed.
                    inputMethodManager.HideSoftInputFromWindow(windowToken, HideSoftInputFlags.None);
                }

            }
            catch (Exception)
            {
                // 元からなかった、されても困る
            }
        }
        public static String GetText(int id)
        {
            if (edittext[id] == null)
            {
                return string.Empty;
            }
            return edittext[id].Text;
        }

        public static void SetTextInput(int id, String text)
        {
            if (edittext[id] == null)
            {
                return;
            }
            edittext[id].Text = text;
            
        }

    }
}
