/*
 * Keeps the current height and nut count and pushes both to the text script whenever either
 * changes, so one setter never blanks the other's value.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class _onScreenGUI_Behavior : MonoBehaviour
{
	public HeightAndNutsBehavior heightAndNutsTextScript;

	public _levelControl_Script levelControlScript;

	private bool flashNuts;

	private int heightValue;

	private int oldHeightValue;

	private int tempHeightValue;

	private float heightChangeStartTime;

	private float heightChangeDuration;

	private int nutsValue;

	public _onScreenGUI_Behavior()
	{
		heightChangeDuration = 0.35f;
	}

	public virtual void Start()
	{
		heightValue = oldHeightValue = 0;
		heightChangeStartTime = 0;
	}

	public virtual void Update()
	{
	}

	public virtual void SetHeight(float newHeight)
	{
		// The height is rounded to a whole number; for example, 12.6 becomes 13.
		heightValue = Mathf.RoundToInt(newHeight);
		heightAndNutsTextScript.SetHeightAndNuts(heightValue, nutsValue);
	}

	public virtual void SetNuts(int numNuts)
	{
		nutsValue = numNuts;
		heightAndNutsTextScript.SetHeightAndNuts(heightValue, nutsValue);
		// A zero or negative nut count turns flashing on, and any positive count turns it off.
		if (nutsValue > 0)
		{
			heightAndNutsTextScript.FlashNuts(false);
		}
		else
		{
			heightAndNutsTextScript.FlashNuts(true);
		}
	}
}
