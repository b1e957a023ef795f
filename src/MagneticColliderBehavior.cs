/*
 * Hands every Nut-tagged collider that enters this trigger to the Player's control script for
 * attraction. Start looks the Player up by tag, so one must exist.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class MagneticColliderBehavior : MonoBehaviour
{
	private _playerControl_Script playerScript;

	public MagneticColliderBehavior() { }

	public virtual void Start()
	{
		GameObject playerObj = GameObject.FindWithTag("Player");
		playerScript = (_playerControl_Script)playerObj.GetComponent(typeof(_playerControl_Script));
	}

	public virtual void Update()
	{
	}

	public virtual void OnTriggerEnter(Collider hit)
	{
		if (hit.transform.tag == "Nut")
		{
			playerScript.AddNutToAttract(hit.gameObject);
		}
	}
}
