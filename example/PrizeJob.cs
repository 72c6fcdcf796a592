/*
 * Spawns the prize machine confirmation overlay with a given gold count, taps confirm or cancel or
 * presses Escape twice, then prints the callback counts and whether the overlay remains.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class PrizeJob
{
    public static void Run(uint _gold, string _choice)
    {
        Engine.Reset();
        // The unchecked cast wraps large values, e.g. 3000000000 is stored as -1294967296, and
        // PlayerManager.GoldCount casts it back to 3000000000.
        PlayerPrefs.SetInt("GoldCount", (int)_gold);
        GameObject prefab = new GameObject("ConfirmPrizeMachineOverlay", typeof(RectTransform), typeof(BConfirmPrizeMachineOverlay));
        BConfirmPrizeMachineOverlay overlay = prefab.GetComponent<BConfirmPrizeMachineOverlay>();
        Program.Set(overlay, "confirm", Program.Make("Confirm", prefab.transform, typeof(Button)).GetComponent<Button>());
        Program.Set(overlay, "cancel", Program.Make("Cancel", prefab.transform, typeof(Button)).GetComponent<Button>());
        Program.Set(overlay, "costText", Program.Make("Cost", prefab.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
        prefab.SetActive(false);
        Engine.Prefab(prefab, "Prefabs/UI/ConfirmPrizeMachineOverlay");

        int confirms = 0;
        int cancels = 0;
        BConfirmPrizeMachineOverlay.SpawnConfirm(() => Program.Print("confirm callback " + ++confirms), () => Program.Print("cancel callback " + ++cancels));
        TextMeshProUGUI cost = Program.Find<TextMeshProUGUI>();
        Program.Print(cost == null ? "no overlay" : "overlay shown, cost " + cost.text);
        Program.Run(0.5f);
        // Tapping twice shows whether a second tap after the first still reaches a callback.
        for (int tap = 0; tap < 2; tap++)
        {
            Program.Print(_choice);
            // Any choice but "confirm" looks up Cancel, and with "escape" the button found goes
            // unused.
            Button button = Program.Find<Button>(_choice == "confirm" ? "Confirm" : "Cancel");
            if (_choice == "escape") Input.Press(KeyCode.Escape);
            else if (button != null) button.onClick.Invoke();
            Program.Run(Program.Step);
        }
        Program.Run(0.5f);
        Program.Print("confirm callbacks " + confirms + ", cancel callbacks " + cancels + ", overlay left: " + (Program.Find<BConfirmPrizeMachineOverlay>() != null));
    }
}
