/*
 * Toggles an objective pop-up for one objective kind of the current level. OnEnable hides and
 * detaches the pop-up. A click shows it under this panel when it sits elsewhere or nowhere, and
 * hides and detaches it when this panel already holds it.
 */
using TMPro;
using UnityEngine;

public class PanelObjetive : MonoBehaviour {

    [SerializeField] private GameObject popUp;
    [SerializeField] private TextMeshProUGUI popUpText;

    [Space]

    [SerializeField] private Objetives objetive;
    [SerializeField] private string locationString;

    private LevelSO currentLevel;
    private string objetiveString;
    private GameController gameController;

    private void Awake () {
        gameController = GameController.Instance;
    }

    private void OnEnable () {
        popUp.SetActive (false);
        popUp.transform.SetParent (null);
    }

    public void OnClickPanelObjetive () {

        // The parent test doubles as the toggle: a pop-up already under this transform is switched
        // off, and any other parent switches it on.
        popUp.SetActive (popUp.transform.parent != transform);

        if (popUp.activeInHierarchy) {

            popUp.transform.SetParent (transform);

            currentLevel = gameController.CurrentLevel;
            popUp.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
            popUp.transform.localScale = Vector3.one;

            switch (objetive) {
                case Objetives.Coins:
                    objetiveString = currentLevel.Coins.ToString ();
                    break;
                case Objetives.Time:
                    objetiveString = currentLevel.Time.ToString ();
                    break;
                case Objetives.Dishes:
                    objetiveString = currentLevel.Dishes.ToString ();
                    break;
                case Objetives.Tips:
                    objetiveString = currentLevel.Tips.ToString ();
                    break;
                case Objetives.Combos:
                    objetiveString = currentLevel.Combos.ToString ();
                    break;
            }

            // The localized text carries an "[X]" placeholder that receives the goal; for example,
            // a Coins goal of 150 puts "150" in place of "[X]".
            popUpText.text = Localization.GetString (PlayerData.gameLanguage, locationString).Replace ("[X]", objetiveString);

        } else {
            popUp.transform.SetParent (null);
        }

    }
}
