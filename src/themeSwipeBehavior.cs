using UnityEngine;

[System.Serializable]
public class themeSwipeBehavior : MonoBehaviour 
{
	public TitleMenuOnScreenGUIBehavior titleScreenGUIScript;
	
	private Touch touch;
	private float touchStartX;
	private GUITexture thisGUITexture;
	private float minimumTouchLengthPercent = 0.25f;
	private float minimumTouchLenghPixels;
	
	public void Start()
	{
		thisGUITexture = GetComponent(typeof(GUITexture)) as GUITexture;
		// The swipe threshold is a quarter of the screen width, e.g. 270 pixels on a
		// 1080-pixel-wide screen.
		minimumTouchLenghPixels = ( minimumTouchLengthPercent * Screen.width );
	}
	
	public void Update()
	{
		//	if theres any touch
		if (Input.touchCount > 0)
		{
			touch = Input.GetTouch( 0 );
			
			//	first touch down on this gui
			if (  touch.phase == TouchPhase.Began
				 && thisGUITexture.HitTest(touch.position) == true )
			{
				// The start is recorded only when the touch begins on this texture; a release here
				// after a touch that began elsewhere is measured from the last start that was
				// stored.
				touchStartX = touch.position.x;
			}
			
			// The release must also land on the texture, so a swipe that leaves it does nothing.
			if (  touch.phase == TouchPhase.Ended
				 && thisGUITexture.HitTest(touch.position) == true )
			{
				//	if the swipe is long enough
				if ( Mathf.Abs( touch.position.x - touchStartX ) > minimumTouchLenghPixels )
				{
					//	going right
					if ( touchStartX > touch.position.x )
						titleScreenGUIScript.SwapThemeUp();
					//	going left
					else
						titleScreenGUIScript.SwapThemeDown();
				}
			}
			
		}
		//	or if only one mouse click - for testing
		else if ( Input.GetMouseButtonDown ( 0 ) && thisGUITexture.HitTest(Input.mousePosition) == true )
		{
			// Mouse handling mirrors the touch path and runs only when no finger is down.
			touchStartX = Input.mousePosition.x;
		}
		else if ( Input.GetMouseButtonUp ( 0 ) && thisGUITexture.HitTest(Input.mousePosition) == true )
		{
			//	if the swipe is long enough
			if ( Mathf.Abs( Input.mousePosition.x - touchStartX ) > minimumTouchLenghPixels )
			{
				//	going right
				if ( touchStartX > Input.mousePosition.x )
					titleScreenGUIScript.SwapThemeUp();
				//	going left
				else
					titleScreenGUIScript.SwapThemeDown();
			}
		}
	}
}
