// Stand-in for the Unity engine's UI and scene modules, written from the game's calls. It is not
// the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text { get; set; } = string.Empty;
    }

    /// <summary>
    /// Its text shows in its text component. Focus is not modelled: the host types into the one
    /// field there is.
    /// </summary>
    public class InputField : Component
    {
        private string value = string.Empty;

        public Text textComponent;

        public string text
        {
            get { return value; }
            set
            {
                this.value = value;
                if (textComponent != null)
                {
                    textComponent.text = value;
                }
            }
        }

        public void Select()
        {
        }

        public void ActivateInputField()
        {
        }
    }

    public class Dropdown : Component
    {
        private int chosen;

        /// <summary>
        /// Kept within the options.
        /// </summary>
        public int value
        {
            get { return chosen; }
            set { chosen = Math.Max(0, Math.Min(value, options.Count - 1)); }
        }

        public List<OptionData> options { get; set; } = new List<OptionData>();

        public class OptionData
        {
            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; set; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Takes effect at the end of the frame: every object not kept by DontDestroyOnLoad is
        /// destroyed, then the scene that the host registered under this index is built.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.nextScene = sceneBuildIndex;
        }
    }
}
