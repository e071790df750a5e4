namespace Screens {
    /// <summary>
    /// Transition state of a screen; the default (TransitionOn) is the state of a new screen.
    /// </summary>
    public enum ScreenState {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
    }
}
