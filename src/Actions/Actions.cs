/*
 * Time-based actions that drive a Target's position, rotation and visibility. Each is started with
 * Start and then advanced by Step with elapsed time; an interval action turns that time into a
 * progress value t from 0 to 1 and passes it to Update. Instant actions do their work in Start and
 * report done at once. The composite actions (repeat, repeat-forever, sequence, reverse-time) hand
 * their own Target to child actions and call Start, Update and Stop on them in the order each
 * child expects. Clone builds a fresh action from the same settings, and Reverse builds one that
 * runs the other way.
 */
using System;
using System.Drawing;
using Engine;

namespace Actions
{
	/// <summary>
	/// Holds the start point, end point and two control points of a curve. Negate gives a copy with
	/// every point negated.
	/// </summary>
	public struct BezierConfig
		{
			public PointF StartPosition { get; set; }
			public PointF EndPosition { get; set; }
			public PointF ControlPoint1 { get; set; }
			public PointF ControlPoint2 { get; set; }
			/// <summary>
			/// Chains to this() so every field of the struct is definitely assigned before the
			/// auto-property setters are called.
			/// </summary>
			public BezierConfig(PointF start, PointF end, PointF cp1, PointF cp2 ) : this()
			{
				StartPosition = start;
				EndPosition = end;
				ControlPoint1 = cp1;
				ControlPoint2 = cp2;
			}
			/// <summary>
			/// Each of the four points goes through PointUtil.Negate, and the result is a new
			/// struct, so the receiver keeps its own values.
			/// </summary>
			public BezierConfig Negate()
			{
				return new BezierConfig { 
					StartPosition = PointUtil.Negate(StartPosition), 
				   EndPosition = PointUtil.Negate(EndPosition),
				   ControlPoint1 = PointUtil.Negate(ControlPoint1),
				   ControlPoint2 = PointUtil.Negate(ControlPoint2),
				};
			}
			
		}
    public abstract class CCFiniteTimeAction : CCAction
    {
        /// <summary>
        /// Measured in the same time units as the dt that Step receives.
        /// </summary>
        public float Duration { get; set; }
    }

    /// <summary>
    /// Turns elapsed time into a progress value t in [0, 1] for Update. Subclasses implement Update
    /// and call base.Start before reading the target.
    /// </summary>
    public abstract class CCIntervalAction : CCFiniteTimeAction
    {
        private float _elapsed;
        /// <summary>
        /// Set by Start, so the first Step after it reports t = 0 instead of adding its dt.
        /// </summary>
        private bool _firstTick;

        public CCIntervalAction(float duration)
        {
            // A zero duration is swapped for a tiny positive one, so Elapsed / Duration in Step
            // never divides by zero. Such an action reaches t = 1 on its second Step, given any
            // positive dt.
            if (duration == 0)
                duration = 0.00000001f;

            this.Duration = duration;
        }

        public override bool IsDone
        {
            get { return _elapsed >= this.Duration; }
        }

        public float Elapsed
        {
            get { return this._elapsed; }
        }

        /// <summary>
        /// Start must run first. Without it _firstTick is false and the first dt is added at once.
        /// </summary>
        public override void Step(float dt)
        {
            if (_firstTick)
            {
                _firstTick = false;
                _elapsed = 0;
            }
            else
            {
                _elapsed += dt;
            }

            // Progress is clamped at 1, so extra time never pushes Update past its end. Example:
            // Duration 2 with steps of 0.5 gives t = 0, 0.25, 0.5, 0.75, 1, and IsDone turns true
            // after the fifth Step.
            this.Update(Math.Min(1, Elapsed / Duration));
        }

        public override void Start()
        {
            _elapsed = 0;
            _firstTick = true;
        }
    }

    /// <summary>
    /// For zero-length actions the effect happens in Start. IsDone is always true, and each Step
    /// only calls the empty Update with 1.
    /// </summary>
    public abstract class CCInstantAction : CCFiniteTimeAction
    {
        public CCInstantAction()
        {
            this.Duration = 0;
        }

