/*
 * Jitters each bee plane by giving it a fresh random rotation every frame. It also gives the
 * nest's audio a random pitch between 0.7 and 1.3, so nests sound different.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class beesNestBehavior : MonoBehaviour
{
	public AudioSource audioSource;

	public Transform[] beePlanesTransform;

	private Vector3[] beePlaneRotations;

	private int i;

	private int j;

	private Vector3[] rotateVector;

	private int[] chargeValue;

	public beesNestBehavior() { }

	public virtual void Start()
	{
		if (this.audioSource)
		{
			this.audioSource.pitch = Random.Range(0.7f, 1.3f);
		}
	}

	public virtual void Update()
	{
		i = 0;
		while (i < beePlanesTransform.Length)
		{
			this.beePlanesTransform[i].localRotation = Random.rotation;
			i++;
		}
	}
}
