/*
 * Sets draw order from height, shifted by `drawOffset` and half the sprite's height in pixels.
 */
using UnityEngine;

public class PropRenderer : MonoBehaviour
{
	public float drawOffset = 1.3f;
	private float spriteOffset;
	private SpriteRenderer sprRenderer;

	void Awake () {
		sprRenderer = GetComponent<SpriteRenderer> ();
		spriteOffset = sprRenderer.sprite.bounds.size.y / 2 * sprRenderer.sprite.pixelsPerUnit;
	}

	void FixedUpdate () {
		// For example, y 0, offset 1.3, 100 pixels per unit and a sprite 2 units tall give -(130 -
		// 100) = -30.
		sprRenderer.sortingOrder = (int) -((transform.position.y + drawOffset) * sprRenderer.sprite.pixelsPerUnit - spriteOffset);
	}
}
