/*
 * When the current state on layer 0 has played past its end (normalized time above 1), calls End
 * on the object's StateEntity.
 */
using UnityEngine;

public class EndAnim : StateMachineBehaviour {

	override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if(animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f) {
			animator.gameObject.GetComponent<StateEntity>().End();
		}
	}

}
