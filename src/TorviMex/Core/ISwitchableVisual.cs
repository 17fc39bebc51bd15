namespace TorviMex.Core
{
    /// <summary>
    /// A UI part that can be shown and hidden; both BasePanels are.
    /// </summary>
    public interface ISwitchableVisual
    {
    }
}
