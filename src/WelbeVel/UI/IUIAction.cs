namespace WelbeVel.UI
{
    /// <summary>
    /// The kind of menu event an element reacts to.
    /// </summary>
    public enum UIAction
    {
        None,
        CustomAction,
        Notification,
        Selection,
        SwitchPanel,
        ToggleState,
        UpDown
    }

    /// <summary>
    /// An element that reacts to the menu events of its UIAction.
    /// </summary>
    public interface IUIAction
    {
    }
}
