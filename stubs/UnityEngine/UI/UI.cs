// Stand-in for Unity's UI (UnityEngine.UI), its events (UnityEngine.Events), pointer handlers
// (UnityEngine.EventSystems) and scene loading (UnityEngine.SceneManagement): the widgets keep their
// state; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    /// <summary>
    /// Widgets hold their fields without drawing, a toggle whose value changes passes the new value
    /// to its listeners through its event, and loading a scene only asks the player loop for a new
    /// scene.
    /// </summary>
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public class Text : Graphic
    {
        public string text;
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;

        public Image image
        {
            get { return GetComponent<Image>(); }
        }
    }

    public class Button : Selectable
    {
        public readonly Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Toggle : Selectable
    {
        public readonly Events.UnityEvent<bool> onValueChanged = new Events.UnityEvent<bool>();

        bool mIsOn = true;

        /// <summary>
        /// Setting a new value tells the listeners, as a click on the toggle does.
        /// </summary>
        public bool isOn
        {
            get { return mIsOn; }
            set
            {
                if (value != mIsOn)
                {
                    mIsOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> mListeners = new List<Action>();

        public void AddListener(Action call) { mListeners.Add(call); }
        public void Invoke() { mListeners.ToList().ForEach(l => l()); }
    }

    public class UnityEvent<T>
    {
        readonly List<Action<T>> mListeners = new List<Action<T>>();

        public void AddListener(Action<T> call) { mListeners.Add(call); }
        public void Invoke(T value) { mListeners.ToList().ForEach(l => l(value)); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene is built again at the start of the next frame, through PlayerLoop.SceneBuilder.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            // The build index is ignored in this stub, unlike Unity, which loads the scene with
            // that build index.
            PlayerLoop.RequestScene();
        }
    }
}
