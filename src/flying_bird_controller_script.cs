/*
 * Flies a bird in a horizontal circle around the world's vertical axis at its starting height. It
 * moves at 70 degrees per second, in a direction chosen at random in Start.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class flying_bird_controller_script : MonoBehaviour
{
	public AudioSource audioSource;

	private float rotateAmount;

	private Vector3 rotateAroundPoint;

	public Animator birdAnimation;

	public Transform birdAnimationTransform;

	private Transform birdTransform;

	public branchController_Script branchScript;

	public flying_bird_controller_script()
	{
		rotateAmount = 70f;
	}

	public virtual void Start()
	{
		if (this.audioSource)
		{
			this.audioSource.pitch = Random.Range(0.8f, 1.2f);
		}
		birdAnimation.Play("fly", 0, Random.value);
		birdTransform = this.transform;
		rotateAroundPoint = new Vector3(0, birdTransform.position.y, 0);
		if (!(Random.value >= 0.5f))
		{
			// The model is turned 90 degrees one way or the other from the branch's Y rotation,
			// and the orbit sign is set to match. A full circle takes about 5.1 s, since 360 / 70
			// is about 5.1.
			birdAnimationTransform.rotation = Quaternion.Euler(0, branchScript.GetYRotation() + 90, 0);
			rotateAmount *= 1;
		}
		else
		{
			birdAnimationTransform.rotation = Quaternion.Euler(0, branchScript.GetYRotation() - 90, 0);
			rotateAmount *= -1;
		}
	}

	public virtual void Update()
	{
		birdTransform.RotateAround(rotateAroundPoint, Vector3.up, rotateAmount * Time.deltaTime);
	}
}
