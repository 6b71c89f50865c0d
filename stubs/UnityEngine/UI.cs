// Stand-in for Unity's UI components and scene manager.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public override string ToString() => $"Text \"{text}\"";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public override string ToString() => "Image " + sprite?.name;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public override string ToString() => "Button" + (interactable ? "" : " (not interactable)");

        public class ButtonClickedEvent
        {
            Action listeners;
            public void AddListener(Action call) => listeners += call;
            public void Invoke() => listeners?.Invoke();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.Request(sceneBuildIndex);
        /// <summary>
        /// An unknown name gives index -1, so nothing loads and nothing is reported. Unity logs an
        /// error instead.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.Request(Engine.Index(sceneName));
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.Request(Engine.Index(sceneName));
    }
}
