/*
 * Holds inspector-editable settings for one obstacle type, with no behavior of its own.
 */
using UnityEngine;

[System.Serializable]
public class Obstacle
{
	
	public string name;

	public float minimumHeight;

	public GameObject enemyObject;

	public bool createBetweenBranches;

	public float spacingRequired;
}
