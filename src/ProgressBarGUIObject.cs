/*
 * Draws one bar as a border, a filler and an icon GUITexture under a single root transform, which
 * the controller drives through the setter methods. Awake records the filler's full x scale and
 * the border's alpha and starts the filler at zero width. It also moves the icon one z unit above
 * the root and the filler one unit below it. SetAlpha fades all three textures together from the
 * recorded alpha.
 */
using UnityEngine;

[System.Serializable]
public class ProgressBarGUIObject : MonoBehaviour
{
	
	private Color barColor;

	public GUITexture borderGUI;

	public GUITexture fillerGUI;

	public Transform fillerGUITransform;

	public GUITexture iconGUI;

	public Transform iconTransform;

	private float barWidth;

	private float barHeight;

	private float startAlpha;

	private float startScaleX;

	public ProgressBarGUIObject()
	{
		barWidth = 0.5f;
		barHeight = 0.05f;
	}

	public virtual void Awake()
	{
		startAlpha = borderGUI.color.a;
		startScaleX = fillerGUITransform.localScale.x;
		int tempScaleX = 0;
		Vector3 tempScale = fillerGUITransform.localScale;
		tempScale.x = tempScaleX;
		fillerGUITransform.localScale = tempScale;
		float tempPosZ = this.transform.position.z + 1;
		Vector3 tempPos = iconTransform.position;
		tempPos.z = tempPosZ;
		iconTransform.position = tempPos;
		tempPosZ = this.transform.position.z - 1;
		tempPos = fillerGUITransform.position;
		tempPos.z = tempPosZ;
		fillerGUITransform.position = tempPos;
	}

	public virtual void SetPercentage(float percentage)
	{
		// Written as a negated comparison so that a NaN percentage also ends up as 0.
		if (!(percentage >= 0))
		{
			percentage = 0f;
		}
		if (!(percentage <= 1f))
		{
			percentage = 1f;
		}
		float tempScaleX = startScaleX * percentage;
		Vector3 tempScale = fillerGUITransform.localScale;
		tempScale.x = tempScaleX;
		fillerGUITransform.localScale = tempScale;
		// Shifting the filler keeps its left edge fixed. For example, with startScaleX 1 and 0.5
		// progress, the width is 0.5 and x is -0.25, so the left edge stays at -0.5.
		float tempPosX = -0.5f * startScaleX * (1 - percentage);
		Vector3 tempPos = fillerGUITransform.localPosition;
		tempPos.x = tempPosX;
		fillerGUITransform.localPosition = tempPos;
	}

	public virtual void SetAlpha(float alphaPercentage)
	{
		// Mathf.Lerp clamps, so inputs of 0 or below keep startAlpha and inputs of 1 or above give
		// 0. All three parts share the border's starting alpha.
		float tempAlpha = Mathf.Lerp(startAlpha, 0f, alphaPercentage);
		Color tempColor = borderGUI.color;
		tempColor.a = tempAlpha;
		borderGUI.color = tempColor;
		tempAlpha = Mathf.Lerp(startAlpha, 0f, alphaPercentage);
		tempColor = fillerGUI.color;
		tempColor.a = tempAlpha;
		fillerGUI.color = tempColor;
		tempAlpha = Mathf.Lerp(startAlpha, 0f, alphaPercentage);
		tempColor = iconGUI.color;
		tempColor.a = tempAlpha;
		iconGUI.color = tempColor;
	}

	public virtual void SetColor(Color newColor)
	{
		// The filler is tinted halfway between gray and the requested color rather than taking the
		// color exactly.
		fillerGUI.color = Color.Lerp(Color.gray, newColor, 0.5f);
	}

	public virtual void SetPosition(Vector3 newPos)
	{
		this.transform.position = newPos;
	}

	public virtual void SetIcon(Texture newTexture)
	{
		iconGUI.texture = newTexture;
	}
}
