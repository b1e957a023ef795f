/*
 * Plays a grasshopper's idle loop from a random phase. While jumping is on, it cross-fades into a
 * jump every 2.5 to 5.5 seconds.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class GrasshopperOnBranchBehavior : MonoBehaviour
{
	public Animation grasshopperAnimation;

	private bool isJumping;

	public branchController_Script branchControlScript;

	private float nextJumpTime;

	public Transform grasshopperTransform;

	public GrasshopperOnBranchBehavior() { }

	public virtual void Start()
	{
		grasshopperAnimation["idle"].normalizedTime = Random.value;
		grasshopperAnimation.Play("idle");
		StartJumping();
	}

	public virtual void Update()
	{
		if (isJumping && !(Time.time <= nextJumpTime))
		{
			grasshopperAnimation.CrossFade("jump");
			// Queuing idle after the jump returns the grasshopper to its idle loop once the jump
			// ends.
			grasshopperAnimation.CrossFadeQueued("idle");
			nextJumpTime = Time.time + Random.Range(2.5f, 5.5f);
		}
	}

	public virtual void StartJumping()
	{
		isJumping = true;
		nextJumpTime = Time.time + Random.Range(2.5f, 5.5f);
	}

	public virtual void StopJumping()
	{
		isJumping = false;
	}
}
