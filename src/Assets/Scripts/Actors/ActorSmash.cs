/*
 * Act turns on smashing for the linked Smashable and smashes it at once, skipping when none is
 * set.
 */
using UnityEngine;

[System.Serializable]
public class ActorSmash : ActorBase {

	public Smashable smashable;
	
	public override void Act () {
		if (smashable) {
			smashable.canSmash = true;
			smashable.Smash();
		}
	}
}