        public override bool IsDone
        {
            get { return true; }
        }

        public override void Step(float t)
        {
            this.Update(1);
        }

        public override void Update(float t)
        {
        }
    }

    public class Place : CCInstantAction
    {
        private PointF _position;

        public Place(PointF position) : base()
        {
            _position = position;
        }

        public override CCAction Clone()
        {
            return new Place(_position);
        }

        /// <summary>
        /// The position is applied in Start because an instant action's Update does nothing.
        /// </summary>
        public override void Start()
        {
            this.Target.SetPosition(_position.X, _position.Y);
        }
    }

    public class CCToggleVisibility : CCInstantAction
    {
        public static CCToggleVisibility action()
        {
            return new CCToggleVisibility();
        }

        // Swaps visibility: hides or shows depending on the current state when started
        public override void Start()
        {
            this.Target.visible = !this.Target.visible;
        }

        public override CCAction Clone()
        {
            return new CCToggleVisibility();
        }

        public override CCAction Reverse()
        {
            return new CCToggleVisibility();
        }
    }

    public class CCHide : CCInstantAction
    {
        public static CCHide action()
        {
            return new CCHide();
        }

        public override void Start()
        {
            this.Target.visible = false;
        }

        public override CCAction Clone()
        {
            return new CCHide();
        }

        /// <summary>
        /// CCHide and CCShow are each other's Reverse.
        /// </summary>
        public override CCAction Reverse()
        {
            return new CCShow();
        }
    }

    public class CCShow : CCInstantAction
    {
        public static CCShow action()
        {
            return new CCShow();
        }

        public override void Start()
        {
            this.Target.visible = true;
        }

        public override CCAction Clone()
        {
            return new CCShow();
        }

        public override CCAction Reverse()
        {
            return new CCHide();
        }
    }

    public class CCDelete : CCInstantAction
    {
        public static CCDelete action()
        {
            return new CCDelete();
        }

        public override void Start()
        {
            this.Target.visible = false;
            this.Target.Delete = true;
            // After hiding the target and setting its Delete flag, the action drops its own
            // reference to the target.
            this.Target = null;
        }

        public override CCAction Clone()
        {
            return new CCDelete();
        }

        public override CCAction Reverse()
        {
            return new CCDelete();
        }
    }

    /// <summary>
    /// Plays another finite action a fixed number of times inside one interval whose Duration is
    /// other.Duration * times.
    /// </summary>
    public class CCRepeat : CCIntervalAction
    {
        private CCFiniteTimeAction _other;
        private int _times, _total;

        public static CCRepeat action(CCFiniteTimeAction other, int times)
        {
            return new CCRepeat(other, times);
        }

        public CCRepeat(CCFiniteTimeAction other, int times)
            : base(other == null ? 0 : other.Duration * times)
        {
            // The base call runs before this check. A null other therefore reaches the base as
            // duration 0 and then throws ArgumentNullException here.
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            _times = times;
            _other = other;
            _total = 0;
        }

        public override CCAction Clone()
        {
            return new CCRepeat(_other.Clone() as CCFiniteTimeAction, _times);
        }

        public override void Start()
        {
            // Resets the repetition count, then starts the inner action on the same target.
            _total = 0;
            base.Start();
            _other.Target = this.Target;
            _other.Start();
        }

        /// <summary>
        /// The dt argument here is the overall progress from Step. Multiplying by _times gives how
        /// many runs have passed, and % 1 gives the progress inside the current run. When tmp first
        /// passes _total + 1, the inner action is finished at 1, stopped, restarted and set to 0 on
        /// that tick. Example: with times 3, dt 0.5 gives tmp 1.5, so the first run ends and the
        /// second starts at 0.
        /// </summary>
        public override void Update(float dt)
        {
            float tmp = dt * _times;
            float t = tmp % 1;

            if (tmp > _total + 1)
            {
                _other.Update(1.0f);
                _total++;
                _other.Stop();
                _other.Start();
                _other.Update(0.0f);
            }
            else
            {
                // At the very end tmp % 1 would be 0, so the final tick is forced to 1 and
                // counted.
                if (dt == 1.0f)
                {
                    t = 1.0f;
                    _total++;
                }
                _other.Update(Math.Min(t, 1f));
            }
        }
    }

