using UnityEngine;

namespace PelsaNia
{
    /// <summary>
    /// Scales the object uniformly back and forth between Min and Max, with the same stop and
    /// restart rules as GuiAlphaTween.
    /// </summary>
    public class ScaleTween : MonoBehaviour
    {
        /// <summary>
        /// The max length of the scale
        /// </summary>
        public float Max;

        /// <summary>
        /// The min scale
        /// </summary>
        public float Min;

        /// <summary>
        /// The start value of scale
        /// </summary>
        public float StartValue;

        /// <summary>
        /// The speed of the scale change
        /// </summary>
        public float Speed;

        /// <summary>
        /// The current scale level
        /// </summary>
        private float mScale;

        /// <summary>
        /// Should the scale increase or decrease
        /// </summary>
        private bool mIncrease;

        /// <summary>
        /// Set the tween to play
        /// </summary>
        private bool mRun;

        /// <summary>
        /// Max and Min default to 0, so both must be set or the object is held at zero scale.
        /// </summary>
        public bool Increase = true;
        public bool Loop = true;
        public bool AutoStart = true;

        void Start()
        {
            mScale = StartValue;
            mIncrease = Increase;
            mRun = AutoStart;
        }

        void Update()
        {
            if (mRun)
            {
                // Clamping happens before the scale is written, so the applied scale stays within
                // Min and Max.
                if (mScale > Max)
                {
                    mScale = Max;
                    mIncrease = false;
                    mRun = Loop;
                }
                else if (mScale < Min)
                {
                    mScale = Min;
                    mIncrease = true;
                    mRun = Loop;
                }

                // All three axes get the same value, replacing any non-uniform scale set on the
                // object.
                transform.localScale = new Vector3(mScale, mScale, mScale);

                if (mIncrease)
                    mScale += Speed * Time.deltaTime;
                else
                    mScale -= Speed * Time.deltaTime;
            }
        }

        public void Play()
        {
            // Restarts from StartValue and the Increase direction even if AutoStart is false.
            Start();
            mRun = true;
        }
    }
}
