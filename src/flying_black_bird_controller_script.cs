/*
 * Works like the flying bird but also bobs vertically. Start lifts the bird by the oscillation
 * height and records that height as the centre. Update then orbits the bird and rewrites its
 * height each frame.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class flying_black_bird_controller_script : MonoBehaviour
{
	public AudioSource audioSource;

	private float rotateAmount;

	private Vector3 rotateAroundPoint;

	public Animator birdAnimation;

	public Transform birdAnimationTransform;

	private Transform birdTransform;

	public branchController_Script branchScript;

	private float ocillationSpeed;

	private float occilationHeight;

	private float startTime;

	private float startYPosition;

	public flying_black_bird_controller_script()
	{
		rotateAmount = 70f;
		ocillationSpeed = 2f;
		occilationHeight = 6f;
	}

	public virtual void Start()
	{
		if (this.audioSource)
		{
			this.audioSource.pitch = Random.Range(0.8f, 1.2f);
		}
		birdAnimation.Play("fly", 0, Random.value);
		birdTransform = this.transform;
		// Lifting first keeps the lowest point of the bob at the placed height. With a height of
		// 6, the bird moves between its placed y and 12 above it.
		float raisedY = birdTransform.position.y + occilationHeight;
		Vector3 position = birdTransform.position;
		position.y = raisedY;
		birdTransform.position = position;
		this.startYPosition = birdTransform.position.y;
		rotateAroundPoint = new Vector3(0, birdTransform.position.y, 0);
		if (!(Random.value >= 0.5f))
		{
			birdAnimationTransform.rotation = Quaternion.Euler(0, branchScript.GetYRotation() + 90, 0);
			rotateAmount *= 1;
		}
		else
		{
			birdAnimationTransform.rotation = Quaternion.Euler(0, branchScript.GetYRotation() - 90, 0);
			rotateAmount *= -1;
		}
		startTime = Time.time;
	}

	public virtual void Update()
	{
		birdTransform.RotateAround(rotateAroundPoint, Vector3.up, rotateAmount * Time.deltaTime);
		// The sine uses the global Time.time, so a speed of 2 gives a period of about 3.14 s, and
		// birds created together bob in phase.
		float newY = startYPosition + occilationHeight * Mathf.Sin(ocillationSpeed * Time.time);
		Vector3 position = birdTransform.position;
		position.y = newY;
		birdTransform.position = position;
	}
}
