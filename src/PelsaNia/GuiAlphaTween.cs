/*
 * Fades the alpha of a UI Graphic between Min and Max at Speed units per second, keeping its RGB,
 * and reverses at each bound or stops there when Loop is false.
 */
using UnityEngine;

namespace PelsaNia
{
    public class GuiAlphaTween : MonoBehaviour
    {
        #region properties 

        public UnityEngine.UI.Graphic GuiObj;

        public float Speed;
        public float Max = 1f;
        public float Min;
        public float StartValue;

        public bool Increase = true;
        public bool AutoStart = true;
        public bool Loop = true;

        #endregion

        #region fields

        private float mAlpha;
        private bool mIncrease;
        private bool mRun;

        #endregion

        #region methods

        void Start()
        {
            mAlpha = StartValue;
            mIncrease = Increase;
            mRun = AutoStart;
        }

        void Update()
        {
            if (mRun)
            {
                // Bounds are checked before the color is set, so alpha may step one frame past a
                // bound and is clamped on the next frame. For example, Max 1, Speed 3 at 0.02 s
                // per frame gives 0.98 then 1.04, which is reset to 1.
                if (mAlpha > Max)
                {
                    mAlpha = Max;
                    mIncrease = false;
                    mRun = Loop;
                }
                else if (mAlpha < Min)
                {
                    mAlpha = Min;
                    mIncrease = true;
                    mRun = Loop;
                }

                GuiObj.color = new Color(GuiObj.color.r, GuiObj.color.g, GuiObj.color.b, mAlpha);

                if (mIncrease)
                    mAlpha += Speed * Time.deltaTime;
                else
                    mAlpha -= Speed * Time.deltaTime;
            }
        }

        /// <summary>
        /// Calling Start resets alpha and direction to StartValue and Increase, and forcing mRun
        /// true replays even when AutoStart is off.
        /// </summary>
        public void Play()
        {
            Start();
            mRun = true;
        }

        #endregion
    }
}
