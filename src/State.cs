/*
 * Base component for entity states. Init caches the Animator, AudioSource, Rigidbody2D and
 * BaseEntity of the same object. Hit builds a short-lived trigger box as a child of the owner,
 * using the given damage and knockback. The empty OnEnable, Update and OnDisable do nothing.
 */
using UnityEngine;

public class State : MonoBehaviour
{
    /// <summary>
    /// state and baseEntity are both set to the same BaseEntity component.
    /// </summary>
    protected BaseEntity state;
    protected AudioSource soundPlayer;
    protected BaseEntity baseEntity;
    protected Animator animator;
    protected Rigidbody2D body;

    /// <summary>
    /// Serializable so that each state's hitbox values can be edited in the inspector. x and y are
    /// the offset, w and h the size, and lifespan is in seconds.
    /// </summary>
    [System.Serializable]
    public struct hitStruct
    {
        public float x;
        public float y;
        public float w;
        public float h;
        public int damage;
        public float kb;
        public float kbAngle;
        public float lifespan;
    }

    void Awake()
    {
        Init();
    }

    public void Init()
    {
        animator = GetComponent<Animator>();
        soundPlayer = GetComponent<AudioSource>();
        body = GetComponent<Rigidbody2D>();
        state = GetComponent<BaseEntity>();
        baseEntity = GetComponent<BaseEntity>();
    }

    void OnEnable()
    {
    }

    void Update()
    {
    }

    void OnDisable()
    {
    }

    public void Hit(float x, float y, float w, float h, int damage, float kb, float kbAngle, float lifespan = 0.1f)
    {
        GameObject box = new GameObject();
        box.name = "Hitbox";
        BoxCollider2D col = box.AddComponent<BoxCollider2D>();
        box.AddComponent<Hitbox>();

        // The box takes the owner's position and rotation and is parented to it, so it moves and
        // turns with the attacker.
        box.transform.position = transform.position;
        box.transform.rotation = transform.rotation;

        box.transform.SetParent(transform);

        // The box is given the owner's tag.
        box.tag = box.transform.parent.tag;

        col.size = new Vector2(w, h);
        col.offset = new Vector2(x, y);
        col.isTrigger = true;

        Hitbox hitbox = box.GetComponent<Hitbox>();
        hitbox.damage = damage;
        // Knockback is signed by facing. kb 1.5 facing -1 becomes -1.5.
        hitbox.kb = kb * state.Direction();
        hitbox.kbAngle = kbAngle;

        // The box is destroyed after lifespan seconds. The 0.1 default applies only when the
        // argument is left out.
        Destroy(box, lifespan);
    }
}
