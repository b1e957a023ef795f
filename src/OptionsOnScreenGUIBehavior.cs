/*
 * Mirrors three stored preferences on the options screen and writes them back when a switch
 * changes. Start reads "right_handed", "sound_effects_on" and "music_on" to set each switch, the
 * hand-side description and the forest audio mute, which is set nowhere else. Each Switch method
 * writes 1 or 0, updates its switch, and the sound and music ones broadcast SetVolume to every
 * scene object so any component with that method can react.
 */
using UnityEngine;

[System.Serializable]
public class OptionsOnScreenGUIBehavior : MonoBehaviour 
{
    public AudioSource forestAudioSource;
    public GUITexture rightHandedSwitchGUITexture;
    public GUITexture soundFXSwitchGUITexture;
    public GUITexture musicSwitchGUITexture;
    public GUIText rightHandedDescText;
    public GUITexture backButton;
	public TitleMenuOnScreenGUIBehavior menuControllerScript;
    public EvSwitch rightHandedSwitch, soundFXSwitch, musicSwitch;
    private bool rightHanded, soundFXOn, musicOn;
    
    private Touch touch;
    
    public void Start ()
    {
        // set up right-handed switch
        if ( PlayerPrefs.GetInt( "right_handed" ) > 0 ) {
            rightHandedSwitch.SetValue(true);
            rightHandedDescText.text = "Power-up button will be\non right side of screen";
        }
        else {
            rightHandedSwitch.SetValue(false);
            rightHandedDescText.text = "Power-up button will be\non left side of screen";
        }
        
        // set up sound fx switch
        if ( PlayerPrefs.GetInt( "sound_effects_on" ) == 1) {
            soundFXSwitch.SetValue( true );
            forestAudioSource.mute = false;
        }
        else {
            soundFXSwitch.SetValue( false );
            forestAudioSource.mute = true;
        }
        
        // set up music switch
        if ( PlayerPrefs.GetInt( "music_on" ) == 1) {
            musicSwitch.SetValue( true );
        }
        else {
            musicSwitch.SetValue( false );
        }
    }
    
    public void Update()
    {
    }
    
    public void SwitchRightHanded( bool newValue )
    {
        // write value to player prefs
        if ( newValue ) {
            PlayerPrefs.SetInt ( "right_handed" , 1 );
            rightHandedDescText.text = "Power-up button will be\non right side of screen";
        }
        else {
            PlayerPrefs.SetInt ( "right_handed" , 0 );
            rightHandedDescText.text = "Power-up button will be\non left side of screen";
        }
        rightHandedSwitch.SetValue( newValue );
    }
    
    public void SwitchSoundFX( bool newValue )
    {
        // write value to player prefs
        if ( newValue ) { PlayerPrefs.SetInt ( "sound_effects_on" , 1 ); }
        else { PlayerPrefs.SetInt ( "sound_effects_on" , 0 ); }
        
        soundFXSwitch.SetValue( newValue );
            
        // refresh all preloaded sounds
        GameObject[] gos;
        
        // Every active GameObject gets the message, and DontRequireReceiver stops objects without
        // a SetVolume method from raising an error.
        gos = FindObjectsOfType ( typeof(GameObject)) as GameObject[];
        foreach ( GameObject go in gos )
            go.SendMessage( "SetVolume" , SendMessageOptions.DontRequireReceiver );
    }
    
    public void SwitchMusic( bool newValue )
    {
        // write value to player prefs
        if ( newValue ) { PlayerPrefs.SetInt ( "music_on" , 1 ); }
        else { PlayerPrefs.SetInt ( "music_on" , 0 ); }
        
        musicSwitch.SetValue( newValue );
            
        // refresh all preloaded sounds
        GameObject[] gos;
        
        // Same broadcast as SwitchSoundFX, so one SetVolume handler covers both settings.
        gos = FindObjectsOfType ( typeof(GameObject)) as GameObject[];
        foreach ( GameObject go in gos )
            go.SendMessage( "SetVolume" , SendMessageOptions.DontRequireReceiver );
    }
}
