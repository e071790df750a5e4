/*
 * Tracks touch points by id across frames. The input layer calls SetTouch for each reported touch,
 * then Update runs once per frame: a point not refreshed since the last Update moves to RELEASE if
 * it was touching, each point's frame counters advance, and tap and release edges record their
 * positions and reset the counters. TouchPoint keeps the current and previous state, so IsTapped
 * and IsReleased find an edge by comparing the two. A global tap-wait counter, lowered by Update,
 * makes every edge check report false while it is above zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;


namespace Engine
{
    public static class TouchManager
    {
        /// <summary>
        /// マルチキー対応
        /// </summary>
        private readonly static Dictionary<int, TouchPoint> ts = new Dictionary<int, TouchPoint>();
        /// <summary>
        /// The last point GetFirstTouch found touching; it is returned as released once nothing
        /// touches.
        /// </summary>
        private static TouchPoint lastTouch = null;

        // X ボタン無し対策
        private static int TapWaitFlame = 0;
        /// <summary>
        /// Shifts the current state and position into the previous fields before storing the new
        /// ones, and marks the point refreshed so the next Update leaves it as set.
        /// </summary>
        public static void SetTouch(int i, int x, int y, TouchPoint.KIND State)
        {
            if (ts.ContainsKey(i) == false)
            {
                TouchPoint @new = new TouchPoint();
                // Once more than 256 ids are held, all points are dropped before the new one is
                // added.
                if (ts.Count > 256)
                {
                    ts.Clear();
                }
                ts[i] = @new;
            }
            ts[i].ID = i;
            ts[i].Update = true;
            ts[i].PreviousPosition = ts[i].Position;
            ts[i].Position.X = x;
            ts[i].Position.Y = y;
            ts[i].PreviousState = ts[i].State;
            ts[i].State = State;
        }

        public static void Update()
        {
            // Lowered by one each frame and held at zero.
            TapWaitFlame--;
            if (TapWaitFlame < 0) TapWaitFlame = 0;
            foreach (TouchPoint t in ts.Values)
            {
                // A point with no SetTouch since the previous Update shifts its state and position
                // into the previous fields.
                if (t.Update == false)
                {
                    t.PreviousPosition = t.Position;
                    t.PreviousState = t.State;

                    // リリースは検知出来ないので強引な解決法。
                    if (t.PreviousState == TouchPoint.KIND.TOUCH)
                    {
                        t.State = TouchPoint.KIND.RELEASE;
                    }
                }
                
                 // Both counters grow every frame and are reset below when an edge is seen, e.g.
                 // FramesSinceTouch is 0 on the tap frame and 30 after thirty more frames.
                 t.FramesSinceTouch++;
                 t.FramesSinceRelease++;
                // Cleared so the next Update treats the point as stale unless SetTouch runs first.
                t.Update = false;


                // Edges are suppressed while the tap wait is active, so no press or release
                // position is recorded then.
                if (t.IsTapped())
                {
                    t.PressPosition = t.Position;
                    t.FramesSinceTouch = 0L;
                }
                if (t.IsReleased())
                {
                    t.ReleasePosition = t.Position;
                    t.FramesSinceRelease = 0L;
                }
            }
        }//Update

        /// <returns>[タッチ中]と言う定義の配列</returns>
        public static TouchPoint[] GetAllTouches()
        {
            return ts.Values.ToArray();
        }

        /// <summary>
        /// Returns a blank point in UNKNOWN state when none are held, otherwise the first point
        /// currently touching in dictionary order; if none is touching, the last touching point is
        /// forced to RELEASE and returned.
        /// </summary>
        public static TouchPoint GetFirstTouch()
        {
            if (ts.Count < 1)
            {
                return new TouchPoint();
            }
            foreach (TouchPoint w in ts.Values)
            {
                if (w.GetState() == TouchPoint.KIND.TOUCH)
                {
                    lastTouch = w;
                    return w;
                }
            }
            if (lastTouch == null)
            {
                return new TouchPoint();
            }
            lastTouch.SetState(TouchPoint.KIND.RELEASE);
            return lastTouch;
        }

        public static void ReleaseTouch()
        {
            if (lastTouch != null)
            {
                // Setting both states to RELEASE means IsReleased finds no edge for this point.
                lastTouch.PreviousState = TouchPoint.KIND.RELEASE;
                lastTouch.State = TouchPoint.KIND.RELEASE;
            }
        }

        public static void Clear()
        {
            // lastTouch is kept, so GetFirstTouch can still return it after a clear.
            ts.Clear();
        }

        /// <summary>
        /// While the value is above zero, IsTapped, IsReleased and IsQuickTap all report false, and
        /// Update lowers it by one per frame.
        /// </summary>
        public static void SetTapWaitFlame(int Flame)
        {
            TapWaitFlame = Flame;
        }

        public static int GetTapWaitFlame()
        {
            return TapWaitFlame;
        }
    }//static class TouchManager

    /// <summary>
    /// Tapping
    /// </summary>
    public class TouchPoint
    {
        public enum KIND
        {
            /// <summary>
            /// Default state of a new point, which never counts as touching.
            /// </summary>
            UNKNOWN,
            TOUCH,
            RELEASE,
        }
        public long ID;
        public Microsoft.Xna.Framework.Vector2 Position = new Vector2();
        public Microsoft.Xna.Framework.Vector2 PreviousPosition = new Vector2();
        public Microsoft.Xna.Framework.Vector2 PressPosition = new Vector2();
        public Microsoft.Xna.Framework.Vector2 ReleasePosition = new Vector2();

        /// <summary>
        /// True from SetTouch until the next Update.
        /// </summary>
        public bool Update = false;

        /// <summary>
        /// t-1の状態
        /// </summary>
        public KIND State;
        /// <summary>
        /// t-2の状態
        /// </summary>
        public KIND PreviousState;
        /// <summary>
        /// 押してから経過数
        /// </summary>
        public long FramesSinceTouch = 9999L;
        /// <summary>
        /// 離してから経過数
        /// </summary>
        public long FramesSinceRelease = 9999L;

        public TouchPoint Clone()
        {
            // Shallow copy; the Vector2 fields are value types, so positions are copied too.
            return (TouchPoint)MemberwiseClone();
        }
        /// <summary>
        /// タッチした瞬間を検出
        /// </summary>

        public bool IsTapped()
        {
            if (TouchManager.GetTapWaitFlame() > 0)
            {
                return false;
            }
            // A tap is the first check with State TOUCH after any other previous state, UNKNOWN
            // included.
            if (State == TouchPoint.KIND.TOUCH)
            {
                if (PreviousState != TouchPoint.KIND.TOUCH)
                {
                    return true;
                }
            }
            return false;
        }
        public bool IsReleased()
        {
            if (TouchManager.GetTapWaitFlame() > 0)
            {
                return false;
            }
            // A release is the first check with State RELEASE after a non-RELEASE previous state.
            if (State == TouchPoint.KIND.RELEASE)
            {
                if (PreviousState != TouchPoint.KIND.RELEASE)
                {
                    return true;
                }
            }
            return false;
        }
        #region IsQuickTap
        /// <summary>
        /// 離した瞬間を検知と離した地点から一定距離以内かをチェック
        /// </summary>
        public bool IsQuickTap(int Gap = 36)
        {
            if (TouchManager.GetTapWaitFlame() > 0)
            {
                return false;
            }
            if (IsReleased())
            {
                // A quick tap is a release under Gap pixels from the press position and fewer than
                // Utility.FPS(1) frames after the press, e.g. moving 20 pixels counts with the
                // default Gap of 36.
                if (Math.Abs((Position - PressPosition).Length()) < Gap && FramesSinceTouch < Utility.FPS(1))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
        public int GetX()
        {
            return (int)Position.X;
        }
        public int GetY()
        {
            return (int)Position.Y;
        }
        public int GetPreviousX()
        {
            return (int)PreviousPosition.X;
        }
        public int GetPreviousY()
        {
            return (int)PreviousPosition.Y;
        }
        public KIND GetState()
        {
            return State;
        }
        public void SetState(KIND k)
        {
            State = k;
        }
        public KIND GetPreviousState()
        {
            return PreviousState;
        }
        public override string ToString()
        {
            return string.Format("TouchPoint ID={0} x={1} y={2} 状態={3}", ID, Position.X, Position.Y, State.ToString());
        }

    }//class TouchPoint
}
