/*
 * Kinds of panel; the test scene tags its two panels Main and Settings.
 */
namespace TorviMex.UI
{
    public enum PanelType
    {
        None,
        Main,
        Settings
    }
}
