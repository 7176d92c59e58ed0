/*
 * On each level load, places every player just outside the AreaChange marker whose ID matches
 * exitID. It then puts the camera over that marker and nudges it so the view starts inside the
 * level's CameraConstrainer box, if there is one. The script moves its own transform and reads its
 * own Camera component, so it has to sit on the camera. The player step returns the marker's
 * position, which the camera step uses.
 */
using UnityEngine;

public class SpawnController : MonoBehaviour {

    public int exitID;

    void OnLevelWasLoaded() {
        Vector3 origin = SetPlayerStartPosition();
        SetCameraStartPosition(origin);
    }

    /// <summary>
    /// Only the first marker with a matching ID is used; if none matches, the players stay where
    /// they are and (0, 0, 0) is returned.
    /// </summary>
    Vector3 SetPlayerStartPosition() {
        AreaChange[] areas = FindObjectsOfType<AreaChange>();
        PlayerBase[] players = FindObjectsOfType<PlayerBase>();

        foreach(AreaChange area in areas) {
            if(area.ID == exitID) {
                foreach(PlayerBase player in players) {
                    // Each player is placed on the marker's centre and then shifted outward by the
                    // marker's full size plus half the player's size: a marker 1 wide and a player
                    // 0.5 wide with RIGHT ends 1.25 to the right.
                    player.transform.position = area.transform.position;
                    float sizeX = area.GetComponent<SpriteRenderer>().bounds.size.x;
                    float sizeY = area.GetComponent<SpriteRenderer>().bounds.size.y;
                    float playerX = player.GetComponent<SpriteRenderer>().bounds.size.x / 2;
                    float playerY = player.GetComponent<SpriteRenderer>().bounds.size.y / 2;
                    switch(area.dir) {
                        case AreaChange.Direction.RIGHT:
                            player.transform.Translate(playerX + sizeX, 0, 0, Space.World);
                            break;
                        case AreaChange.Direction.LEFT:
                            player.transform.Translate(-(playerX + sizeX), 0, 0, Space.World);
                            break;
                        case AreaChange.Direction.DOWN:
                            player.transform.Translate(0, -(playerY + sizeY), 0);
                            break;
                        case AreaChange.Direction.UP:
                            player.transform.Translate(0, playerY + sizeY, 0);
                            break;
                    }
                }
                return area.transform.position;
            }
        }
        return new Vector3(0, 0, 0);
    }

    void SetCameraStartPosition(Vector3 origin) {
        // A z of -10 keeps the camera in front of the 2D scene.
        transform.position = new Vector3(origin.x, origin.y, -10);
        CameraConstrainer constrainer = FindObjectOfType<CameraConstrainer>();
        if(constrainer == null) {
            return;
        }
        BoxCollider2D c = constrainer.GetComponent<BoxCollider2D>();
        Camera cam = GetComponent<Camera>();
        Vector3 colliderPos = c.transform.position;
        float left, right, bottom, top;
        // Screen corners are read in world units after the camera has moved to the origin.
        left = cam.ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
        right = cam.ScreenToWorldPoint(new Vector3(cam.pixelWidth, cam.pixelHeight, 0)).x;
        bottom = cam.ScreenToWorldPoint(new Vector3(0, 0, 0)).y;
        top = cam.ScreenToWorldPoint(new Vector3(cam.pixelWidth, cam.pixelHeight, 0)).y;
        float newX = 0;
        float newY = 0;
        // If the left screen edge lies outside the box, newX is how far it sticks out, a negative
        // number, and translating by -newX moves the camera right: a left edge at -12 with the
        // box's side at -10 gives newX -2 and a move of 2 to the right. The right edge is checked
        // only when the left edge fits.
        if(!c.OverlapPoint(new Vector3(left, colliderPos.y, colliderPos.z))) {
            newX = left - c.bounds.ClosestPoint(new Vector3(left, colliderPos.y, colliderPos.z)).x;
        } else if(!c.OverlapPoint(new Vector3(right, colliderPos.y, colliderPos.z))) {
            newX = right - c.bounds.ClosestPoint(new Vector3(right, colliderPos.y, colliderPos.z)).x;
        }

        // The same correction is made vertically, checking the bottom edge first and the top edge
        // only when the bottom fits.
        if(!c.OverlapPoint(new Vector3(colliderPos.x, bottom, colliderPos.z))) {
            newY = bottom - c.bounds.ClosestPoint(new Vector3(colliderPos.x, bottom, colliderPos.z)).y;
        } else if(!c.OverlapPoint(new Vector3(colliderPos.x, top, colliderPos.z))) {
            newY = top - c.bounds.ClosestPoint(new Vector3(colliderPos.x, top, colliderPos.z)).y;
        }
        transform.Translate(-newX, -newY, 0);
    }

}
