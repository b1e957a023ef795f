/*
 * Holds the state of one stacked bar: its timing, color, position, callback target and the GUI
 * object spawned for it.
 */
using UnityEngine;

[System.Serializable]
public class ProgressBar
{
	
	public float startTime;

	public float timeLength;

	public Color barColor;

	public bool isTimer;

	public Vector3 barPosition;

	public GameObject objectToNotify;

	public string functionToCall;

	public ProgressBarGUIObject progressBarGUIObject;

	public GameObject progressBarGameObject;
}
