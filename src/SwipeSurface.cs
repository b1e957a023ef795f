/*
 * Moves a transform between a fixed list of local positions in response to horizontal swipes that
 * start on a GUITexture. While a touch or mouse drag is in progress, Update places the transform a
 * fraction of the way toward the neighbouring position on the side the finger is heading. When the
 * drag ends or leaves the screen, ProcessFinishedSwipe picks the next, previous or same index and
 * Update eases the transform there over swipeTimeLength, then sends that index as ProcessSwipe to
 * GameObjectToNotifyOfSwipe. Input is ignored while animating or after Disable.
 */
using UnityEngine;

[System.Serializable]
public class SwipeSurface : MonoBehaviour
{
    //the GUITexture surface that will listen for finger swipes
    public GUITexture guiSurface;

    //the transform that will move as a result of the fingers
    public Transform transformToMove;

    //an array of the positions that transformToMove can occupy
    public Vector3[] positions;

    public bool swipeHorizontal = true;

    private Touch touch;
    private float touchStartX;

    /// <summary>
    /// Both percentages are fractions of Screen.width: on a 1000 px screen a swipe must cover at
    /// least 250 px to change index, and a full-width drag moves the transform 40% of the way to
    /// the neighbour.
    /// </summary>
    public float minimumSwipeLengthPercent = 0.25f;
    public float fullScreenSwipeMovesTransformHowMuchPercent = 0.4f;

    /// <summary>
    /// Measured with Time.time, so the snap animation follows Time.timeScale.
    /// </summary>
    public float swipeTimeLength = 0.2f;
    private float startTime;

    private bool isSwiping;
    private bool isAnimating;

    /// <summary>
    /// currentIndex changes only when an animation finishes or SetIndex is called; drags move the
    /// transform without changing it.
    /// </summary>
    private int currentIndex;
    private Vector3 targetPosition;
    private int targetIndex;

    private bool isEnabled;

    public GameObject GameObjectToNotifyOfSwipe;

    public virtual void Awake()
    {
        isAnimating = false;
        isSwiping = false;

        // Interpolation and extrapolation in GetPositionByIndex need two points; only this
        // component is destroyed, the GameObject stays.
        if (positions.Length < 2)
        {
            Debug.Log("There need to be at least two positions for the transform! Removing Swipe Script.");
            Destroy(this);
            return;
        }

        SetIndex(0);
        isEnabled = true;
    }

    public virtual void Update()
    {
        if (isAnimating)
        {
            // Lerping from the current position each frame with a growing t gives an ease-out that
            // lands on the target once t reaches 1.
            transformToMove.localPosition = Vector3.Lerp(transformToMove.localPosition, targetPosition, (Time.time - startTime) / swipeTimeLength);

            if (Time.time - startTime > swipeTimeLength) //we're at the end of the swipe animation
            {
                isAnimating = false;
                // The transform is snapped to the stored position before currentIndex is updated
                // and the receiver notified, so receivers see the final index.
                transformToMove.localPosition = positions[targetIndex];
                currentIndex = targetIndex;
				
                GameObjectToNotifyOfSwipe.SendMessage("ProcessSwipe", currentIndex, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            if (isEnabled)
            {
                //we're on a device that supports touches
                if (Input.touchCount > 0)
                {
                    // Only the first touch is tracked.
                    touch = Input.GetTouch(0);

                    if (touch.phase == TouchPhase.Began)
                    {
                        if (guiSurface.HitTest(touch.position))
                        {
                            isSwiping = true;
                            touchStartX = touch.position.x;
                        }
                    }

                    if (touch.phase == TouchPhase.Moved)
                    {
                        if (isSwiping)
                        {
                            // A drag that reaches the left or right screen edge ends the swipe as
                            // if released there.
                            if ((touch.position.x > 0) && (touch.position.x < Screen.width))
                            {
                                SetTransformPositionByPixels(touch.position.x - touchStartX);
                            }
                            else
                            {
                                isSwiping = false;
                                ProcessFinishedSwipe(touch.position.x - touchStartX);
                            }
                        }
                    }

                    if (touch.phase == TouchPhase.Ended)
                    {
                        if (isSwiping)
                        {
                            isSwiping = false;
                            ProcessFinishedSwipe(touch.position.x - touchStartX);
                        }
                    }
                }
                else //we're on a device that supports mouse clicks
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        if (guiSurface.HitTest(Input.mousePosition))
                        {
                            isSwiping = true;
                            touchStartX = Input.mousePosition.x;
                        }
                    }

                    // Checked before the drag branch so the release frame finishes the swipe
                    // instead of moving the transform again.
                    if (Input.GetMouseButtonUp(0))
                    {
                        if (isSwiping)
                        {
                            isSwiping = false;
                            ProcessFinishedSwipe(Input.mousePosition.x - touchStartX);
                        }
                    }
                    else
                    {
                        if (isSwiping)
                        {
                            if ((Input.mousePosition.x > 0) && (Input.mousePosition.x < Screen.width))
                                SetTransformPositionByPixels(Input.mousePosition.x - touchStartX);
                            else
                            {
                                isSwiping = false;
                                ProcessFinishedSwipe(Input.mousePosition.x - touchStartX);
                            }
                        }
                    }
                }
            }
        }
    }

