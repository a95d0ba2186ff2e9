/*
 * Keeps the label's design-time text as a localization key, and InitPanel shows its translation
 * with "[X]" replaced by the given level.
 */
using TMPro;
using UnityEngine;

public class ShopUnlockPanel : Panel {

    [SerializeField] private TextMeshProUGUI panelText;

    private string unlockText;

    override protected void Awake () {
        base.Awake ();
        unlockText = panelText.text;
    }

    public void InitPanel (string level) {
        panelText.text = Localization.GetString (PlayerData.gameLanguage, unlockText).Replace ("[X]", level);
    }
}
