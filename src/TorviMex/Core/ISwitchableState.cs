namespace TorviMex.Core
{
    /// <summary>
    /// A UI part that can be switched on and off; both BasePanels are.
    /// </summary>
    public interface ISwitchableState
    {
    }
}