    /// <summary>
    /// Runs an interval action without end. IsDone is always false, and the inner action is
    /// restarted each time it finishes.
    /// </summary>
    public class CCRepeatForever : CCAction
    {
        private CCIntervalAction _repeatedAction;

        public static CCRepeatForever action(CCIntervalAction repeatedAction)
        {
            return new CCRepeatForever(repeatedAction);
        }

        public CCRepeatForever(CCIntervalAction repeatedAction)
        {
            if (repeatedAction == null)
            {
                throw new ArgumentNullException("repeatedAction");
            }

            this._repeatedAction = repeatedAction;
        }

        public override CCAction Clone()
        {
            return new CCRepeatForever(_repeatedAction.Clone() as CCIntervalAction);
        }

        public override void Start()
        {
            _repeatedAction.Target = this.Target;
            _repeatedAction.Start();
        }

        public override void Step(float t)
        {
            _repeatedAction.Step(t);
            // Restarting sets the inner action's first-tick flag, so its next Step begins again at
            // t = 0. Time beyond its end on the finishing tick is not carried over.
            if (_repeatedAction.IsDone)
            {
                _repeatedAction.Start();
            }
        }

        public override bool IsDone
        {
            get { return false; }
        }

        public override CCAction Reverse()
        {
            return new CCRepeatForever(_repeatedAction.Reverse() as CCIntervalAction);
        }
    }

    /// <summary>
    /// Plays two actions one after the other. Longer chains are nested pairs built by actions.
    /// </summary>
    public class CCSequence : CCIntervalAction
    {
        private CCFiniteTimeAction[] _actions;
        /// <summary>
        /// Share of the total duration taken by the first action. _last holds the index of the
        /// child updated most recently, or -1 before any Update.
        /// </summary>
        float _split;
        int _last;

        /// <summary>
        /// Builds a left-nested chain: [a, b, c] becomes CCSequence(CCSequence(a, b), c), so the
        /// total duration is the sum of all the actions. A single action that is already a sequence
        /// is returned as it is.
        /// </summary>
        public static CCSequence actions(params CCFiniteTimeAction[] actions)
        {

            if (actions.Length == 0)
            {
                return actions[0] as CCSequence;
            }
            
            CCFiniteTimeAction prev = actions[0];

            // A lone action is paired with an empty delay, so it still comes back as a sequence.
            if (actions.Length == 1 && !(prev is CCSequence))
            {
                prev = new CCSequence(prev, new CCDelayTime(0));
            }

            for (int i = 1; i < actions.Length; i++)
            {

                prev = new CCSequence(prev, actions[i]);
            }

            return prev as CCSequence;
        }

        public CCSequence(CCFiniteTimeAction actionOne, CCFiniteTimeAction actionTwo)
            : base(actionOne.Duration + actionTwo.Duration)
        {
            _actions = new CCFiniteTimeAction[2];
            _actions[0] = actionOne;
            _actions[1] = actionTwo;
        }

        public override void Start()
        {
            base.Start();
            // Example: 1 s followed by 3 s gives Duration 4 and _split 0.25.
            _split = _actions[0].Duration / this.Duration;
            _last = -1;
        }

