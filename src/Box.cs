/*
 * Handles a crate that the player can jolt or that the Giotin can kill, but it reacts only while
 * it is within 4 units of the object tagged "Player"; hits farther away are ignored. A box with
 * ExplosionSfx assigned is explosive: a hard enough hit or DieByGiotin blows it up, pushing nearby
 * rigidbodies and shaking the camera. A plain box only plays BoxSfx and turns on its first child
 * (a particle object, if present) when struck, and is removed only by DieByGiotin. Awake needs
 * objects tagged "Player" and "MainCamera" (the latter with CameraFollow) in the scene.
 */
using UnityEngine;

public class Box : MonoBehaviour
{
    public AudioClip BoxSfx;
    public AudioClip ExplosionSfx;

    AudioSource mAudio;
    Transform mPlayerTransform;
    CameraFollow mCamFollow;

    GameObject mParticle;
    Renderer mRenderer;
    Collider2D mCollider;
    Rigidbody2D mRigidbody;

    void Awake()
    {
        mAudio = GetComponent<AudioSource>();
        // FindGameObjectWithTag returns null when nothing has the tag, so a scene without a
        // "Player" or "MainCamera" object throws here.
        mPlayerTransform = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        mCamFollow = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraFollow>();
        mRenderer = GetComponent<Renderer>();
        mCollider = GetComponent<Collider2D>();
        mRigidbody = GetComponent<Rigidbody2D>();

        if (transform.childCount > 0)
        {
            mParticle = transform.GetChild(0).gameObject;
        }
    }

    void OnMouseDown()
    {
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        // Distance is measured in 3D between pivots; a box 5 units below the player ignores every
        // collision.
        if (Vector3.Distance(transform.position, mPlayerTransform.position) < 4f)
        {
            if (ExplosionSfx)
            {
                // Squared relative speed is compared to avoid a square root: above 10 means faster
                // than about 3.16 units/s, and the 8 in the next branch about 2.83, so a hit at
                // speed 3 (squared 9) only plays the thud.
                if (col.relativeVelocity.sqrMagnitude > 10f)
                {
                    DestroyExplosiveBox();
                }
                else if (col.relativeVelocity.sqrMagnitude > 8f)
                {
                    // Random.Range(0f, 2f) on floats is inclusive, giving a pitch from 0.5 to 2.5
                    // so repeated thuds do not sound identical.
                    mAudio.pitch = 0.5f + Random.Range(0f, 2f);
                    mAudio.PlayOneShot(BoxSfx);
                }
            }
            else
            {
                if (col.relativeVelocity.sqrMagnitude > 8f)
                {
                    mAudio.pitch = 0.5f + Random.Range(0f, 2f);
                    mAudio.PlayOneShot(BoxSfx);

                    // Only plain boxes show the particle on a hit; explosive boxes show it only
                    // through Explode.
                    if (mParticle != null)
                    {
                        mParticle.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called by name through SendMessage from Giotin when its trigger touches a Box-tagged object.
    /// </summary>
    public void DieByGiotin()
    {
        if (Vector3.Distance(transform.position, mPlayerTransform.position) < 4f)
        {
            if (ExplosionSfx != null)
            {
                DestroyExplosiveBox();
            }
            else
            {
                // Pitch range here is 0.5 to 2.5, as in the collision branch.
                mAudio.pitch = 0.5f + Random.Range(0f, 2f);
                mAudio.PlayOneShot(BoxSfx);

                if (mParticle != null)
                {
                    mParticle.SetActive(true);
                }

                // The box is hidden and made inert instead of destroyed at once, so the one-shot
                // sound and child particle can play out during the 2 second delay before Destroy
                // removes everything.
                mRenderer.enabled = false;
                mCollider.enabled = false;
                mRigidbody.isKinematic = true;

                Destroy(this.gameObject, 2f);
            }
        }
    }

    void DestroyExplosiveBox()
    {
        // Explosions use a narrower pitch range, 0.5 to 1.5, and play at 1.5 times volume.
        mAudio.pitch = 0.5f + Random.Range(0f, 1f);
        mAudio.PlayOneShot(ExplosionSfx, 1.5f);
        // Explode runs while this box's collider is still enabled, so the overlap query also
        // returns the box itself.
        Explode();
        
        mRenderer.enabled = false;
        mCollider.enabled = false;
        mRigidbody.isKinematic = true;
        
        Destroy(this.gameObject, 2f);
    }

    void Explode()
    {
        if (mParticle != null)
        {
            mParticle.SetActive(true);
        }

        Vector2 explodePos = new Vector2(transform.position.x, transform.position.y);
        // Collects every 2D collider whose shape overlaps a 1.2-unit circle around the box centre.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(explodePos, 1.2f);
        foreach (Collider2D nearbyObj in colliders)
        {
            if (nearbyObj != null && nearbyObj.GetComponent<Rigidbody2D>() != null)
            {
                // For this box's own collider the direction is zero, and normalizing a zero vector
                // gives zero, so it receives no push.
                Vector2 direction = new Vector2(nearbyObj.transform.position.x, nearbyObj.transform.position.y) - explodePos;
                // Every body in range gets the same 6.5 impulse regardless of distance; only the
                // direction depends on position.
                nearbyObj.GetComponent<Rigidbody2D>().AddForce(direction.normalized * 6.5f, ForceMode2D.Impulse);
            }
        }

        mCamFollow.Shake();
    }
}
