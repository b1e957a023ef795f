/*
 * Spins a nut at 180 degrees per second and changes its look for a special mode. SetSpecialMode
 * sets the nut material, the halo, the lightning sphere and the invincible particles together, and
 * it stores the mode name that GetSpecialMode returns.
 */
using UnityEngine;

[System.Serializable]
public class nutBehavior_Script : MonoBehaviour {
	
	private Transform thisTransform;
	private float yRot;
	private float rotationSpeed = 180.0f;
	
	private string specialModeNut;
	public GameObject haloObject;
	public Material defaultMaterial;
	public Material defaultHaloMaterial;
	public Material blueShieldMaterial;
	public Material blueHaloMaterial;
	public Material redShieldMaterial;
	public Material redHaloMaterial;
	public Material invincibleMaterial;
	public particleChildrenActivatorScript invincibleParticles;
	public Material lightningMaterial;
	public GameObject lightningSphere;
	
	public virtual void Start(){
		yRot = 0;
		thisTransform = this.transform;
	}

	public virtual void Update() {
		yRot += rotationSpeed * Time.deltaTime;
		thisTransform.rotation = Quaternion.Euler(
			0,
			yRot,
			0
		);
	}
	
	/// <summary>
	/// Only four names are recognised, and the match is case-sensitive. Any other value, including
	/// an empty string, restores the default look and stores an empty mode.
	/// </summary>
	public virtual void SetSpecialMode(string modeName) {
		specialModeNut = modeName;
		if(modeName == "BLUESHIELD") {
			GetComponent<Renderer>().material = blueShieldMaterial;
			// The shield modes show the halo with a matching colour; invincible and lightning hide
			// it.
			haloObject.SetActive(true);
			lightningSphere.SetActive(false);
			haloObject.GetComponent<Renderer>().material = blueHaloMaterial;
			invincibleParticles.EmitParticles(false);
		} else if(modeName == "REDSHIELD") {
			GetComponent<Renderer>().material = redShieldMaterial;
			haloObject.SetActive(true);
			lightningSphere.SetActive(false);
			haloObject.GetComponent<Renderer>().material = redHaloMaterial;
			invincibleParticles.EmitParticles(false);
		} else if(modeName == "INVINCIBLE") {
			GetComponent<Renderer>().material = invincibleMaterial;
			haloObject.SetActive(false);
			lightningSphere.SetActive(false);
			invincibleParticles.EmitParticles(true);
		} else if(modeName == "LIGHTNING") {
			GetComponent<Renderer>().material = lightningMaterial;
			haloObject.SetActive(false);
			// Of all the modes, only lightning shows the sphere.
			lightningSphere.SetActive(true);
			invincibleParticles.EmitParticles(false);
		} else {
			specialModeNut = string.Empty;
			GetComponent<Renderer>().material = defaultMaterial;
			haloObject.SetActive(true);
			lightningSphere.SetActive(false);
			haloObject.GetComponent<Renderer>().material = defaultHaloMaterial;
			invincibleParticles.EmitParticles(false);
		}
	}
	
	public virtual string GetSpecialMode() {
		return specialModeNut;
	}	

}
