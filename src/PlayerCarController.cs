/*
 * Controls the player's car along its path during CoreGame. Holding the pointer eases speed toward
 * maxSpeed and releasing eases it toward minSpeed. A pickup or delivery stop eases speed toward
 * zero until OnWaitFinished. The finish line passes the level, and hitting an enemy starts a
 * physics crash that reports failure two seconds later. Brake light, trail and particles show
 * while slowing, with the trail and particles starting only on the first slowdown after
 * accelerating. Outside CoreGame the car, its sound and its effects are stopped.
 */
using UnityEngine;
using PathCreation;
using PathCreation.Examples;
using System.Collections;
using System.Collections.Generic;
using Ixmerel.Common;
using Zenject;
using Ixmerel.Common.Interfaces;

[RequireComponent(typeof(PathFollower))]
[RequireComponent(typeof(TrailRenderer))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Rigidbody))]
public class PlayerCarController : MonoBehaviour
{
    /// <summary>
    /// The fraction of the remaining speed removed each frame while stopping; from 5 the speed goes
    /// 3.5, 2.45, 1.715.
    /// </summary>
    const float stopInterpolationStep = 0.3f;

    [SerializeField]
    private GameObject brakeLight = null;
    [SerializeField]
    private ParticleSystem brakeEffect = null;

    private TrailRenderer brakeTrail;

    /// <summary>
    /// Set on entering a pickup or delivery point and cleared by OnWaitFinished.
    /// </summary>
    private bool waitForOperation = false;

    private PathFollower pathFollower;
    public PathFollower PathMovement { get => pathFollower; }

    [SerializeField]
    private float maxSpeed = 5f;
    [SerializeField]
    private float minSpeed = 1f;
    [Range(0.001f, 1)]
    [SerializeField]
    private float speedInterpolationStep = 0.1f;

    /// <summary>
    /// Records acceleration so the next slowdown starts the brake trail and particles once.
    /// </summary>
    bool speedIncreased = false;
    /// <summary>
    /// Prevents a second crash from later enemy contacts; cleared when CoreGame starts.
    /// </summary>
    bool crashed = false;

    Rigidbody playerCarRigidbody;
    AudioSource motorSound;

    void Start()
    {
        playerCarRigidbody = GetComponent<Rigidbody>();
        motorSound = GetComponent<AudioSource>();
        brakeTrail = GetComponent<TrailRenderer>();
        pathFollower = GetComponent<PathFollower>();

        // Starts stopped and halts at the path's end instead of looping.
        pathFollower.speed = 0;
        pathFollower.endOfPathInstruction = EndOfPathInstruction.Stop;

        GameManager.Instance.GameStateManager.SubscribeStateChange(HandleOnStateChanged);
        HideEffects();
        speedIncreased = false;
    }

    void HandleOnStateChanged(GameState newState)
    {
        if(newState==GameState.CoreGame)
        {
            crashed = false;
        }
    }

    void Update()
    {
        if (GameManager.Instance.GameStateManager.GetCurrentState() == GameState.CoreGame)
        {
            if (waitForOperation)
            {
                // A pending stop takes priority over pointer input.
                pathFollower.speed = Mathf.Lerp(pathFollower.speed, 0, stopInterpolationStep);
                ShowEffects();
            }
            else if (Input.GetMouseButton(0))
            {
                pathFollower.speed = Mathf.Lerp(pathFollower.speed, maxSpeed, speedInterpolationStep);
                speedIncreased = true;
                brakeLight.SetActive(false);
                HideEffects();
            }
            else
            {
                pathFollower.speed = Mathf.Lerp(pathFollower.speed, minSpeed, speedInterpolationStep);
                ShowEffects();
            }
        }
        else
        {
            motorSound.Stop();
            // Passing true also clears the trail and hides the particle object, so nothing carries
            // into the next level.
            HideEffects(true);
            pathFollower.speed = 0;
        }
    }

    void HideEffects(bool shouldClear = false)
    {
        brakeLight.SetActive(false);
        brakeTrail.emitting = false;
        if(shouldClear)
        {
            brakeTrail.Clear();
            brakeEffect.gameObject.SetActive(false);
        }

        brakeEffect.Stop();
    }

