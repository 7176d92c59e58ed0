/*
 * Pans the scene's camera so the object this script is on stays inside a central window of the
 * viewport. The camera moves only on an axis where the object has crossed a window edge, and only
 * far enough to leave the object on that edge. If a CameraConstrainer box was found at the last
 * level load, each frame first tests whether each screen edge still lies inside that box, and
 * panning toward any edge outside it is blocked. The camera's z is always set to -10.
 */
using UnityEngine;

public class FollowCam : MonoBehaviour {

	Camera cam;
	
	void Awake() {
		cam = FindObjectOfType<Camera>();
	}
	
	float rightBound;
	float leftBound;
	float downBound;
	float upBound;

	public float cameraBounding = 0.3f;
    private BoxCollider2D cameraRestrainer;

	/// <summary>
	/// The restrainer is looked up only on level loads; until one happens, or in a level without
	/// one, no bounds are checked.
	/// </summary>
	void OnLevelWasLoaded() {
        CameraConstrainer constrainer = FindObjectOfType<CameraConstrainer>();
        cameraRestrainer = constrainer == null ? null : constrainer.GetComponent<BoxCollider2D>();
    }

    void Update() {
        // Window edges in viewport units: with cameraBounding 0.3 the window runs from 0.2 to 0.8
        // on both axes.
        rightBound = 0.5f + cameraBounding;
        leftBound = 0.5f - cameraBounding;
        upBound = 0.5f + cameraBounding;
        downBound = 0.5f - cameraBounding;

        if(cameraRestrainer != null) {
            CheckRestraintBounds();
        }
		
		Vector3 viewPos = cam.WorldToViewportPoint(transform.position);
		
		if(viewPos.x > rightBound && right) {
			// Shifts the camera by the world distance between the object and the right window
			// edge, which leaves the object exactly on that edge.
			cam.transform.position = new Vector3(cam.transform.position.x + transform.position.x - cam.ViewportToWorldPoint(new Vector3(rightBound, 0, 0)).x, cam.transform.position.y, -10f);
		} else if(viewPos.x < leftBound && left) {
			cam.transform.position = new Vector3(cam.transform.position.x - cam.ViewportToWorldPoint(new Vector3(leftBound, 0, 0)).x + transform.position.x, cam.transform.position.y, -10f);
		}

		if(viewPos.y > upBound && top) {
			cam.transform.position = new Vector3(cam.transform.position.x, cam.transform.position.y + transform.position.y - cam.ViewportToWorldPoint(new Vector3(0, upBound, 0)).y, -10f);
		} else if(viewPos.y < downBound && bottom) {
			cam.transform.position = new Vector3(cam.transform.position.x, cam.transform.position.y - cam.ViewportToWorldPoint(new Vector3(0, downBound, 0)).y + transform.position.y, -10f);
		}
	}

    /// <summary>
    /// Whether the camera may pan in each direction; they start true and keep their last value
    /// whenever no restrainer is checked.
    /// </summary>
    bool left = true;
    bool right = true;
    bool top = true;
    bool bottom = true;

    /// <summary>
    /// Converts the screen corners to world space and tests each screen edge at the restrainer's
    /// centre on the other axis, so a direction's flag turns false once that edge lies outside the
    /// box.
    /// </summary>
    void CheckRestraintBounds() {
        Vector3 pos = cameraRestrainer.transform.position;
        float leftEdge, rightEdge, bottomEdge, topEdge;
        leftEdge = cam.ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
        rightEdge = cam.ScreenToWorldPoint(new Vector3(cam.pixelWidth, cam.pixelHeight, 0)).x;
        bottomEdge = cam.ScreenToWorldPoint(new Vector3(0, 0, 0)).y;
        topEdge = cam.ScreenToWorldPoint(new Vector3(cam.pixelWidth, cam.pixelHeight, 0)).y;

        if (cameraRestrainer.OverlapPoint(new Vector3(leftEdge, pos.y, pos.z))) {
            left = true;
        } else {
            left = false;
        }

        if (cameraRestrainer.OverlapPoint(new Vector3(rightEdge, pos.y, pos.z))) {
            right = true;
        } else {
            right = false;
        }

        if (cameraRestrainer.OverlapPoint(new Vector3(pos.x, bottomEdge, pos.z))) {
            bottom = true;
        } else {
            bottom = false;
        }

        if (cameraRestrainer.OverlapPoint(new Vector3(pos.x, topEdge, pos.z))) {
            top = true;
        } else {
            top = false;
        }
    }
}
