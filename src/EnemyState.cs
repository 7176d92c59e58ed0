/*
 * Gives enemy states shared helpers for movement and target finding. Awake looks up the scene's
 * Conductor and this object's EnemyBase before calling Init. The movement helpers move this
 * transform a step per call and return true when a goal is reached, so a state calls them every
 * frame until they report done. The lookup helpers search the whole scene each call and compare by
 * 2D distance, so they cost more with more objects.
 */
using UnityEngine;

public class EnemyState : State {
    protected EnemyBase enemy;
    protected Conductor conductor;
    [HideInInspector]
    public float walkRunLimit = 0.2f;

    void Awake() {
        conductor = GameObject.FindObjectOfType<Conductor>();
        enemy = GetComponent<EnemyBase>();
        // Init runs only after conductor and enemy are assigned, so code in it can use both.
        Init();
    }

    #region PlayerDetectionUtilities
    /// <summary>
    /// Checks only the layer: an object is treated as jumping while it sits on the "PlayerJump"
    /// layer.
    /// </summary>
    public bool IsPlayerJumping(GameObject player) {
        if(player.gameObject.layer == LayerMask.NameToLayer("PlayerJump")) {
            return true;
        }

        return false;
    }
    #endregion

    #region BasicMovementSetsAndUtilities
    public void FaceOpponent() {
        GameObject player = NearestPlayer();
        if(enemy.transform.position.x > player.transform.position.x) {
            transform.rotation = new Quaternion(0, 180, 0, 0);
        } else {
            transform.rotation = Quaternion.identity;
        }
    }
    /// <summary>
    /// The distance check uses the position from before this frame's step. The result is true when
    /// the start of the step was already within distance of the target. The target keeps this
    /// object's own z.
    /// </summary>
    public bool Approach(GameObject entity, float distance, float speed = 1) {
        Vector3 from = transform.position;
        Vector3 to = new Vector3(entity.transform.position.x, entity.transform.position.y, transform.position.z);
        // The step is speed * deltaTime * 50 world units. At 60 fps with speed 1, that is about
        // 0.83 units per frame.
        transform.position = Vector3.MoveTowards(from, to, speed * Time.deltaTime * 50);
        if(Vector3.Distance(from, to) < distance) {
            return true;
        }
        return false;
    }

    public bool Move(float x, float y, float speed = 1) {
        Vector3 from = transform.position;
        Vector3 to = new Vector3(x, y, transform.position.z);
        transform.position = Vector3.MoveTowards(from, to, speed * Time.deltaTime * 50);
        // Compares the position from before the step, so this returns true on the call after the
        // object has arrived.
        if(from == to) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// -1 means no circle is in progress. The step count is computed on the first call and counted
    /// down on each call after that.
    /// </summary>
    protected int rotationSteps = -1;
    public bool Circle(GameObject entity, float angle, float speed = 1) {
        Quaternion lastRotation = transform.rotation;
        float distance = Vector3.Distance(entity.transform.position, transform.position);
        // The arc length speed is turned into degrees at the current radius. With speed 1 at
        // distance 2, that is 0.5 rad, about 28.6°. A 90° request then gives (int)(90 / 28.6) = 3
        // steps.
        float angleDelta = Mathf.Rad2Deg * (speed / distance);
        if(rotationSteps == -1) {
            rotationSteps = (int)(angle / angleDelta);
        }
        transform.RotateAround(entity.transform.position, Vector3.back, angleDelta);
        // RotateAround also turns the object. Restoring the saved rotation keeps only the change
        // in position.
        transform.rotation = lastRotation;
        rotationSteps--;
        if(rotationSteps == 0) {
            rotationSteps = -1;
            return true;
        }
        return false;
    }
    #endregion

    #region EntityUtilityMethods
    public GameObject[] Nearby(float radius) {
        Collider2D[] colliders = Physics2D.OverlapCircleAll(new Vector2(transform.position.x, transform.position.y), radius);
        GameObject[] gameObjectArray = new GameObject[colliders.Length];
        for(int i = 0; i < colliders.Length; i++) {
            gameObjectArray[i] = colliders[i].gameObject;
        }
        return gameObjectArray;
    }

    public GameObject NearestPlayer() {
        PlayerBase[] playerBaseArray = GameObject.FindObjectsOfType<PlayerBase>();
        GameObject[] gameObjectArray = System.Array.ConvertAll(playerBaseArray, new System.Converter<PlayerBase, GameObject>((item) => item.gameObject));
        return Nearest(gameObjectArray);
    }

    public GameObject NearestEnemy() {
        EnemyBase[] enemyBaseArray = GameObject.FindObjectsOfType<EnemyBase>();
        GameObject[] gameObjectArray = System.Array.ConvertAll(enemyBaseArray, new System.Converter<EnemyBase, GameObject>((item) => item.gameObject));
        return Nearest(gameObjectArray);
    }

    public GameObject Nearest(GameObject[] objects) {
        // Objects 100000 or more units away are never chosen. An empty array returns null.
        float distance = 100000;
        GameObject nearestObj = null;

        if(objects.Length == 0) {
            return null;
        }

        foreach(GameObject obj in objects) {
            float d = Vector2.Distance(obj.transform.position, transform.position);
            if(d < distance) {
                distance = d;
                nearestObj = obj.gameObject;
            }
        }
        return nearestObj;
    }

    /// <summary>
    /// Searches all scene objects of the given type. Returns null if none is found or if every
    /// match sits exactly at this position.
    /// </summary>
    public GameObject Furthest(System.Type type) {
        Object[] arr = GameObject.FindObjectsOfType(type);
        float distance = 0;
        GameObject furthestObj = null;

        foreach(Component o in arr) {
            float d = Vector2.Distance(o.transform.position, transform.position);
            if(d > distance) {
                distance = d;
                furthestObj = o.gameObject;
            }
        }
        return furthestObj;
    }
    #endregion
}
