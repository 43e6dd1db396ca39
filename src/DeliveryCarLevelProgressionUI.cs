/*
 * Drives a two-layer segmented progress bar with one segment per pickup point in the level. Setup
 * resets both counters and evenly spaces separator markers across the container. The background
 * image advances as food is picked up, and the foreground image is set on its own. Each layer maps
 * a segment count onto a fill between 0.166 and 0.834, and a count equal to the total forces a
 * fill of 1. Only the foreground path dispatches the level-progress game event.
 */
using Ixmerel.Common;
using Ixmerel.Common.Interfaces;
using Ixmerel.Common.Utils;
using UnityEngine;
using UnityEngine.UI;

public class DeliveryCarLevelProgressionUI : MonoBehaviour
{
    [SerializeField]
    private GameObject seperatorPrefab = null;
    [SerializeField]
    private RectTransform seperatorContainer = null;
    [SerializeField]
    private Image nextProgressImage = null;
    [SerializeField]
    private Image progressImage = null;

    private int totalSegments = 1;
    public int currentFGSegment = 0;
    public int currentBGSegment = 0;

    public void Setup(LevelConfig level)
    {
        currentFGSegment = 0;
        currentBGSegment = 0;
        totalSegments = level.pickupPoints.Count;

        float containerWidth = seperatorContainer.sizeDelta.x;
        // Each segment gets an equal share of the container width. For example, 3 pickups in a
        // 300-wide container gives a segment width of 100.
        float segmentWidth = containerWidth / totalSegments;
        seperatorContainer.DestroyAllChildren();
        // Starts at 1, so N segments get N-1 separators. With the example above they sit at 100
        // and 200, and none are placed at the edges.
        for (int i = 1; i < totalSegments; i++)
        {
            GameObject segmentGO = Instantiate(seperatorPrefab, seperatorContainer, false);
            RectTransform segmentRect = segmentGO.GetComponent<RectTransform>();
            segmentRect.anchoredPosition = new Vector2(segmentWidth * i, 0);
        }
    }

    public void SetProgressBG(int segment)
    {
        currentBGSegment = segment;
        if (totalSegments == segment)
        {
            nextProgressImage.fillAmount = 1;
        }
        else
        {
            // For 3 segments and segment 1 this gives 0.166 + 0.2227 = 0.3887, and segment 2 gives
            // 0.6113. Segment 0 still shows 0.166.
            float fillAmount = 0.166f+((0.668f/totalSegments) * segment);
            // Caps counts past the total, which would otherwise exceed a full bar.
            fillAmount = Mathf.Min(1, fillAmount);
            nextProgressImage.fillAmount = fillAmount;
        }
    }

    public void SetProgressFG(int segment)
    {
        currentFGSegment = segment;
        if (totalSegments == segment)
        {
            // A full bar reports progress 1 rather than the formula's 0.834.
            GameManager.Instance.GameEventManager.DispatchGameEvent(GameEventType.OnLevelProgress, new string[] { 1f.ToString() });
            progressImage.fillAmount = 1;
        }
        else
        {
            float fillAmount = 0.166f + ((0.668f / totalSegments) * segment);
            Debug.Log(segment +" ? "+fillAmount);
            progressImage.fillAmount = fillAmount;
            GameManager.Instance.GameEventManager.DispatchGameEvent(GameEventType.OnLevelProgress, new string[] { fillAmount.ToString() });
        }
    }

    public void IncrementSegmentBG()
    {
        SetProgressBG(currentBGSegment + 1);
    }

    public void IncrementSegmentFG()
    {
        SetProgressFG(currentFGSegment + 1);
    }

    public void FillAllSegments()
    {
        // Sets both layers to the full segment count, which takes the fill-1 branch in each
        // setter.
        SetProgressFG(totalSegments);
        SetProgressBG(totalSegments);
    }
}
