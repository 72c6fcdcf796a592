using DarkTonic.MasterAudio;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class BConfirmPrizeMachineOverlay : BBaseOverlay
{
    [SerializeField]
    private Button confirm;

    [SerializeField]
    private Button cancel;

    [SerializeField]
    private TMPro.TextMeshProUGUI costText;

    /// <summary>
    /// Price is fixed at 200 gold. With less than 200, nothing is shown and neither callback runs.
    /// </summary>
    public static void SpawnConfirm(System.Action _onConfirm, System.Action _onCancel)
    {
        if (PlayerManager.GoldCount < 200u)
        {
            return;
        }
        GameObject prefab = Resources.Load<GameObject>("Prefabs/UI/ConfirmPrizeMachineOverlay");
        var Instance = GameObject.Instantiate(prefab).GetComponent<BConfirmPrizeMachineOverlay>();
        Instance.costText.text = 200u.ToString();
        Instance.gameObject.SetActive(true);
        Instance.animateInScale();
        Instance.confirm.gameObject.SetActive(true);
        // Each button runs its callback, animates out, then destroys the overlay. Listeners on
        // both buttons are cleared at once, so a tap during the out animation cannot fire a second
        // callback.
        Instance.confirm.onClick.AddListener(() =>
        {
            if (_onConfirm != null) _onConfirm();
            Instance.animateOutScale().OnComplete(() =>
            {
                Destroy(Instance.gameObject);
            });
            Instance.confirm.onClick.RemoveAllListeners();
            Instance.cancel.onClick.RemoveAllListeners();
        });
        Instance.cancel.onClick.AddListener(() =>
        {
            if (_onCancel != null) _onCancel();
            Instance.animateOutScale().OnComplete(() =>
            {
                Destroy(Instance.gameObject);
            });
            Instance.confirm.onClick.RemoveAllListeners();
            Instance.cancel.onClick.RemoveAllListeners();
        });
    }

    /// <summary>
    /// Escape behaves as the cancel button.
    /// </summary>
    protected override void onEscape()
    {
        if (cancel.onClick != null)
        {
            cancel.onClick.Invoke();
        }
    }
}
