/*
 * Settings for the UI module: the supported UIEventType values, and content-item lists for popup
 * pages, UI panels and rewards. Also supplies prefabs for the popup, retry and result screens,
 * reward entries, top, bottom, right and left panels, and a fade panel.
 */
using Ixmerel.Common;
using Ixmerel.Common.ContentItems;
using System.Collections.Generic;
using UnityEngine;

namespace Ixmerel.Common.Interfaces
{
    public interface IUISettings
    {
        List<UIEventType> GetSupportedEvents();

        List<PopupPageContentItem> GetPopupPages();
        List<UIPanelContentItem> GetUIPanels();
        List<RewardContentItem> GetRewards();

        GameObject GetPopupPrefab();
        GameObject GetRetryScreenPrefab();
        GameObject GetResultScreenPrefab();
        GameObject GetRewardEntryPrefab();

        GameObject GetTopPanelPrefab();
        GameObject GetBottomPanelPrefab();
        GameObject GetRightPanelPrefab();
        GameObject GetLeftPanelPrefab();
        GameObject GetFadePanelPrefab();
    }
}
