/*
 * Stores one `heightBoost` value and has no behaviour of its own.
 */
using UnityEngine;

public class Ledge : MonoBehaviour
{
	public float heightBoost = 1f;
}
