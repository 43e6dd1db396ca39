/*
 * Runs one delivery stop. When the car arrives it plays the pin animation and spawns a food
 * animation from the exit point to the walk target. When that animation finishes it awards gold
 * and releases the player car. Two flags make arrival and completion each happen only once.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DeliveryPoint : MonoBehaviour
{
    [SerializeField]
    private Transform exitFromCarPoint;

    [SerializeField]
    private Transform walkToTargetPoint;

    [SerializeField]
    private Transform deliveryPin;

    [SerializeField]
    private Animator pinAnimator;

    private bool carArrived;
    private bool delivered;

    public bool Delivered { get => delivered; }

    public void Start()
    {
        // Lays the pin flat, 90 degrees about X, the same rotation that Update keeps in edit mode.
        deliveryPin.transform.rotation = Quaternion.Euler(90, 0, 0);
    }

    public void OnCarArrived()
    {
        // Once carArrived is set, later calls do nothing, so repeated arrivals spawn only one food
        // animation.
        if (!carArrived)
        {
            if (GameController.Instance.VibrationOn)
            {
                Handheld.Vibrate();
            }
            pinAnimator.SetTrigger("Reached");
            carArrived = true;
            GameObject animatedFoodGO = GameObject.Instantiate(GameController.Instance.AnimatedFoodPrefab, exitFromCarPoint.transform.position, Quaternion.Euler(90, 0, 0));
            FoodAnimation foodAnim = animatedFoodGO.GetComponent<FoodAnimation>();
            // Subscribed before Play, so completion follows the end of the animation. The
            // arguments 3 and 1 below are the maximum scale and the duration in seconds.
            foodAnim.SubscribeAnimationFinished(OnDeliveryCompleted);
            foodAnim.Initialize(GameController.Instance.GetFoodSprite(), exitFromCarPoint.position, walkToTargetPoint.position, 3f, 1f);
            foodAnim.Play();
        }
    }

    public void OnDeliveryCompleted()
    {
        // The guard pays out gold once even if the finished event fires again.
        if (!delivered)
        {
            delivered = true;
            GameController.Instance.LevelUI.IncrementSegmentFG();

            // Integer Random.Range excludes its upper bound, so the payout is 10 to 49.
            int collectedMoneyAmount = Random.Range(10, 50);
            Debug.Log("Collected: " + collectedMoneyAmount + " Gold");

            GameController.Instance.CollectedGold += collectedMoneyAmount;
            GameController.Instance.ShowDeliveryComment();
            GameController.Instance.ShowMoneyEffect(collectedMoneyAmount, deliveryPin.transform.position);
            GameObject.FindObjectOfType<PlayerCarController>().OnWaitFinished();
        }
    }

    private void Update()
    {
        if (!Application.isPlaying)
        {
            deliveryPin.transform.rotation = Quaternion.Euler(90, 0, 0);
        }
    }
}