        public override void Stop()
        {
            _actions[0].Stop();
            _actions[1].Stop();
            base.Stop();
        }
        public override void Update(float t)
        {
            int found = 0;
            float new_t = 0.0f;


            // t is mapped onto the chosen child's own 0..1 range. With _split 0.25, t = 0.625
            // picks the second action with new_t = (0.625 - 0.25) / 0.75 = 0.5, and t = 0.125
            // picks the first with new_t = 0.5.
            if (t >= _split)
            {
                found = 1;
                // A split of 1 means the second action has zero duration, so it is sent straight
                // to its end.
                if (_split == 1f)
                {
                    new_t = 1;
                }
                else
                {
                    new_t = (t - _split) / (1 - _split);
                }
            }
            else
            {
                found = 0;
                if (_split != 0)
                {
                    new_t = t / _split;
                }
                else
                {
                    new_t = 1;
                }
            }

            // If the first Update already lands in the second part, the first action is still run
            // from start to finish. Its end state is then applied before the second action begins.
            if (_last == -1 && found == 1)
            {
                _actions[0].Target = this.Target;
                _actions[0].Start();
                _actions[0].Update(1.0f);
                _actions[0].Stop();
            }

            // On a switch, the previous child is driven to 1 and stopped before the new one is
            // given the target and started.
            if (_last != found)
            {
                if (_last != -1)
                {
                    _actions[_last].Update(1.0f);
                    _actions[_last].Stop();
                }

                _actions[found].Target = this.Target;
                _actions[found].Start();
            }

            _actions[found].Update(new_t);
            _last = found;
        }

        public override CCAction Reverse()
        {
            // Both children are reversed and their order swapped, so the old second action plays
            // first.
            return new CCSequence(_actions[1].Reverse() as CCFiniteTimeAction,
                _actions[0].Reverse() as CCFiniteTimeAction);
        }

        public override CCAction Clone()
        {
            return new CCSequence(_actions[0].Clone() as CCFiniteTimeAction, _actions[1].Clone() as CCFiniteTimeAction)
            {
                _split = this._split,
                _last = this._last
            };
        }
    }

    /// <summary>
    /// Plays another action backwards over the same duration by feeding it 1 - t. Reverse gives
    /// back a copy of the inner action.
    /// </summary>
    public class CCReverseTime : CCIntervalAction
    {
        private CCFiniteTimeAction _action;

        public static CCReverseTime action(CCFiniteTimeAction action)
        {
            return new CCReverseTime(action);
        }

        public CCReverseTime(CCFiniteTimeAction action)
            : base(action == null ? 0 : action.Duration)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            _action = action;
        }

        public override CCAction Clone()
        {
            return new CCReverseTime(_action.Clone() as CCFiniteTimeAction);
        }

        public override void Start()
        {
            base.Start();
            _action.Target = this.Target;
            _action.Start();
        }

        public override void Stop()
        {
            _action.Stop();
            base.Stop();
        }

        public override void Update(float t)
        {
            // t = 0 puts the inner action in its end state, and t = 1 puts it in its start state.
            _action.Update(1 - t);
        }

