/*
 * Slides a snake around the world's vertical axis at its starting height, at 70 degrees per
 * second, flattened to 0.57 on x.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class snake_controller_script : MonoBehaviour
{
	private float rotateAmount;

	private Vector3 rotateAroundPoint;

	public Animator snakeAnimation;

	public Transform snakeAnimationTransform;

	private Transform snakeTransform;

	public branchController_Script branchScript;

	public snake_controller_script()
	{
		rotateAmount = 70f;
	}

	public virtual void Start()
	{
		snakeAnimation.Play("slither", 0, Random.value);
		snakeTransform = this.transform;
		snakeTransform.localScale = new Vector3(0.57f, 1, 1);
		rotateAroundPoint = new Vector3(0, snakeTransform.position.y, 0);
		// For the reversed direction, the snake is also rolled 180 degrees about z, paired with
		// the negated orbit speed. Either choice keeps the branch's Y rotation.
		if (!(Random.value >= 0.5f))
		{
			snakeTransform.rotation = Quaternion.Euler(0, branchScript.GetYRotation(), 0);
			rotateAmount *= 1;
		}
		else
		{
			snakeTransform.rotation = Quaternion.Euler(0, branchScript.GetYRotation(), 180);
			rotateAmount *= -1;
		}
	}

	public virtual void Update()
	{
		snakeTransform.RotateAround(rotateAroundPoint, Vector3.up, rotateAmount * Time.deltaTime);
	}
}
