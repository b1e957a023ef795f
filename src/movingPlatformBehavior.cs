/*
 * Moves a platform up and down between fixed offsets from its spawn height. It starts at a random
 * offset and in a random direction.
 */
using UnityEngine;

[System.Serializable]
public class movingPlatformBehavior : MonoBehaviour {
	
	private float lowYPos = -1.5f;
	private float highYPos = 2.0f;
	private float originalYPos;
	private bool movingUp = true;
	private float moveSpeed = 2.0f;
	private Transform thisTransform;
	
	public virtual void Start () {
		thisTransform = this.transform;
		
		originalYPos = thisTransform.position.y;
		Vector3 tempPosition = thisTransform.position;
		// With a spawn height of 10, the start lies between 8.5 and 12.
		tempPosition.y = originalYPos + Random.Range(lowYPos, highYPos);
		thisTransform.position = tempPosition;
		
		if(Random.value < 0.5f) {
			movingUp = true;
		} else {
			movingUp = false;
		}
	}
	
	// Update is called once per frame
	public virtual void Update () {
		Vector3 tempPosition = thisTransform.position;
		if(movingUp) {
			tempPosition.y += moveSpeed * Time.deltaTime;
			thisTransform.position = tempPosition;
			// Overshoot is clamped to the limit before the direction reverses, so the platform
			// never leaves the 3.5-unit range.
			if(thisTransform.position.y > originalYPos + highYPos) {
				tempPosition = thisTransform.position;
				tempPosition.y = originalYPos + highYPos;
				thisTransform.position = tempPosition;
				movingUp = false;
			}
		} else {
			// The platform moves 2 units per second, so a full sweep takes about 1.75 s.
			tempPosition.y -= moveSpeed * Time.deltaTime;
			thisTransform.position = tempPosition;
			if(thisTransform.position.y < originalYPos + lowYPos) {
				tempPosition = thisTransform.position;
				tempPosition.y = originalYPos + lowYPos;
				thisTransform.position = tempPosition;
				movingUp = true;
			}
		}
	}
}
