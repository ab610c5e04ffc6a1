/*
 * Moves a UI Graphic's anchored position back and forth between StartPos and EndPos, driving a 0
 * to 1 timer at Speed per second.
 */
using UnityEngine;


namespace PelsaNia
{
    public class GuiPosTween : MonoBehaviour
    {
        public UnityEngine.UI.Graphic GuiObj;
        public Vector3 StartPos;
        public Vector3 EndPos;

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
            if (mTimer < 0f)
            {
                mIncrease = true;
            }
            else if (mTimer > 1f)
            {
                mIncrease = false;
            }

            // Vector3.Lerp clamps the timer to 0..1, so a one-frame overshoot holds the end point,
            // and the Vector3 result loses z when it is stored as the Vector2 anchoredPosition.
            GuiObj.rectTransform.anchoredPosition = Vector3.Lerp(StartPos, EndPos, mTimer);

            if (mIncrease)
                mTimer += Time.deltaTime * Speed;
            else
                mTimer -= Time.deltaTime * Speed;
        }
    }
}
