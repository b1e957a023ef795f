/*
 * Turns a nesting bird toward the player's side of its branch and plays timed squawks while
 * squawking is on. Start caches the control script of the Player-tagged object, so such an object
 * must exist. Each frame, Update starts a new 0.2 s turn toward 0 or 180 degrees or advances the
 * current one, then squawks when the timer runs out.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class BirdinNestBehavior : MonoBehaviour
{
	public AudioSource audioSource;

	public AudioClip[] audioClips;

	private bool isRotating;

	private float rotTarget;

	private float rotSource;

	private float curRotation;

	private float rotStartTime;

	private float rotTimeLength;

	private GameObject playerObj;

	private _playerControl_Script playerControlScript;

	public Animator birdAnimation;

	private bool isSquawking;

	public branchController_Script branchControlScript;

	private float nextSquawkTime;

	public Transform birdTransform;

	public BirdinNestBehavior()
	{
		this.rotTimeLength = 0.2f;
	}

	public virtual void Start()
	{
		if (this.audioSource)
		{
			this.audioSource.pitch = Random.Range(0.8f, 1.2f);
		}
		playerObj = GameObject.FindWithTag("Player");
		playerControlScript = (_playerControl_Script)playerObj.GetComponent(typeof(_playerControl_Script));
		// Starting idle at a random normalized time keeps several birds from animating in step.
		birdAnimation.Play("idle", 0, Random.value);
		isSquawking = false;
		curRotation = 0;
		StartSquawking();
	}

	public virtual void Update()
	{
		// A new turn starts as soon as the last one ends, so the facing is re-chosen every 0.2 s.
		// With player 350 and branch 10 the difference is 340, so the else-if runs and picks 0.
		// With player 20 and branch 10 the difference is 10, so this branch picks 180.
		if (!isRotating)
		{
			if (!(Mathf.Abs(playerControlScript.GetPlayerAngle() - branchControlScript.GetYRotation()) >= 180))
			{
				if (!(playerControlScript.GetPlayerAngle() <= branchControlScript.GetYRotation()))
				{
					rotTarget = 180;
				}
				else
				{
					rotTarget = 0;
				}
			}
			else if (!(playerControlScript.GetPlayerAngle() >= branchControlScript.GetYRotation()))
			{
				rotTarget = 180;
			}
			else
			{
				rotTarget = 0;
			}
			rotSource = curRotation;
			isRotating = true;
			rotStartTime = Time.time;
		}
		if (isRotating)
		{
			curRotation = Mathf.Lerp(rotSource, rotTarget, (Time.time - rotStartTime) / rotTimeLength);
			this.birdTransform.localRotation = Quaternion.Euler(0, curRotation, 0);
			if (!(Time.time - rotStartTime <= rotTimeLength))
			{
				curRotation = rotTarget;
				isRotating = false;
				this.birdTransform.localRotation = Quaternion.Euler(0, curRotation, 0);
			}
		}
		if (isSquawking && !(Time.time <= nextSquawkTime))
		{
			birdAnimation.SetTrigger("squawk");
			// Random.Range with int arguments excludes the upper bound, so only clips 0 and 1 are
			// chosen.
			this.audioSource.clip = audioClips[Random.Range(0, 2)];
			this.audioSource.Play();
			nextSquawkTime = Time.time + Random.Range(2.5f, 5.5f);
		}
	}

	public virtual void StartSquawking()
	{
		isSquawking = true;
		nextSquawkTime = Time.time + Random.Range(2.5f, 5.5f);
	}

	public virtual void StopSquawking()
	{
		isSquawking = false;
	}
}
