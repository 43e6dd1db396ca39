/*
 * Marks a food pickup stop on the track. When the player car enters its trigger, OnCarArrived runs
 * once: it vibrates if enabled, triggers the pin animation and plays a food animation from the
 * waiting point toward the car point. The animation's finish callback marks the point picked,
 * releases the car's wait and advances the background progress layer. The pin is held at a fixed
 * 90-degree X rotation at Start and on every editor frame.
 */
using PathCreation;
using PathCreation.Examples;
using UnityEngine;

[ExecuteInEditMode]
public class PickUpPoint : MonoBehaviour
{
    [SerializeField]
    private Transform waitForCarPoint = null;
    [SerializeField]
    private Transform walkToCarPoint = null;
    [SerializeField]
    private Transform pickUpPin = null;
    [SerializeField]
    private SpriteRenderer foodIcon = null;
    [SerializeField]
    private Animator pinAnimator = null;

    /// <summary>
    /// Guards OnCarArrived so repeated trigger entries start the animation only once.
    /// </summary>
    private bool carArrived = false;
    private bool picked = false;
    /// <summary>
    /// The player car reads this to skip arrivals at points already picked.
    /// </summary>
    public bool Picked { get => picked; }

    public void SetFoodIcon(Sprite foodSprite)
    {
        // Reads the current sprite from GameController rather than the argument; ShowRequest
        // passes that same sprite.
        foodIcon.sprite = GameController.Instance.GetFoodSprite();
    }

    private void Start()
    {
        pickUpPin.transform.rotation = Quaternion.Euler(90, 0, 0);
    }

    public void OnCarArrived()
    {
            if (!carArrived)
            {
                if (GameController.Instance.VibrationOn)
                    Handheld.Vibrate();

                pinAnimator.SetTrigger("Reached");
                carArrived = true;

                // The animated food copies the current request's sprite and starts at the waiting
                // point.
                GameObject animatedFoodGO = Instantiate(GameController.Instance.AnimatedFoodPrefab, waitForCarPoint.transform.position, Quaternion.Euler(90, 0, 0));
                FoodAnimation animatedFood = animatedFoodGO.GetComponent<FoodAnimation>();
                // Subscribed before Play so the finish callback is in place before the animation
                // starts.
                animatedFood.SubscribeAnimationFinished(OnFoodPicked);
                animatedFood.Initialize(GameController.Instance.GetFoodSprite(), waitForCarPoint.position, walkToCarPoint.position, 3f, totalDuration: 1f);
                animatedFood.Play();
            }
    }

    /// <summary>
    /// Runs when the food animation finishes. The picked guard keeps the progress bar from
    /// advancing more than once for this point.
    /// </summary>
    private void OnFoodPicked()
    {
        if (!picked)
        {
            picked = true;
            // Lets the car drive on; it has been slowing to a stop since it entered the trigger.
            FindObjectOfType<PlayerCarController>().OnWaitFinished();
            GameController.Instance.LevelUI.IncrementSegmentBG();
        }
    }

    /// <summary>
    /// Keeps the pin's rotation fixed while the scene is edited.
    /// </summary>
    private void Update()
    {
        if(!Application.isPlaying)
        {
            pickUpPin.transform.rotation = Quaternion.Euler(90, 0, 0);
        }
    }
}
