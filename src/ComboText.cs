/*
 * Shows the localized combo message with "[X]" replaced by the combo count, and can destroy its
 * own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class ComboText : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI text;

    public void InitCombo(int combo)
    {
        text.text = Localization.GetString(PlayerData.gameLanguage, "Game_Combo").Replace("[X]", combo.ToString());
    }

    public void DestroyGameObject()
    {
        Destroy(gameObject);
    }
}
