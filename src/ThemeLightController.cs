/*
 * Lights the scene according to the saved theme. Awake caches the main and ambient light settings,
 * then UpdateTheme either restores them or applies storm colours. In the storm theme, Update runs
 * a flash cycle that CalculateNextFlash schedules. During each flash window the lightning light
 * replaces the main light and thunder plays; after the window the main light returns and the next
 * flash is scheduled.
 */
using UnityEngine;

[System.Serializable]
public class ThemeLightController : MonoBehaviour {
	public Light mainLightControl;
	public GameObject lightningLightObject;
	private Light lightningLightControl;
	/// <summary>
	/// This theme number, read from PlayerPrefs, selects the storm lighting.
	/// </summary>
	private int thunderstormTheme = 3;
	private int currentTheme;
	
	private Color mainLightStartColor;
	private float mainLightStartIntensity;
	
	private Color startAmbientLight;
	
	private float lightningStartTime;
	private float lightningLength;
	
	public bool titleScreen = false;
	
	public Color fillColor;
	public float fillIntensity;
	public Color lightningColor;
	public float lightningIntensity;
	public Color ambientStormLight;
	
	public ThunderAudioSourceController thunderAudioController;
	
	public virtual void Awake() {
		
		lightningLightControl = (Light)lightningLightObject.GetComponent(typeof(Light));
		lightningLightControl.enabled = false;
		lightningLightControl.color = lightningColor;
		lightningLightControl.intensity = lightningIntensity;
		
		mainLightStartColor = mainLightControl.color;
		mainLightStartIntensity = mainLightControl.intensity;
		
		startAmbientLight = RenderSettings.ambientLight;
		
		// This call must follow the caching above so that a non-storm theme restores the scene's
		// original values.
		UpdateTheme();
	}
	
	public virtual void Update () {
		if(currentTheme == thunderstormTheme) {
			if(Time.time > lightningStartTime) {				
				
				if(Time.time < lightningStartTime + lightningLength) {
					mainLightControl.enabled = false;
					lightningLightControl.enabled = true;
					// This runs on every frame of the flash, but the thunder controller starts a
					// clip only when none is playing.
					thunderAudioController.PlayThunder();
				} else if(Time.time > lightningStartTime + lightningLength) {
					lightningLightControl.enabled = false;
					mainLightControl.enabled = true;
					
					CalculateNextFlash();
				}
				
			} 	
		}
	}
	
	/// <summary>
	/// This can be called again after the saved theme changes, and it switches the lighting either
	/// way.
	/// </summary>
	public virtual void UpdateTheme() {
		currentTheme = PlayerPrefs.GetInt("theme");
		
		if(currentTheme != thunderstormTheme) {
			lightningLightControl.enabled = false;
			mainLightControl.enabled = true;
			mainLightControl.color = mainLightStartColor;
			mainLightControl.intensity = mainLightStartIntensity;
			RenderSettings.ambientLight = startAmbientLight;
		} else {
			mainLightControl.color = fillColor;
			mainLightControl.intensity = fillIntensity;
			mainLightControl.enabled = true;
			RenderSettings.ambientLight = ambientStormLight;
			CalculateNextFlash();
		}
	}
	
	public virtual void CalculateNextFlash() {
		lightningLightControl.enabled = false;
		// The next flash starts 0.5 to 5.5 s from now and lasts 0.1 to 0.6 s. For example, random
		// values 0.2 and 0.4 give a start 1.5 s ahead and a 0.3 s flash.
		lightningStartTime = Time.time + 0.5f + Random.value*5.0f;
		lightningLength = 0.1f + Random.value*0.5f;
		
		if(!titleScreen) {
			// On the title screen the local yaw is kept between -90 and 90 degrees; otherwise the
			// flash can point in any world direction.
			lightningLightObject.transform.rotation = Quaternion.Euler(0, Random.value*360, 0);
		} else {
			lightningLightObject.transform.localRotation = Quaternion.Euler(0, -90.0f + Random.value*180.0f, 0);
		}
	}
}
