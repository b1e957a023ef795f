/*
 * Turns a set of child effects on or off together from one boolean: legacy emitters get their emit
 * flag set, particle systems are played or stopped, and light objects are activated or
 * deactivated.
 */
using System;
using UnityEngine;

[System.Serializable]
public class particleChildrenActivatorScript : MonoBehaviour
{
    public ParticleEmitter[] childParticleEmitters;
    public ParticleSystem[] childParticleSystems;
    public GameObject[] childLightSources;
		
    /// <summary>
    /// Shared loop counter, reset to zero before each of the three loops.
    /// </summary>
    private int i;
	
    public virtual void EmitParticles (bool emitBoolean)
    {
        i = 0;
        for (; i < childParticleEmitters.Length; i++)
            childParticleEmitters [i].emit = emitBoolean;
		
        i = 0;
        for (; i < childParticleSystems.Length; i++) {
            if (emitBoolean)
                childParticleSystems [i].Play ();
            else
                childParticleSystems [i].Stop ();	
        }
		
        i = 0;
        for (; i < childLightSources.Length; i++)
            childLightSources [i].SetActive (emitBoolean);
    }
}
