/*
 * Moves the camera each frame in one of two modes: following, which keeps the x and z it had at
 * Start and eases its y toward the target's y plus FollowShiftY, or shaking, which jitters it
 * randomly around a fixed point. Shake switches to shaking mode; once the intensity has decayed to
 * zero, following resumes from wherever the last jitter left the camera.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform Target;
    public float LerpSpeed;
    public float Decay;
    public float Intensity;

    /// <summary>
    /// With the default -0.5 the camera settles half a unit below the target.
    /// </summary>
    public float FollowShiftY = -0.5f;

    private Vector3 mOriginPosition;
    private Vector3 mShakeOrigin;
    private bool mEnableShake;
    private float mDecay;
    private float mIntensity;

	// Use this for initialization
	void Start ()
    {
        mEnableShake = false;
        // The x and z captured here are the only ones following uses, so the camera never drifts
        // sideways or in depth.
        mOriginPosition = transform.position;
	}

    // Update is called once per frame
    void Update ()
    {
		if (mEnableShake)
        {
            ShakeUpdate();
        }
        else
        {
            FollowUpdate();
        }
	}

    public void Shake()
    {
        // Calling Shake again during a shake restarts it at full intensity, around the same place.
        if (!mEnableShake)
        {
            mShakeOrigin = transform.position;
        }
        mIntensity = Intensity;
        mDecay = Decay;
        mEnableShake = true;
    }

    void ShakeUpdate()
    {
        if (mIntensity > 0)
        {
            // The jitter is applied around the saved origin rather than the current position, so
            // offsets do not accumulate.
            transform.position = mShakeOrigin + Random.insideUnitSphere * mIntensity;
            // Intensity 0.5 with Decay 1 shakes for about half a second; a Decay of 0 or less
            // never ends the shake.
            mIntensity -= mDecay * Time.deltaTime;
        }
        else
        {
            mEnableShake = false;
        }
    }

    void FollowUpdate()
    {
        Vector3 targetPos = new Vector3(mOriginPosition.x, Target.position.y + FollowShiftY, mOriginPosition.z);
        // LerpSpeed is a per-frame fraction, not scaled by time: 0.1 closes 10% of the remaining
        // gap each frame.
        transform.position = Vector3.Lerp(transform.position, targetPos, LerpSpeed);
    }
}
