/*
 * Moves a sprite from a start point to an end point over a set duration. It grows to maxScale at
 * the halfway time, shrinks back to zero, and then fires the finished event. Callers must call
 * Initialize before Play. Start adds a listener that destroys the object half a second after the
 * event.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class FoodAnimation : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer spriteRenderer;

    private Vector3 startPos;
    private Vector3 endPos;
    private float maxScale;
    private float totalDuration;

    private bool initialized;
    private bool started;

    public delegate void OnAnimationFinished();
    public event OnAnimationFinished animationListeners;

    private void Start()
    {
        // Start adds this after any listener subscribed right after Instantiate, so those
        // listeners run before the destroy is scheduled.
        this.animationListeners += DestroyAfterAnimation;

        transform.rotation = Quaternion.Euler(90, 0, 0);
        transform.position = startPos;
        transform.localScale = Vector3.zero;
    }

    private void DestroyAfterAnimation()
    {
        StopAllCoroutines();
        Destroy(gameObject, 0.5f);
    }

    public void Initialize(Sprite sprite, Vector3 startPos, Vector3 endPos, float maxScale = 3f, float totalDuration = 1f)
    {
        this.startPos = startPos;
        this.endPos = endPos;
        this.maxScale = maxScale;
        // A duration of zero or less becomes 0.01, so the progress divisions never divide by zero.
        this.totalDuration = (totalDuration > 0 ? totalDuration : 0.01f);

        spriteRenderer.sprite = sprite;
        initialized = true;
    }

    public void SubscribeAnimationFinished(OnAnimationFinished callback)
    {
        animationListeners += callback;
    }

    public void Play()
    {
        if (!initialized) return;
        // Play runs only once; later calls return without starting a second coroutine.
        if (started) return;
        started = true;

        StartCoroutine(ProcessAnimation(totalDuration));
    }

    private IEnumerator ProcessAnimation(float timeLeft)
    {
        timeLeft = Mathf.Max(0f, timeLeft - Time.deltaTime);

        float positionProgress = (totalDuration - timeLeft) / totalDuration;
        transform.position = startPos + (endPos - startPos) * positionProgress;
        // The scale follows a tent curve over time. With a duration of 1 and 0.25 s left, scale
        // progress is 1 - 0.25/0.5 = 0.5 and position progress is 0.75.
        float scaleProgress = 1f - Mathf.Abs(timeLeft - totalDuration * 0.5f) / (totalDuration * 0.5f);
        transform.localScale = new Vector3(maxScale, maxScale, maxScale) * scaleProgress;

        // Mathf.Max clamps the last step to exactly 0, so this equality test does end the loop.
        if (timeLeft == 0)
        {
            animationListeners();
            yield return null;
        }
        else
        {
            yield return new WaitForEndOfFrame();
            // Yielding the nested coroutine runs the next step after the frame ends, so there is
            // one step per frame until the time runs out.
            yield return ProcessAnimation(timeLeft);
        }
    }
}
