/*
 * Follows a path at a speed that grows with the level, and crashes when it touches another enemy
 * car. A crash removes the PathFollower, gives the body to physics with a push away from the other
 * car, plays a sound if sound is on, and destroys the car two seconds later.
 */
using Ixmerel.Common;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class EnemyCarController : MonoBehaviour
{
    private AudioSource crashSound;
    [SerializeField]
    private AudioSource horn;
    private bool hornPlayed;
    private bool crashed;

    public bool Crashed { get => crashed; }

    public void Crash(Vector3 hitMomentumCenter)
    {
        crashed = true;
        Destroy(GetComponent<PathCreation.Examples.PathFollower>());
        // Becoming non-kinematic lets the explosion force (100, radius 10) actually move the car.
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Rigidbody>().AddExplosionForce(100, hitMomentumCenter, 10);
        if (GameManager.Instance.SoundManager.IsSoundOn())
        {
            crashSound.Play();
        }
        Destroy(gameObject, 2f);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Crash both cars if other is an enemy car
        EnemyCarController enemy = other.gameObject.GetComponent<EnemyCarController>();
        // Both cars receive OnTriggerEnter. The Crashed checks let the first handler crash both
        // cars and the second handler do nothing.
        if (enemy != null && !enemy.Crashed)
        {
            enemy.Crash(transform.position);
            if (!crashed)
            {
                Crash(enemy.transform.position);
            }
        }
    }

    private void Start()
    {
        crashSound = GetComponent<AudioSource>();
        PathCreation.Examples.PathFollower pf = GetComponent<PathCreation.Examples.PathFollower>();
        if (pf != null)
        {
            int currentLevel = GameManager.Instance.DataManager.GetPlayerData().Data.currentLevel;
            float enemySpeedsMultiplier = 1.0f;
            if (currentLevel > 10)
            {
                // Adds 0.05 for each started block of five levels past level 10. Level 11 gives
                // 1.05; level 17 gives ceil(1.4) = 2 blocks, so 1.1.
                enemySpeedsMultiplier += 0.05f * Mathf.CeilToInt((currentLevel - 10f) / 5f);
            }
            // The multiplier first reaches the cap of 4 at level 306.
            enemySpeedsMultiplier = Mathf.Min(4f, enemySpeedsMultiplier);
            pf.speed = GameController.Instance.EnemySpeedOverride * enemySpeedsMultiplier;
        }
    }
}
