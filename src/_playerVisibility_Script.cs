/*
 * Tells the player control script, found on this object's grandparent, when this renderer is no
 * longer seen by any camera. It reports only while the renderer is enabled, and Start assumes at
 * least two parents above.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class _playerVisibility_Script : MonoBehaviour
{
	private _playerControl_Script playerControlScript;

	public _playerVisibility_Script() { }

	public virtual void Start()
	{
		GameObject trunk = this.transform.parent.parent.gameObject;
		this.playerControlScript = (_playerControl_Script)trunk.GetComponent(typeof(_playerControl_Script));
	}

	public virtual void OnBecameVisible()
	{
	}

	public virtual void OnBecameInvisible()
	{
		if (GetComponent<Renderer>().enabled && this.gameObject)
		{
			this.playerControlScript.PlayerIsInvisible();
		}
	}
}
