using TorviMex.Racing;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The scenes, built in code from the game's classes as the editor would lay them out: each
    /// root object is made inactive, its fields are set as the inspector would, then it is
    /// activated, so Awake, OnEnable and Start run as in Unity.
    /// </summary>
    public static partial class Scenes
    {
        public const string MenuSceneName = "Menu2";
        public const string TestSceneName = "Test";

        public static void Register()
        {
            Host.RegisterScene(MenuSceneName, BuildMenu);
            RaceGameDatabase database = (RaceGameDatabase)Resources.Load("RaceGameDatabase");
            Host.RegisterScene(database.RaceInformation.SceneName, BuildRace);
            Host.RegisterScene(TestSceneName, BuildTest);
        }

        private static GameObject Root(string name)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        private static GameObject Child(string name, GameObject parent, bool active = true)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            go.SetActive(active);
            return go;
        }

        private static Text Text(string name, GameObject parent, string text)
        {
            Text t = Child(name, parent).AddComponent<Text>();
            t.text = text;
            return t;
        }

        private static Image Image(string name, GameObject parent)
        {
            return Child(name, parent).AddComponent<Image>();
        }

        private static Button Button(string name, GameObject parent, UnityAction onClick)
        {
            GameObject go = Child(name, parent);
            go.AddComponent<Image>();
            Button button = go.AddComponent<Button>();
            button.onClick.AddListener(onClick);
            return button;
        }

        // Art is not here: a blank placeholder.
        private static Sprite BlankSprite()
        {
            return Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        }

        private static void Activate(params GameObject[] roots)
        {
            foreach (GameObject root in roots) root.SetActive(true);
        }
    }
}
