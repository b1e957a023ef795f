/*
 * Keeps a vertical stack of timed bars, spacing them barSpacing apart from startPosition, either
 * upward or downward. CreateProgressBar spawns the prefab at the next free slot and appends the
 * bar. Each frame, Update fills every bar by elapsed time, fades it once its time is up, and
 * removes it after a further animationLength. When a bar is removed, the bars after it slide down
 * into the freed slot. The destroy methods remove bars and repack the stack the same way.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ProgressBarController : MonoBehaviour
{
	
	public Vector3 startPosition;

	public float barSpacing;

	public bool stackUpWards;

	private float animationLength;

	/// <summary>
	/// The list order matches the stacking order: index n sits n * barSpacing away from
	/// startPosition.
	/// </summary>
	private Array progressBarsArray;

	public GameObject progressBarGUIObjectPrefab;

	private ProgressBar tempProgressBar;

	private int i;

	private bool removedOne;

	private Vector3 curPosition;

	public ProgressBarController()
	{
		barSpacing = 0.1f;
		stackUpWards = true;
		animationLength = 0.2f;
	}

	public virtual void Awake()
	{
		progressBarsArray = new Array();
	}

	public virtual void Update()
	{
		removedOne = false;
		// curPosition moves forward only for bars that stay, so it always holds the slot the next
		// surviving bar should occupy.
		curPosition = startPosition;
		i = 0;
		while (i < progressBarsArray.length)
		{
			tempProgressBar = (ProgressBar)progressBarsArray[i];
			tempProgressBar.progressBarGUIObject.SetPercentage((Time.time - tempProgressBar.startTime) / tempProgressBar.timeLength);
			// The value is negative until timeLength has passed, and SetAlpha's Lerp clamps it, so
			// the bar stays at full alpha until then and fades over the next 0.2 s.
			tempProgressBar.progressBarGUIObject.SetAlpha((Time.time - tempProgressBar.startTime - tempProgressBar.timeLength) / animationLength);
			// Only bars after a removed one need to move. Those before it are already in place.
			if (removedOne)
			{
				tempProgressBar.barPosition = curPosition;
				tempProgressBar.progressBarGUIObject.SetPosition(curPosition);
			}
			if (Time.time - tempProgressBar.startTime - tempProgressBar.timeLength > animationLength)
			{
				if (tempProgressBar.objectToNotify)
				{
					// The named method gets an empty string as its argument. DontRequireReceiver
					// keeps a missing method from logging an error.
					tempProgressBar.objectToNotify.SendMessage(tempProgressBar.functionToCall, string.Empty, SendMessageOptions.DontRequireReceiver);
				}
				Destroy(tempProgressBar.progressBarGameObject);
				progressBarsArray.RemoveAt(i);
				removedOne = true;
				// Stepping back counters the i++ below, so the element that slid into index i is
				// processed in the same frame.
				i--;
			}
			else if (stackUpWards)
			{
				curPosition.y += barSpacing;
			}
			else
			{
				curPosition.y -= barSpacing;
			}
			i++;
		}
	}

	public virtual ProgressBar CreateProgressBar(Color newBarColor, bool newIsTimer, float newTimeLength, GameObject newObjectToNotify, string newFunctionToCall, Texture iconTexture)
	{
		ProgressBar newProgressBar = new ProgressBar();
		newProgressBar.startTime = Time.time;
		if (newTimeLength > 0)
		{
			newProgressBar.timeLength = newTimeLength;
		}
		newProgressBar.barColor = newBarColor;
		newProgressBar.isTimer = newIsTimer;
		newProgressBar.barPosition = startPosition;
		if (stackUpWards)
		{
			// The slot comes from the current count. For example, with two bars and spacing 0.1,
			// the new bar goes 0.2 above startPosition.
			newProgressBar.barPosition.y += progressBarsArray.length * barSpacing;
		}
		else
		{
			newProgressBar.barPosition.y -= progressBarsArray.length * barSpacing;
		}
		if (newObjectToNotify)
		{
			newProgressBar.objectToNotify = newObjectToNotify;
		}
		newProgressBar.functionToCall = newFunctionToCall;
		newProgressBar.progressBarGameObject = (GameObject)Instantiate(progressBarGUIObjectPrefab, newProgressBar.barPosition, Quaternion.identity);
		newProgressBar.progressBarGUIObject = (ProgressBarGUIObject)newProgressBar.progressBarGameObject.GetComponent(typeof(ProgressBarGUIObject));
		newProgressBar.progressBarGUIObject.SetColor(newBarColor);
		newProgressBar.progressBarGUIObject.SetIcon(iconTexture);
		progressBarsArray.Push(newProgressBar);
		return newProgressBar;
	}

	/// <summary>
	/// Destroys every bar at once without sending any callbacks.
	/// </summary>
	public virtual void KillProgressBars()
	{
		i = 0;
		while (i < progressBarsArray.length)
		{
			tempProgressBar = (ProgressBar)progressBarsArray[i];
			Destroy(tempProgressBar.progressBarGameObject);
			i++;
		}
		progressBarsArray.Clear();
	}

	/// <summary>
	/// Removes the matching bar without a callback and moves every later bar into the slot vacated
	/// before it, using the same repacking walk as Update.
	/// </summary>
	public virtual void DestroyProgressBar(ProgressBar barToDestroy)
	{
		ProgressBar pBarObject = null;
		bool removedOne = false;
		Vector3 barPosition = startPosition;
		int i = 0;
		while (i < progressBarsArray.length)
		{
			pBarObject = (ProgressBar)progressBarsArray[i];
			if (removedOne)
			{
				pBarObject.barPosition = barPosition;
				pBarObject.progressBarGUIObject.SetPosition(barPosition);
			}
			if (pBarObject == barToDestroy)
			{
				Destroy(pBarObject.progressBarGameObject);
				progressBarsArray.RemoveAt(i);
				removedOne = true;
				i--;
			}
			else if (stackUpWards)
			{
				barPosition.y += barSpacing;
			}
			else
			{
				barPosition.y -= barSpacing;
			}
			i++;
		}
	}

	/// <summary>
	/// Recomputes each bar's y from its index alone, for example index 3 with spacing 0.1 gives
	/// startPosition.y ± 0.3, leaving x and z as they were.
	/// </summary>
	public virtual void ReStackBars()
	{
		ProgressBar pBarObject = null;
		int i = 0;
		while (i < progressBarsArray.length)
		{
			pBarObject = (ProgressBar)progressBarsArray[i];
			if (stackUpWards)
			{
				pBarObject.barPosition.y = startPosition.y + i * barSpacing;
			}
			else
			{
				pBarObject.barPosition.y = startPosition.y - i * barSpacing;
			}
			pBarObject.progressBarGUIObject.SetPosition(pBarObject.barPosition);
			i++;
		}
	}

	/// <summary>
	/// Does the same removal as DestroyProgressBar first, so the count is already lower when the
	/// new bar is created and it lands in the freed end slot.
	/// </summary>
	public virtual ProgressBar DestroyAndCreateProgressBar(ProgressBar barToDestroy, Color newBarColor, bool newIsTimer, float newTimeLength, GameObject newObjectToNotify, string newFunctionToCall, Texture iconTexture)
	{
		ProgressBar pBarObject = null;
		bool removedOne = false;
		Vector3 barPosition = startPosition;
		int i = 0;
		while (i < progressBarsArray.length)
		{
			pBarObject = (ProgressBar)progressBarsArray[i];
			if (removedOne)
			{
				pBarObject.barPosition = barPosition;
				pBarObject.progressBarGUIObject.SetPosition(barPosition);
			}
			if (pBarObject == barToDestroy)
			{
				Destroy(pBarObject.progressBarGameObject);
				progressBarsArray.RemoveAt(i);
				removedOne = true;
				i--;
			}
			else if (stackUpWards)
			{
				barPosition.y += barSpacing;
			}
			else
			{
				barPosition.y -= barSpacing;
			}
			i++;
		}
		return CreateProgressBar(newBarColor, newIsTimer, newTimeLength, newObjectToNotify, newFunctionToCall, iconTexture);
	}
}
