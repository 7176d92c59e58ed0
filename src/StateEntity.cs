/*
 * Runs one State component at a time. Change sets the target and calls End. End disables the
 * current component, moves to nextState if one is set and otherwise swaps current and last, then
 * enables the new current component. Components are looked up by the type name prefix + state
 * name.
 */
using UnityEngine;

public class StateEntity : MonoBehaviour {

	[HideInInspector]
	public string nextState;
	
	[HideInInspector]
	public string lastState = "Idle";
	
	[HideInInspector]
	public string currentState = "Idle";

	public string prefix = string.Empty;
	public string defaultState = "Idle";

	void Awake() {
		lastState = defaultState;
		currentState = defaultState;

		// currentState already equals the default here, so this disables and then re-enables the
		// default component.
		Change(defaultState);
	}

	public void End() {
		GetCurrent().enabled = false;

		// With no target set, End swaps back. Current Jump and last Walk become current Walk and
		// last Jump.
		if(nextState == null) {
			string swap = currentState;
			currentState = lastState;
			lastState = swap;
		} else {
			// Change("Kick") from Walk leaves last Walk, current Kick and nextState null.
			lastState = currentState;
			currentState = nextState;
			nextState = null;
		}

		GetCurrent().enabled = true;
	}

	public void Change(string newState) {
		lastState = currentState;
		nextState = newState;

		End();
	}

	public State GetCurrent() {
		// Looks up the component by type name. With prefix "Player" and state "Kick" that is
		// PlayerKick.
		return GetComponent(prefix + currentState) as State;
	}
}
