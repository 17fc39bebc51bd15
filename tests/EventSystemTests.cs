/*
 * Checks the TorviMex event bus on its own, outside any scene. Adding the same handler twice
 * delivers each event only once, and removing the handler stops delivery. Raise reaches only the
 * listeners registered for the event's exact type, not those registered for its base types.
 */
using TorviMex.Events;
using Xunit;

namespace Tests
{
    public class EventSystemTests : GameTest
    {
        /// <summary>
        /// Counts the calls to OnBack. xUnit makes a new instance for each test, so the count
        /// starts at 0 in each.
        /// </summary>
        private int calls;

        private void OnBack(BackButtonEvent e)
        {
            calls++;
        }

        [Fact]
        public void ListenerAddedTwiceIsCalledOnceAndRemoveStopsIt()
        {
            EventSystem bus = new EventSystem();
            bus.AddListener<BackButtonEvent>(OnBack);
            bus.AddListener<BackButtonEvent>(OnBack);
            bus.Raise(new BackButtonEvent());
            Assert.Equal(1, calls);

            bus.RemoveListener<BackButtonEvent>(OnBack);
            bus.Raise(new BackButtonEvent());
            Assert.Equal(1, calls);
        }

        [Fact]
        public void RaiseReachesOnlyListenersOfTheExactType()
        {
            EventSystem bus = new EventSystem();
            int uiEvents = 0;
            bus.AddListener<UIEvent>(e => uiEvents++);
            bus.AddListener<BackButtonEvent>(OnBack);
            bus.Raise(new UpdateUIElementEvent());
            bus.Raise(new CurrencyEvent());
            Assert.Equal(0, uiEvents + calls);

            bus.Raise(new UIEvent());
            Assert.Equal(1, uiEvents);
            Assert.Equal(0, calls);
        }
    }
}
