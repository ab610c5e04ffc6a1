/*
 * Drives a descending hazard: after GioStartTime seconds its sprite fades in from fully
 * transparent, and once opaque it enables its collider and sound and moves down every frame. Its
 * volume grows as it nears the agent, and its speed drops slightly when close and goes to zero
 * while frozen. Anything tagged "Player" or "Box" that enters its trigger is sent DieByGiotin.
 */
using UnityEngine;

public class Giotin : MonoBehaviour
{
    public float FadeInSpeed = 1f;
    public float GioSpeed;
    public float GioStartTime = 3f;
    public float MaxSfxVolume = 0.6f;

    public Transform AgentTrans;

    float mSpeed;
    bool mStarted;
    bool mFadeIn;
    SpriteRenderer mGiotionSpriteRen;
    float mAlpha;
    BoxCollider2D mBoxCollider;
    AudioSource mAudioSource;
    bool mFreeze;

	// Use this for initialization
	void Awake ()
    {
        mBoxCollider = GetComponent<BoxCollider2D>();
        mGiotionSpriteRen = GetComponent<SpriteRenderer>();
        // mAlpha starts at 0, so the sprite is invisible until the fade-in begins.
        mGiotionSpriteRen.color = new Color(1f, 1f, 1f, mAlpha);
        mAudioSource = GetComponent<AudioSource>();
    }
	
    void Start()
    {

        mSpeed = GioSpeed;
        mAudioSource.enabled = false;

        Invoke("StartFadeIn", GioStartTime);
    }

	// Update is called once per frame
	void Update ()
    {
		if (mFadeIn)
        {
            mAlpha += FadeInSpeed * Time.deltaTime;
            mGiotionSpriteRen.color = new Color(1f, 1f, 1f, mAlpha);

            // With FadeInSpeed 1 the fade takes about one second; alpha passes 1 before movement
            // starts.
            if (mAlpha > 1f)
            {
                StartGiotin();
            }
        }
        else if (mStarted)
        {
            // Movement uses the speed chosen in the previous frame, because mSpeed is updated
            // after this step.
            transform.position += Vector3.down * mSpeed * Time.deltaTime;

            float playerDistance = Mathf.Abs(transform.position.y - AgentTrans.position.y);
            // With MaxSfxVolume 0.6 the value is 2.4 minus the distance, clamped to 0 to 0.6:
            // silent at 2.4 units or more, full volume within 1.8 units.
            float volume = Mathf.Clamp(MaxSfxVolume * 4 - playerDistance, 0f, MaxSfxVolume);
            mAudioSource.volume = volume;
            
            if (mFreeze)
            {
                mSpeed = 0f;
            }
            else if (playerDistance < 1.7f)
            {
                // Within 1.7 units the descent is 0.35 units/s slower, giving a nearby agent a
                // little room.
                mSpeed = GioSpeed - 0.35f;
            }
            else
            {
                mSpeed = GioSpeed;
            }
        }
	}

    void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "Player" || target.tag == "Box")
        {
            // DontRequireReceiver avoids an error when the touched object has no DieByGiotin
            // method.
            target.gameObject.SendMessage("DieByGiotin", SendMessageOptions.DontRequireReceiver);
        }
    }

    public void Freeze()
    {
        // Cancelling the pending unfreeze means a second freeze restarts the full FreezeTime from
        // now instead of ending at the earlier time.
        CancelInvoke("StopFreeze");
        mFreeze = true;
        Invoke("StopFreeze", GameManager.FreezeTime);
    }

    void StopFreeze()
    {
        mFreeze = false;
    }

    void StartFadeIn()
    {
        mFadeIn = true;
    }

    void StartGiotin()
    {
        mFadeIn = false;
        mStarted = true;
        // Collision and sound are enabled together with movement, when the fade completes.
        mBoxCollider.enabled = true;
        mAudioSource.enabled = true;
    }
}
