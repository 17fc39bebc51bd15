namespace WelbeVel.UI
{
    public enum UIUpDown
    {
        None,
        Increment,
        Decrement
    }

    /// <summary>
    /// A value stepped up and down by UpDownEvents.
    /// </summary>
    public interface IUpDown
    {
    }
}
