/*
 * A BasePanel that adds nothing, so BaseMenu switches it like any other panel.
 */
namespace WelbeVel.UI
{
    public class LoadingPanel : BasePanel
    {
    }
}