        public override CCAction Reverse()
        {
            return _action.Clone();
        }
    }

    /// <summary>
    /// Moves the sprite by a specified offset.
    /// </summary>
    public class CCMoveRelative : CCIntervalAction
    {

        #region Interface
        /// <summary>
        /// The offset applied over the whole run. startPosition is read from the target in Start.
        /// </summary>
        protected PointF delta;
        protected PointF startPosition;

        public static CCMoveRelative action(float time, PointF position)
        {
            if (time == 0f)
            {

                // A zero time becomes 0.01 here. The constructors instead rely on the tiny
                // duration that the base class substitutes.
                time = 0.01f;
            }


            return new CCMoveRelative(time, position);
        }
        #endregion Interface


        #region Constructors
        public CCMoveRelative(float time, PointF pos)
            : base(time)
        {
            startPosition = new PointF(0, 0);
            delta = pos;
        }

        public CCMoveRelative(float time, float x, float y)
            : base(time)
        {
            startPosition = new PointF(0, 0);
            delta = new PointF(x, y);
        }
        #endregion Constructors

        #region Overrides
        public override void Start()
        {
            base.Start();
            PointF destinedpos = new PointF(this.Target.x, this.Target.y);
            startPosition = new PointF(destinedpos.X, destinedpos.Y);


        }

        public override void Update(float t)
        {
            float deltaX = delta.X * t;
            float deltaY = delta.Y * t;

            // The position is recomputed from the captured start on every tick, not accumulated.
            // Example: delta (10, 20) at t = 0.5 puts the target at start + (5, 10).
            Target.SetPosition(startPosition.X + deltaX, startPosition.Y + deltaY);
                                   
        }

        public override CCAction Clone()
        {
            var newAction = new CCMoveRelative(Duration, delta);
            return newAction;
        }

        public override CCAction Reverse()
        {
            var newAction = new CCMoveRelative(Duration, new PointF(-delta.X, -delta.Y));
            return newAction;
        }
        #endregion Overrides
    }

    /// <summary>
    /// Moves a sprite to a position in a specified time.
    /// </summary>
    public class CCMoveTo : CCIntervalAction
    {
        #region Protected variables
        protected PointF _endPosition;
        protected PointF _startPosition;
        /// <summary>
        /// End minus start, recomputed in each Start from where the target is at that moment.
        /// </summary>
        protected PointF _delta;
        #endregion Protected variables

        #region Interface
        public static CCMoveTo action(float duration, PointF position)
        {
            return new CCMoveTo(duration, position);
        }
        #endregion Interface

        #region Constructors
        public CCMoveTo(float duration, PointF position)
            : base(duration)
        {
            this._endPosition = position;
        }
        #endregion Constructors

        #region Overrides
        public override void Start()
        {
            base.Start();

            this._startPosition = new PointF(Target.x, Target.y);

            this._delta = new PointF(this._endPosition.X - this._startPosition.X,
                                     this._endPosition.Y - this._startPosition.Y);
        }

        public override void Update(float t)
        {
            PointF destinedpos = new PointF(Target.x, Target.y);
            // Linear interpolation from the start captured in Start. At t = 1 the target sits
            // exactly on _endPosition.
            destinedpos.X = _startPosition.X + (_delta.X * t);
            destinedpos.Y = _startPosition.Y + (_delta.Y * t);

            Target.SetPosition(destinedpos.X, destinedpos.Y);
        }

        public override CCAction Clone()
        {
            var action = new CCMoveTo(Duration, _endPosition);
            action._delta = _delta;
            return action;
        }

        public override CCAction Reverse()
        {
            // Aims at _startPosition as recorded by the most recent Start. Before any Start, that
            // field is (0, 0).
            return new CCMoveTo(this.Duration, this._startPosition)
            {
                _endPosition = this._startPosition
            };
        }
        #endregion Overrides
    }

    /// <summary>
    /// Moves a sprite by a specified amount in a specified time.
    /// </summary>
    public class CCMoveBy : CCMoveTo
    {
        #region Interface
        public static CCMoveBy action(float duration, PointF moveByAmount)
        {
            return new CCMoveBy(duration, moveByAmount);
        }
        #endregion Interface

        #region Constructors
        /// <summary>
        /// The movement comes from _delta, not from the end position handed to the base.
        /// </summary>
        public CCMoveBy(float duration, PointF moveByAmount)
            : base(duration, PointF.Empty)
        {
            this._delta = moveByAmount;
        }
        #endregion Constructors


        #region Overrides
        /// <summary>
        /// base.Start overwrites _delta with end minus the current position, so the offset is saved
        /// before it and restored after it. Example: _delta (30, 0) on a target at (100, 50) ends
        /// the move at (130, 50).
        /// </summary>
        public override void Start()
        {
            PointF _tempdelta = this._delta;

            base.Start();

            this._delta = _tempdelta;
        }

        public override CCAction Clone()
        {
            var action = new CCMoveBy(Duration, _delta);
            return action;
        }

        public override CCAction Reverse()
        {
            return new CCMoveBy(Duration, new PointF(-_delta.X, -_delta.Y));
        }
        #endregion Overrides
    }

    /// <summary>
    /// Shakes the target vertically around the Y it had at Start, using a random offset whose range
    /// shrinks linearly to zero. X is left unchanged.
    /// </summary>
    public class CCQuake : CCIntervalAction
    {
        #region Protected variables
        private int height;
        private PointF startPosition;
        private System.Random r;
        #endregion Protected variables

        #region Interface
        public static CCQuake action(float duration, int h)
        {
            return new CCQuake(duration, h);
        }
        #endregion Interface

        #region Constructors
        public CCQuake(float duration, int h)
            : base(duration)
        {
            startPosition = new PointF(0, 0);
            height = h;
        }
        #endregion Constructors

        #region Overrides
        public override void Start()
        {
            // A new Random is created on every Start.
            r = new System.Random();

            base.Start();
            startPosition = new PointF(Target.x, Target.y);
        }

        public override void Update(float t)
        {
            // Math.Abs makes a negative height, as produced by Reverse, give the same range.
            // Example: height 10 at t = 0.3 gives 7, so the offset is drawn from -7 to 6. At t = 1
            // both bounds are 0, Next returns 0 and the target is back on its start Y.
            var progressHeight = Math.Abs((int)((float)height * (1f - t)));

            var pos = r.Next(-progressHeight, progressHeight);

            Target.SetPosition(startPosition.X, startPosition.Y + pos);
        }

        public override CCAction Clone()
        {
            var action = new CCQuake(Duration, height);
            return action;
        }

        public override CCAction Reverse()
        {
            return new CCQuake(Duration, -height);
        }
        #endregion Overrides

    }

    /// <summary>
    /// Rotates a sprite to a certain angle.
    /// The direction will be decided by the shortest angle.
    /// </summary>
    public class CCRotateTo : CCIntervalAction
    {
        /// <summary>
        /// Keeps the requested angle, because _angle is overwritten in Start with the turn that is
        /// still needed.
        /// </summary>
        private float _originalAngle;
        private float _startAngle;
        private float _angle;

        public static CCRotateTo action(float duration, float angle)
        {
            return new CCRotateTo(duration, angle);
        }

        public CCRotateTo(float duration, float angle)
            : base(duration)
        {
            _originalAngle = _angle = angle;
        }

        public override CCAction Clone()
        {
            return new CCRotateTo(Duration, _originalAngle);
        }

        public override void Start()
        {
            base.Start();
            _startAngle = this.Target.GetAngleDegrees();
            _angle = _originalAngle - _startAngle;

            // The turn is wrapped into -180..180 so the shorter way round is taken. Example:
            // starting at 350 with a target of 10 gives -340, which becomes 20.
            if (_angle > 180)
            {
                _angle = -360 + _angle;
            }

            if (_angle < -180)
            {
                _angle += 360;
            }
        }

        public override void Update(float t)
        {
            Target.SetRotationDegrees(_startAngle + _angle * t);
        }
    }

    /// <summary>
    /// Rotates a sprite by a number of degrees.
    /// </summary>
    public class CCRotateBy : CCIntervalAction
    {
        /// <summary>
        /// the angle that the action should rotate
        /// </summary>
        private float _angle;
        private float _startAngle;

        public static CCRotateBy action(float duration, float angle)
        {
            return new CCRotateBy(duration, angle);
        }

        public CCRotateBy(float duration, float angle)
            : base(duration)
        {
            _angle = angle;
        }

        public override CCAction Clone()
        {
            return new CCRotateBy(Duration, _angle);
        }

        public override CCAction Reverse()
        {
            return new CCRotateBy(Duration, -_angle);
        }

        public override void Start()
        {
            base.Start();
            // The current angle is captured here so Update can add _angle * t to it, ending _angle
            // degrees away.
            _startAngle = this.Target.GetAngleDegrees();
        }

        public override void Update(float t)
        {
            Target.SetRotationDegrees(_startAngle + _angle * t);
        }
    }
}
