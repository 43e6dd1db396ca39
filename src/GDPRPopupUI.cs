/*
 * Binds a toggle to the public account's collectData flag. Start copies the stored value into the
 * toggle. Each change writes the flag, saves, re-requests the account data, then shows the stored
 * value again.
 */
using Ixmerel.Common;
using UnityEngine;
using UnityEngine.UI;

public class GDPRPopupUI : MonoBehaviour
{
    [SerializeField]
    private Toggle dataCollectionToggle;

    private void Start()
    {
        dataCollectionToggle.isOn = GameManager.Instance.DataManager.GetPublicAccount().Data.collectData;
    }

    public void OnToggle(bool toggled)
    {
        GameManager.Instance.DataManager.GetPublicAccount().Data.collectData = toggled;
        GameManager.Instance.DataManager.GetPublicAccount().SaveData();
        GameManager.Instance.DataManager.GetPublicAccount().RequestData();
        dataCollectionToggle.isOn = GameManager.Instance.DataManager.GetPublicAccount().Data.collectData;
    }
}
