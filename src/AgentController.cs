using UnityEngine;
using PelsaNia;

/// <summary>
/// Input is read in Update and applied to the rigidbody in FixedUpdate.
/// </summary>
public class AgentController : MonoBehaviour
{
    public AudioClip JumpSfx;
    public AudioClip RunSfx;
    public AudioClip DieSfx;
    public AudioClip StartSfx;
    public AudioClip ForceSfx;
    public float MaxSpeed;
    public Transform GroundCheck;
    public GameObject ForceEffect;
    public LayerMask WhatIsGround;
    public float JumpForce;
    public float StepTime;
    private Animator anim;
    private float mMoveHorizontal;
    private float mGroundRadius = 0.05f;
    private bool mJump = false;
    private float mLastStepTime = 0;
    private GameManager mGameManager;
    private AudioSource mAudio;
    private Rigidbody2D mRigidbody;
    private CameraFollow mCamFollow;
    private SpriteRenderer mSpriteRen;

    public bool IsDead { get; set; }

    public bool FacingRight { get; private set; }

    public bool IsGrounded { get; private set; }


    /// <summary>
    /// Includes vertical velocity, so it is not zero while falling or jumping.
    /// </summary>
    [Debug]
    public float CurrentSpeed
    {
        get
        {
            return GetComponent<Rigidbody2D>().velocity.magnitude;
        }
    }

    /// <summary>
    /// Needs objects tagged GameManager and MainCamera in the scene; without them these lookups
    /// throw.
    /// </summary>
    private void Awake()
    {
        // Get the game manager.
        mGameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

        // Get the camera follow.
        mCamFollow = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraFollow>();

        // Get the audio source.
        mAudio = GetComponent<AudioSource>();

        // get the rigidbody.
        mRigidbody = GetComponent<Rigidbody2D>();

        // get the sprite renderer.
        mSpriteRen = GetComponent<SpriteRenderer>();
    }

    // Use this for initialization
    void Start()
    {
        // Get the character animator.
        anim = GetComponent<Animator>();

        // Face right by default.
        FacingRight = true;

        // Initialize grounded to false.
        IsGrounded = false;

        IsDead = false;

        mJump = false;

        mAudio.PlayOneShot(StartSfx);
    }

    // Update is called once per frame
    void Update()
    {
        if (IsDead)
        {
            return;
        }

        // If we're grounded and we pressed the jump button then we should jump.
        if (IsGrounded && Input.GetButtonDown("Jump"))
        {
            // The button-down is seen only in this frame, so a flag carries it to the next
            // FixedUpdate, which may not run in this frame.
            mJump = true;   
        }

        float hMov = Input.GetAxis("Horizontal");

        // Input within ±0.1 keeps the previous value, so the player keeps running the last way
        // after the stick is released.
        if (hMov > 0.1f || hMov < -0.1f)
        {
            mMoveHorizontal = hMov;
        }
        
        // Stop when standing on top of the stone.
        if (transform.position.y > 1f)
        {
            // This also clears the stored direction, so after stepping off the stone the player
            // stays still until new input.
            mMoveHorizontal = 0f;
        }

        // Send speed value to the animator.
        float currentSpeed = Mathf.Abs(mMoveHorizontal);
        anim.SetFloat("Speed", currentSpeed);

        // Create footsteps when moving.
        if (IsGrounded && currentSpeed > 0.0f)
        {
            MakeFootsteps();
        }

        DeadzoneCheck();
    }

    void FixedUpdate()
    {
        if (IsDead)
        {
            return;
        }

        // Check if we're grounded or not.
        IsGrounded = Physics2D.OverlapCircle(GroundCheck.position, mGroundRadius, WhatIsGround);

        // Send IsGrounded result to animator.
        anim.SetBool("OnGround", IsGrounded);

        // Send V-Speed to the animator.
        anim.SetFloat("VSpeed", mRigidbody.velocity.y);

        // If the player should jump ...
        if (mJump)
        {
            // Uses the default Force mode for a single physics step, so the height depends on
            // JumpForce, body mass and the fixed timestep.
            Jump();
            mJump = false;
        }

        // Set horizontal speed. 
        mRigidbody.velocity = new Vector2(mMoveHorizontal * MaxSpeed, mRigidbody.velocity.y);

        // If the input is moving the player right and the player is facing left...
        if (mMoveHorizontal > 0 && !FacingRight)
        {
            // ... flip the player.
            Flip();
        }
            // Otherwise if the input is moving the player left and the player is facing right...
            else if (mMoveHorizontal < 0 && FacingRight)
        {
            // ... flip the player.
            Flip();
        }
    }

