/*
 * Makes a pickup that is collected when a collider on an object named exactly "Agent" hits it
 * while the GameManager's agent is alive. Collecting plays the "Picked" animation and the audio,
 * adds one to the GameManager's count, disables collision and removes the object after 1 second.
 */
using UnityEngine;

public class Crystal : MonoBehaviour
{
    Animator mAnimator;
    bool mPicked;
    AudioSource mAudioSrc;
    GameManager mGameMan;
    Collider2D mCollider;
    Rigidbody2D mRigidbody;

    void Awake()
    {
        mAnimator = GetComponent<Animator>();
        mGameMan = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        mAudioSrc = GetComponent<AudioSource>();
        mCollider = GetComponent<Collider2D>();
        mRigidbody = GetComponent<Rigidbody2D>();
    }

    // Use this for initialization
    void Start () {
        mPicked = false;
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        // mPicked stops a second collision from counting the same crystal twice during the 1
        // second before destruction.
        if (!mPicked && col.gameObject.name == "Agent" && !mGameMan.Agent.IsDead)
        {
            Picked();
        }
    }

    /// <summary>
    /// Public and unguarded: calling it directly counts the crystal again even if it was already
    /// picked.
    /// </summary>
    public void Picked()
    {
        mAnimator.SetBool("Picked", true);
        mAudioSrc.Play();

        mPicked = true;
        mGameMan.InformCrystalPicked();

        mCollider.enabled = false;
        mRigidbody.isKinematic = true;

        Destroy(this.gameObject, 1f);
    }
}
