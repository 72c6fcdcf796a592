/*
 * Spawns a confirmation overlay for a prize machine that costs 200 gold, scales it in, and wires
 * its two buttons to the caller's callbacks. Either button runs its own callback, clears both
 * buttons' listeners, and scales the overlay out before destroying it. Escape acts as a press of
 * cancel.
 */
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

    public static void SpawnConfirm(System.Action _onConfirm, System.Action _onCancel)
    {
        // With fewer than 200 gold nothing is spawned and neither callback runs. Gold is only
        // checked here, not deducted.
        if (PlayerManager.GoldCount < 200u)
        {
            return;
        }
        GameObject prefab = Resources.Load<GameObject>("Prefabs/UI/ConfirmPrizeMachineOverlay");
        var overlay = GameObject.Instantiate(prefab).GetComponent<BConfirmPrizeMachineOverlay>();
        overlay.costText.text = 200u.ToString();
        overlay.gameObject.SetActive(true);
        overlay.animateInScale();
        overlay.confirm.gameObject.SetActive(true);
        overlay.confirm.onClick.AddListener(() =>
        {
            if (_onConfirm != null) _onConfirm();
            overlay.animateOutScale().OnComplete(() =>
            {
                Destroy(overlay.gameObject);
            });
            // Clearing the listeners stops a second click, or an Escape press during the out
            // animation, from running a callback twice.
            overlay.confirm.onClick.RemoveAllListeners();
            overlay.cancel.onClick.RemoveAllListeners();
        });
        overlay.cancel.onClick.AddListener(() =>
        {
            if (_onCancel != null) _onCancel();
            overlay.animateOutScale().OnComplete(() =>
            {
                Destroy(overlay.gameObject);
            });
            overlay.confirm.onClick.RemoveAllListeners();
            overlay.cancel.onClick.RemoveAllListeners();
        });
    }

    protected override void onEscape()
    {
        if (cancel.onClick != null)
        {
            cancel.onClick.Invoke();
        }
    }
}