    /// <summary>
    /// For on-screen controls. Uses the same grounded rule as the keyboard path.
    /// </summary>
    public void JumpPressed()
    {
        if (IsGrounded)
        {
            mJump = true;   
        }
    }

    /// <summary>
    /// spd is multiplied by MaxSpeed in FixedUpdate: 1 gives full speed to the right, -1 to the
    /// left. It stays in effect until new input arrives.
    /// </summary>
    public void SetHorizontalSpeed(float spd)
    {
        mMoveHorizontal = spd;
    }

    /// <summary>
    /// Use the force ability.
    /// </summary>
    public void UseForce()
    {
        if (IsDead)
        {
            return;
        }

        Vector2 currentPos = new Vector2(transform.position.x, transform.position.y);

        // The player's own collider may be found too. Its offset is zero and normalizes to zero,
        // so it gets no push.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(currentPos, 1.4f);

        foreach (Collider2D col in colliders)
        {
            if (col != null && col.GetComponent<Rigidbody2D>() != null)
            {
                Vector2 pushDirection = new Vector2(col.transform.position.x, col.transform.position.y) - currentPos;
                // The impulse of 8.5 points straight away from the player and has the same
                // strength at any distance within 1.4.
                col.GetComponent<Rigidbody2D>().AddForce(pushDirection.normalized * 8.5f, ForceMode2D.Impulse);   
            }
        }
           
        // The effect is only switched on here.
        ForceEffect.SetActive(true);
        mAudio.PlayOneShot(ForceSfx);
        mCamFollow.Shake();
    }

    /// <summary>
    /// Check if the player went out of its zone.
    /// </summary>
    private void DeadzoneCheck()
    {
        float xPos = transform.position.x;

        // The play area is x from -2.5 to 2.5; leaving it on either side kills the player.
        if (xPos < -2.5f || xPos > 2.5f)
        {
            // Die must run only once per life, because it reports game over.
            if (!IsDead)
            {
                Die();
            }
        }
    }

    /// <summary>
    /// Create footsteps.
    /// </summary>
    private void MakeFootsteps()
    {
        // Check if there was enough time to create a new footstep.
        if (Time.time - mLastStepTime > StepTime)
        {
            // A step sound plays only when more than StepTime seconds have passed since the last
            // one. With StepTime 0.3, that is at most about three steps a second.
            mAudio.PlayOneShot(RunSfx, 1.0f);
            mLastStepTime = Time.time;
        }
    }

    private void Jump()
    {
        // Add a vertical force to the player.
        mAudio.PlayOneShot(JumpSfx);
        mRigidbody.AddForce(new Vector2(0f, JumpForce));
    }

    /// <summary>
    /// Same once-only guard as DeadzoneCheck.
    /// </summary>
    private void DieByGiotin()
    {
        if (!IsDead)
        {
            Die();
        }
    }

    /// <summary>
    /// Kill the player.
    /// </summary>
    private void Die()
    {
        mAudio.PlayOneShot(DieSfx);
        anim.SetBool("Die", true);
        // Once set, Update, FixedUpdate and UseForce all return early.
        IsDead = true;
        mCamFollow.Shake();
        mGameManager.InformGameOver();
    }

    /// <summary>
    /// Flip the player.
    /// </summary>
    private void Flip()
    {
        // flipX takes the old facing before it toggles. Turning from right to left sets flipX
        // true, so the unflipped sprite faces right.
        mSpriteRen.flipX = FacingRight;
        FacingRight = !FacingRight;
    }
}