    public virtual void SetIndex(int newIndex)
    {
        currentIndex = newIndex;
        transformToMove.localPosition = positions[currentIndex];
    }

    private Vector3 position1;
    private Vector3 position2;

    public virtual void SetTransformPositionByPixels(float pixelDistance)
    {
        //determining if they were swiping to the right or to the left.
        if (pixelDistance > 0)
        {
            // A positive distance (rightward) heads toward index + 1, otherwise toward index - 1;
            // at zero distance the fraction below is zero, so the choice has no effect.
            position1 = GetPositionByIndex(currentIndex);
            position2 = GetPositionByIndex(currentIndex + 1);
        }
        else
        {
            position1 = GetPositionByIndex(currentIndex);
            position2 = GetPositionByIndex(currentIndex - 1);
        }

        //we start at position1, and then move some percentage of the way towards position2 using a fraction of the swipe surface's pixels
        pixelDistance = Mathf.Abs(pixelDistance);
        // Example: Screen.width 1000, a 500 px drag and the default 0.4 give 0.5 x 0.4 = 0.2 of
        // the way from position1 to position2.
        transformToMove.localPosition = position1 + ((pixelDistance / Screen.width) * fullScreenSwipeMovesTransformHowMuchPercent) * (position2 - position1);
    }

    /// <summary>
    /// Indexes outside the array are extrapolated along the end segment, so dragging past the first
    /// or last position still moves the transform outward; with positions (0,0,0), (10,0,0),
    /// (20,0,0), index 4 gives (40,0,0) and index -1 gives (-10,0,0).
    /// </summary>
    public virtual Vector3 GetPositionByIndex(int theIndex)
    {
        if ((theIndex >= 0) && (theIndex <= (positions.Length - 1)))
        {
            return positions[theIndex];
        }
        else
        {
            if (theIndex >= 0)
            {
                //extrapolating position for indexes past the end index
                return positions[positions.Length - 1] + ((theIndex - (positions.Length - 1)) *
                    (positions[positions.Length - 1] - positions[positions.Length - 2]));
            }
            else
            {
                //extrapolating position for indexes before the first index
                return positions[0] + (theIndex * (positions[1] - positions[0]));
            }
        }
    }

    public virtual void ProcessFinishedSwipe(float pixelDistance)
    {
        // Swipes shorter than the threshold, and swipes past either end, keep the current index;
        // the transform still animates back and ProcessSwipe is still sent with the unchanged
        // index.
        if ((Mathf.Abs(pixelDistance) / Screen.width) >= minimumSwipeLengthPercent)
        {
            if (pixelDistance > 0)
            {
                if (currentIndex < (positions.Length - 1))
                    targetIndex = currentIndex + 1;
                else
                    targetIndex = currentIndex;
            }
            else
            {
                if (currentIndex > 0)
                    targetIndex = currentIndex - 1;
                else
                    targetIndex = currentIndex;
            }
        }
        else
        {
            targetIndex = currentIndex;
        }

        isAnimating = true;
        startTime = Time.time;
        targetPosition = positions[targetIndex];
    }

    /// <summary>
    /// Enable and Disable gate only new input; an animation already running still completes and
    /// notifies.
    /// </summary>
    public virtual void Enable()
    {
        isEnabled = true;
    }

    public virtual void Disable()
    {
        isEnabled = false;
    }
}
