/*
 * Holds damage and knockback strength and angle for an attack area; it has no behaviour.
 */
using UnityEngine;

public class Hitbox : MonoBehaviour {

    public int damage;
    public float kb;
    public float kbAngle;

}
