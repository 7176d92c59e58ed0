/*
 * Shared movement for walk and run. Each physics step reads the axes named with the player's input
 * suffix and passes the larger axis magnitude to the setAnimation hook. It returns to Idle when
 * both axes are zero. Otherwise it turns the player toward the horizontal input and moves it by
 * the scaled axes.
 */
using UnityEngine;

public class PlayerMove : PlayerState {


	public float speedX;
	public float speedY;
    /// <summary>
    /// Empty hooks that subclasses override to drive their own animator parameters.
    /// </summary>
    public virtual void setAnimation(float movement){

    }
    public virtual void endAnimation()
    {

    }
	void FixedUpdate() {
        float movement = Mathf.Max(Mathf.Abs(Input.GetAxis("Horizontal" + player.inputSuffix)), Mathf.Abs(Input.GetAxis("Vertical" + player.inputSuffix)));
        setAnimation(movement);

		float x = Input.GetAxis("Horizontal"+ player.inputSuffix) * speedX;
		float y = Input.GetAxis("Vertical"+ player.inputSuffix) * speedY;

		// movement is a maximum of absolute values, so this holds only when both axes are exactly
		// zero.
		if(movement <= 0) {
            //Go back to base state
            endAnimation();
			state.Change("Idle");

			return;
		}

		// Turning 180° about y makes local +x point left, so x is negated before the local
		// Translate. An axis of -1 with speedX 0.1 gives x = 0.1 and moves the player 0.1 to the
		// left.
		if(x > 0) {
			transform.rotation = Quaternion.identity;
		} else if(x < 0) {
			transform.rotation = new Quaternion(0,180,0,0);
			x = -x;
		}

		transform.Translate(x, y, 0);
	}
}
