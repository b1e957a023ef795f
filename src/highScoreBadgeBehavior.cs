/*
 * Animates a high-score badge like a stamp. Activate plays the stamp sound and starts a timer.
 * After a 2 second pause, Update slides and shrinks the badge over 0.3 s, from an offset position
 * at 1.5 times its width into the pose it had at Start. Then a highlight grows to 1.5 times its
 * size and fades out over another 0.3 s, ending fully transparent. Start must run before Activate,
 * because Start records that end pose.
 */
using UnityEngine;

[System.Serializable]
public class highScoreBadgeBehavior : MonoBehaviour {

	private Transform thisTransform;
	
	private float startTime;
	private Vector3 endPosition;
	private Vector3 startPosition = new Vector3(-0.5f,-0.08f,10000);
	
	public AudioSource stampSoundEffect;

	private Vector3 endScale;
	private Vector3 startScale = new Vector3(1.5f,1,1);
	
	private bool isAnimating;
	private bool isHighlightAnimating;
	
	private float animationLength = 0.3f;
	
	private float pauseLength = 2f;

	public Transform highlightTransform;
	public GUITexture highlightGUITexture;

	// Use this for initialization
	public virtual void  Start (){
		thisTransform = transform;
		endPosition = thisTransform.position;
		endScale = thisTransform.localScale;
		
		isAnimating = false;
		isHighlightAnimating = false;
	}
	
	// pubic functions
	public virtual void Activate (){
		startTime = Time.time;
		isAnimating = true;
		isHighlightAnimating = false;
		stampSoundEffect.Play();
	}
	
	// Update is called once per frame
	public virtual void Update (){
		if (isAnimating) {
			// During the pause t is negative and Lerp clamps it to 0, so the badge waits at
			// startPosition. For example, 2.15 s after Activate t is 0.5 and the badge is halfway.
			thisTransform.position = Vector3.Lerp(startPosition, endPosition, ((Time.time - startTime - pauseLength) / animationLength));
			thisTransform.localScale = Vector3.Lerp(startScale, endScale, ((Time.time - startTime - pauseLength) / animationLength));
			
			if (Time.time - startTime - pauseLength > animationLength) {
				isAnimating = false;
				thisTransform.position = endPosition;
				thisTransform.localScale = endScale;
				
				isHighlightAnimating = true;
			}
		}
		
		if (isHighlightAnimating) {
			// This uses the same start time, so the highlight begins 2.3 s after Activate and ends
			// at 2.6 s.
			highlightTransform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1.5f, 1.5f, 1), ((Time.time - startTime - pauseLength - animationLength) / animationLength));
			
			var alpha = Mathf.Lerp(1f, 0, (Time.time - startTime - pauseLength - animationLength) / animationLength);
			var oldColor = highlightGUITexture.color;
			oldColor.a = alpha;
			highlightGUITexture.color = oldColor;

			if (Time.time - startTime - pauseLength - animationLength > animationLength) {
				var i = 0;
				Color j = highlightGUITexture.color;
				j.a = i;
				highlightGUITexture.color = j;
				isHighlightAnimating = false;
			}
		}
	}
}
