using UnityEngine;


namespace PelsaNia
{
    /// <summary>
    /// Cycles GuiObj between StartColor and EndColor without end; there is no stop flag.
    /// </summary>
    public class GuiColorTween : MonoBehaviour
    {
        public UnityEngine.UI.Graphic GuiObj;
        public Color StartColor;
        public Color EndColor;

        public float Speed;

        /// <summary>
        /// Increase or decrease the tween timer
        /// </summary>
        private bool mIncrease;

        private float mTimer;

        void Start()
        {
            mIncrease = true;
            mTimer = 0f;
        }

        void Update()
        {
            // The timer can overshoot 0 or 1 by one step; Color.Lerp clamps it, so the end color
            // simply holds for a frame.
            if (mTimer < 0f)
            {
                mIncrease = true;
            }
            else if (mTimer > 1f)
            {
                mIncrease = false;
            }

            GuiObj.color = Color.Lerp(StartColor, EndColor, mTimer);

            if (mIncrease)
                mTimer += Time.deltaTime * Speed;
            else
                mTimer -= Time.deltaTime * Speed;
        }

        /// <summary>
        /// Resets the fade (turn back to original/start color).
        /// </summary>
        public void SetToStart()
        {
            // mTimer is not reset, so the next Update writes the blended color again.
            GuiObj.color = StartColor;
        }

        /// <summary>
        /// Switch to end fade color.
        /// </summary>
        public void SetToEnd()
        {
            GuiObj.color = EndColor;
        }
    }
}
