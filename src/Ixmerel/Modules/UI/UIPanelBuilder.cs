/*
 * Builds the panels listed in the UI settings under a parent transform and returns their
 * UINavigationTarget components in list order. Each item's PanelPosition chooses a prefab. Top and
 * Bottom panels get a HorizontalLayoutGroup and horizontal anchors. Left, Rigth and Fade panels
 * get a VerticalLayoutGroup and vertical anchors. Every panel then receives the item's visible
 * states, its name and instances of its content prefabs. UIManager keeps the returned array and
 * uses it to show and hide panels by game state.
 */
using Ixmerel.Common.ContentItems;
using Ixmerel.Common.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Ixmerel.Modules.UI
{
    public class UIPanelBuilder
    {
        public static UINavigationTarget[] BuildUIPanels(IUISettings settings, Transform parent)
        {
            List<UINavigationTarget> panelTargets = new List<UINavigationTarget>();
            // An item whose position matches no case is skipped, so the array can be shorter than
            // the settings list.
            foreach (UIPanelContentItem panel in settings.GetUIPanels())
            {
                switch (panel.PanelPosition)
                {
                    case UIPanelContentItem.PanelPositionEnum.Top:
                        panelTargets.Add(CreateTopPanel(panel, parent, settings));
                        break;
                    case UIPanelContentItem.PanelPositionEnum.Bottom:
                        panelTargets.Add(CreateBottomPanel(panel, parent, settings));
                        break;
                    case UIPanelContentItem.PanelPositionEnum.Left:
                        panelTargets.Add(CreateLeftPanel(panel, parent, settings));
                        break;
                    case UIPanelContentItem.PanelPositionEnum.Rigth:
                        panelTargets.Add(CreateRightPanel(panel, parent, settings));
                        break;
                    case UIPanelContentItem.PanelPositionEnum.Fade:
                        panelTargets.Add(CreateFadePanel(panel, parent, settings));
                        break;
                }
            }

            return panelTargets.ToArray();
        }

        /// <summary>
        /// Fade panels are laid out like the side panels: a vertical group, with the item's
        /// percentages applied to the Y anchors.
        /// </summary>
        private static UINavigationTarget CreateFadePanel(UIPanelContentItem panel, Transform parent, IUISettings settings)
        {
            // The prefab must carry UINavigationTarget and VerticalLayoutGroup. GetComponent
            // returns null for a missing component, and the setup calls below would then throw.
            var panelObj = UnityEngine.Object.Instantiate(settings.GetFadePanelPrefab(), parent: parent, false);

            var panelNavTarget = panelObj.GetComponent<UINavigationTarget>();

            var panelLayoutGroup = panelObj.GetComponent<VerticalLayoutGroup>();
            SetupPanelVerticalLayoutSettings(panel, panelLayoutGroup);
            SetupPanelNavigationTargetSettings(panel, panelNavTarget);
            SetupPanelCommonSettings(panel, panelObj);

            return panelNavTarget;
        }

        /// <summary>
        /// Same steps as the fade path; only the prefab taken from the settings differs.
        /// </summary>
        private static UINavigationTarget CreateRightPanel(UIPanelContentItem panel, Transform parent, IUISettings settings)
        {
            var panelObj = UnityEngine.Object.Instantiate(settings.GetRightPanelPrefab(), parent: parent, false);

            var panelNavTarget = panelObj.GetComponent<UINavigationTarget>();

            var panelLayoutGroup = panelObj.GetComponent<VerticalLayoutGroup>();
            SetupPanelVerticalLayoutSettings(panel, panelLayoutGroup);
            SetupPanelNavigationTargetSettings(panel, panelNavTarget);
            SetupPanelCommonSettings(panel, panelObj);

            return panelNavTarget;
        }

        /// <summary>
        /// Uses the left prefab, with the same vertical setup as the right and fade panels.
        /// </summary>
        private static UINavigationTarget CreateLeftPanel(UIPanelContentItem panel, Transform parent, IUISettings settings)
        {
            GameObject panelObj = UnityEngine.Object.Instantiate(settings.GetLeftPanelPrefab(), parent: parent, false);

            var panelNavTarget = panelObj.GetComponent<UINavigationTarget>();

            var panelLayoutGroup = panelObj.GetComponent<VerticalLayoutGroup>();
            SetupPanelVerticalLayoutSettings(panel, panelLayoutGroup);
            SetupPanelNavigationTargetSettings(panel, panelNavTarget);
            SetupPanelCommonSettings(panel, panelObj);

            return panelNavTarget;
        }

        /// <summary>
        /// Bottom and top panels read a HorizontalLayoutGroup, so their prefabs need one.
        /// </summary>
        private static UINavigationTarget CreateBottomPanel(UIPanelContentItem panel, Transform parent, IUISettings settings)
        {
            GameObject panelObj = UnityEngine.Object.Instantiate(settings.GetBottomPanelPrefab(), parent: parent, false);

            var panelNavTarget = panelObj.GetComponent<UINavigationTarget>();

            var panelLayoutGroup = panelObj.GetComponent<HorizontalLayoutGroup>();
            SetupPanelHorizontalLayoutSettings(panel, panelLayoutGroup);
            SetupPanelNavigationTargetSettings(panel, panelNavTarget);
            SetupPanelCommonSettings(panel, panelObj);

            return panelNavTarget;
        }

        private static UINavigationTarget CreateTopPanel(UIPanelContentItem panel, Transform parent, IUISettings settings)
        {
            var panelObj = UnityEngine.Object.Instantiate(settings.GetTopPanelPrefab(), parent: parent, false);

            var panelNavTarget = panelObj.GetComponent<UINavigationTarget>();

            var panelLayoutGroup = panelObj.GetComponent<HorizontalLayoutGroup>();
            SetupPanelHorizontalLayoutSettings(panel, panelLayoutGroup);
            SetupPanelNavigationTargetSettings(panel, panelNavTarget);
            SetupPanelCommonSettings(panel, panelObj);

            return panelNavTarget;
        }

        /// <summary>
        /// Only the X parts of the anchors change, as fractions of the parent's width.
        /// StartPercentage 0.25 and EndPercentage 0.75 make the panel span the middle half. The Y
        /// anchors keep the prefab's values.
        /// </summary>
        private static void SetupPanelHorizontalLayoutSettings(UIPanelContentItem panel, HorizontalLayoutGroup horizontalLayoutGroup)
        {
            horizontalLayoutGroup.padding = panel.Padding;
            horizontalLayoutGroup.spacing = panel.Spacing;
            horizontalLayoutGroup.childAlignment = panel.ChildAlignment;

            RectTransform panelObjRectTransform = horizontalLayoutGroup.gameObject.GetComponent<RectTransform>();
            panelObjRectTransform.anchorMin = new Vector2(panel.StartPercentage, panelObjRectTransform.anchorMin.y);
            panelObjRectTransform.anchorMax = new Vector2(panel.EndPercentage, panelObjRectTransform.anchorMax.y);
        }

        /// <summary>
        /// Mirrors the horizontal setup on the Y axis. With 0 and 0.2 the panel covers the bottom
        /// fifth of the parent's height, and the X anchors stay as in the prefab.
        /// </summary>
        private static void SetupPanelVerticalLayoutSettings(UIPanelContentItem panel, VerticalLayoutGroup verticalLayoutGroup)
        {
            verticalLayoutGroup.padding = panel.Padding;
            verticalLayoutGroup.spacing = panel.Spacing;
            verticalLayoutGroup.childAlignment = panel.ChildAlignment;

            RectTransform panelObjRectTransform = verticalLayoutGroup.gameObject.GetComponent<RectTransform>();
            panelObjRectTransform.anchorMin = new Vector2(panelObjRectTransform.anchorMin.x, panel.StartPercentage);
            panelObjRectTransform.anchorMax = new Vector2(panelObjRectTransform.anchorMax.x, panel.EndPercentage);
        }

        private static void SetupPanelNavigationTargetSettings(UIPanelContentItem panel, UINavigationTarget navTarget)
        {
            // Stores the array reference that VisibleStates returns, so the panel reads that same
            // array object.
            navTarget.visibleStates = panel.VisibleStates;
        }

        private static void SetupPanelCommonSettings(UIPanelContentItem panel, GameObject panelGO)
        {
            // Names the object after ItemName, which ties each panel in the hierarchy to its
            // settings entry.
            panelGO.name = panel.ItemName;

            // Content is instantiated in list order with worldPositionStays false, so the layout
            // group places the children in that same order.
            foreach (GameObject contentPrefab in panel.ContentPrefabs)
            {
                UnityEngine.Object.Instantiate(contentPrefab, panelGO.transform, false);
            }
        }
    }
}
