/*
 * Starts the linked nest bird squawking when the Player-tagged collider enters this trigger, and
 * stops it when that collider leaves.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class BirdinNestRangeTriggerBehavior : MonoBehaviour
{
	public BirdinNestBehavior birdInNestScript;

	public BirdinNestRangeTriggerBehavior() { }

	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			this.birdInNestScript.StartSquawking();
		}
	}

	public virtual void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			this.birdInNestScript.StopSquawking();
		}
	}
}
