/*
 * Builds the Test scene from the TorviMex UI library: a canvas holding a menu that starts on the
 * Main panel, a Main and a Settings panel each with its own container, and a test button and text.
 * Two further roots carry the animation and queue test scripts. All three roots are activated
 * together once every field is set.
 */
using TorviMex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        // Test: the TorviMex UI library's menu, panels, button and text, and the scripts that try
        // BaseAnimation and queued coroutines.
        private static void BuildTest()
        {
            GameObject canvas = Root("Canvas");
            BaseMenu menu = Child("Menu", canvas).AddComponent<BaseMenu>();
            menu.StartPanel = PanelType.Main;
            BasePanel main = Child("MainPanel", canvas).AddComponent<BasePanel>();
            main.PanelType = PanelType.Main;
            main.PanelContainer = Child("MainContainer", main.gameObject);
            Text("MainTitle", main.PanelContainer, "Main");
            BasePanel settings = Child("SettingsPanel", canvas).AddComponent<BasePanel>();
            settings.PanelType = PanelType.Settings;
            // Only the Settings panel uses a transition, and only its container is given a
            // RectTransform.
            settings.UseTransition = true;
            settings.PanelContainer = Child("SettingsContainer", settings.gameObject);
            settings.PanelContainer.AddComponent<RectTransform>();
            Text("SettingsTitle", settings.PanelContainer, "Settings");
            Image("SettingsBackground", settings.PanelContainer);

            // The button's own listener does nothing, so anything a click does comes from the
            // other components on the object.
            Button("TestButton", canvas, () => { }).gameObject.AddComponent<BaseButton>();
            Text("TestText", canvas, "Hello").gameObject.AddComponent<BaseText>().TextValue = "Hello";

            GameObject scaler = Root("Scaler");
            scaler.AddComponent<ScaleAnimationTest>();

            GameObject queue = Root("Queue");
            // The queue holds two items, waiting 1 s and 2 s, in that order.
            queue.AddComponent<QueueableTest>().s_list = new[]
            {
                new QueueItem { Name = "First", WaitTime = 1f },
                new QueueItem { Name = "Second", WaitTime = 2f }
            };

            Activate(canvas, scaler, queue);
        }
    }
}
