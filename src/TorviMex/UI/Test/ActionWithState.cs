namespace TorviMex.UI.Test
{
    public enum AnimationState
    {
        Started_Animate_In,
        Update_Animate_In,
        Completed_Animate_In,
        Started_Animate_Out,
        Update_Animate_Out,
        Completed_Animate_Out
    }

    /// <summary>
    /// Observer of a BaseAnimation: told each state the animation passes through.
    /// </summary>
    public delegate void ActionWithState(AnimationState state);
}
