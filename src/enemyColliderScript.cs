/*
 * Destroying this object also destroys the linked parent object, so both disappear together.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class enemyColliderScript : MonoBehaviour
{
	public GameObject parentGameObject;

	public enemyColliderScript() { }

	public virtual void OnDestroy()
	{
		Destroy(parentGameObject);
	}
}
