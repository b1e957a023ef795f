/*
 * Groups the materials, detail prefabs and skybox for one visual theme as inspector-editable data
 * with no behavior.
 */
using UnityEngine;

[System.Serializable]
public class Theme
{
	
	public string name;

	public Material[] treeSectionMaterial;

	public Material liteTreeTopLeafMaterial;

	public Material[] branchBarkMaterial;

	public Material[] branchLeafBallMaterial;

	public Material[] branchLeafParticleMaterial;

	public Material environmentalParticleMaterial;

	public GameObject[] levelDetailObject;

	public Material themeSkybox;
}