    void ShowEffects()
    {
        brakeLight.SetActive(true);
        // Only the first slowdown after accelerating starts the trail and particles; on later
        // frames ShowEffects just keeps the light on.
        if(speedIncreased)
        {
            speedIncreased = false;
            brakeTrail.emitting = true;
            brakeEffect.gameObject.SetActive(true);
            brakeEffect.Play();
            // Restarts the one-second hide timer. This is the only coroutine this class starts.
            StopAllCoroutines();
            StartCoroutine(StopEffectsAfterDelay());
        }
    }

    IEnumerator StopEffectsAfterDelay()
    {
        yield return new WaitForSeconds(1);
        // Hides the light too, but ShowEffects turns it back on the next frame if the car is still
        // slowing.
        HideEffects();
        yield return null;
    }

    public void OnWaitFinished()
    {
        waitForOperation = false;
    }

    /// <summary>
    /// Entering a RequestFoodTrigger during play shows one food request; its Requested flag keeps
    /// it from repeating.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (GameManager.Instance.GameStateManager.GetCurrentState() != GameState.CoreGame)
        {
            return;
        }
        RequestFoodTrigger foodTrigger = other.gameObject.GetComponent<RequestFoodTrigger>();
        if (foodTrigger != null && !foodTrigger.Requested)
        {
            foodTrigger.Request();
            GameController.Instance.ShowRequest();
        }
    }

    /// <summary>
    /// Called by name through Invoke two seconds after a crash. It freezes the physics body, hands
    /// movement back to the path follower and reports the failure.
    /// </summary>
    public void RunAfterCrash()
    {
        playerCarRigidbody.velocity = Vector3.zero;
        playerCarRigidbody.angularVelocity = Vector3.zero;
        playerCarRigidbody.isKinematic = true;
        pathFollower.enabled = true;
        GameController.Instance.OnLevelFailed();
    }

    void OnTriggerEnter(Collider other)
    {
        FinishLine finishLine = other.gameObject.GetComponent<FinishLine>();
        if (finishLine != null)
        {
            // Fills the bar before the result screen is shown.
            GameController.Instance.LevelUI.FillAllSegments();
            GameController.Instance.OnLevelPassed();
            GameManager.Instance.GameStateManager.SetCurrentState(GameState.GameOver);
        }

        EnemyCarController enemy = other.gameObject.GetComponent<EnemyCarController>();
        // The enemy crashes once, and the player car crashes only on its first enemy contact.
        if(enemy!=null&&!enemy.Crashed)
        {
            enemy.Crash(transform.position);
            if (!crashed)
            {
                Crash(enemy.transform.position);
            }
        }

        PickUpPoint pickUpPoint = other.gameObject.GetComponent<PickUpPoint>();
        if(pickUpPoint!=null&&!pickUpPoint.Picked)
        {
            // Makes Update ease the car to a stop until the point calls OnWaitFinished.
            waitForOperation = true;
            pickUpPoint.OnCarArrived();
        }

        DeliveryPoint deliveryPoint = other.gameObject.GetComponent<DeliveryPoint>();
        if(deliveryPoint != null && !deliveryPoint.Delivered)
        {
            waitForOperation = true;
            deliveryPoint.OnCarArrived();
        }

        CrossIndicator crossIndicator = other.gameObject.GetComponent<CrossIndicator>();
        if(crossIndicator!=null)
        {

        }
    }

    private void Crash(Vector3 hitMomentumCenter)
    {
        if (GameController.Instance.VibrationOn)
        {
            Handheld.Vibrate();
        }

        crashed = true;
        pathFollower.speed = 0;
        // Disabling the follower and making the body non-kinematic lets physics move the car.
        pathFollower.enabled = false;

        playerCarRigidbody.isKinematic = false;
        // Pushes the car away from the enemy's position with force 100 within radius 100.
        playerCarRigidbody.AddExplosionForce(100f, hitMomentumCenter, 100f);
        Invoke("RunAfterCrash", 2f);
    }
}
