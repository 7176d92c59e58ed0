/*
 * Makes a coin hop in place along a one-second curve that repeats, with the hop height shrinking
 * by a multiplier every frame, and plays a bounce sound at each loop. It sets its draw order from
 * its position when it wakes. Touching an object named Javi or Robin plays a pickup sound on that
 * object, credits it a coin and destroys the coin. Touching a wall trigger reverses its horizontal
 * velocity.
 */
using UnityEngine;

public class CoinBounce : MonoBehaviour {

    public float bounceHeight = 1.0f;
    public float bounceDecreaseMultiplier = 0.995f;
    public AnimationCurve bounce;
    float bounceTimer;
    float baseline;
    public float drawOffset = 1.3f;
    public AudioClip coinBounceSFX;


    void Start () {
        bounceTimer = 0f;
        baseline = transform.position.y;
        // Randomizes the height to between half and one and a half times the Inspector value, so
        // 1.0 gives 0.5 to 1.5.
        bounceHeight = Random.Range(bounceHeight / 2, bounceHeight + bounceHeight / 2);
    }

    void Update () {
        // The curve is sampled at a time between 0 and 1, scaled by the height and added to the
        // starting y, so x and z are left free for the rigidbody.
        transform.position = new Vector3(transform.position.x, baseline + bounce.Evaluate(bounceTimer) * bounceHeight, transform.position.z);
        bounceTimer += Time.deltaTime;
        if(bounceTimer > 1f) {
            GetComponent<AudioSource>().PlayOneShot(coinBounceSFX);
            // Subtracting one keeps the leftover fraction, so each loop starts where the last one
            // overran.
            bounceTimer--;
        }
        // The shrink is applied per frame, so its rate depends on the frame rate.
        bounceHeight *= bounceDecreaseMultiplier;
    }

    float spriteOffset;
    SpriteRenderer sprRenderer;
    public AudioClip coinCollectSFX;

    void Awake() {
        sprRenderer = GetComponent<SpriteRenderer>();
        spriteOffset = (sprRenderer.sprite.bounds.size.y / 2) * sprRenderer.sprite.pixelsPerUnit;
        // Draw order is minus the sprite's lower edge in pixels, so lower coins draw in front:
        // with y 0, drawOffset 1.3, 100 pixels per unit and a sprite 0.32 tall, the offset is 16
        // and the order is -(130 - 16) = -114.
        sprRenderer.sortingOrder = (int)-((transform.position.y + drawOffset) * sprRenderer.sprite.pixelsPerUnit - spriteOffset);
    }

    void OnTriggerEnter2D(Collider2D c) {
        if (c.gameObject.name == "Javi" || c.gameObject.name == "Robin") {
            c.gameObject.GetComponent<AudioSource>().PlayOneShot(coinCollectSFX);
            c.GetComponent<PlayerBase>().AddCoin();
            Destroy(gameObject);
        }
        if(c.gameObject.layer == LayerMask.NameToLayer("Walls")) {
            Rigidbody2D rb2D = GetComponent<Rigidbody2D>();
            // Sets y speed to zero and reverses x speed, so the coin turns back from the wall.
            rb2D.velocity = new Vector2(-rb2D.velocity.x, 0);
        }
    }

}
