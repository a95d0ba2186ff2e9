/*
 * Handles taps on one dough pile. A tap starts kneading only while there are more empty, active
 * pizza holders than doughs already kneading; otherwise it plays a refusal animation. Kneading
 * waits KneadTime, or ends early once instant cook is on, then creates a pizza base in the first
 * empty holder. OnDoughKnead is raised at the start and OnDoughFinish at the end.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Dough : MonoBehaviour, IPointerDownHandler {
    #region Serialized Variables

    [SerializeField] private Timer doughTimer;
    [SerializeField] private GameObject instantCook;

    [SerializeField] [Header("Audio")] private AudioClip doughSound;

    #endregion

    #region Private Variables

    /// <summary>
    /// Shared by every Dough: the number of kneads in progress, so two piles cannot claim the same
    /// empty holder. Each instance's Start sets it back to 0.
    /// </summary>
    private static int currentDoughEnable;
    private bool isEnable;

    //Cache
    private Image image;

    //Cache
    private Animator animator;

    //Cache
    private AudioManager audioManager;

    //Cache
    private PizzaGameManager gameManager;

    #endregion

    #region Event

    public static event Action OnDoughKnead = delegate { };
    public static event Action OnDoughFinish = delegate { };

    #endregion

    private void Awake() {
        animator = GetComponent<Animator>();
        image = GetComponent<Image>();
    }

    private void Start() {
        gameManager = (PizzaGameManager) GameManager.Instance;
        audioManager = AudioManager.Instance;
        isEnable = false;
        currentDoughEnable = 0;
        instantCook.SetActive(false);
    }

    private bool CanEnableDough() {
        var total = 0;

        foreach (var holder in gameManager.PizzaHolder.HolderElements) {
            if (holder.gameObject.activeSelf && holder.childCount == 0) total++;
        }

        // With 2 empty active holders and 1 knead running, 2 > 1, so another knead may start; with
        // 2 running it may not.
        return total > currentDoughEnable;
    }

    public void OnPointerDown(PointerEventData pointerEventData) {
        if (!isEnable) {
            image.raycastTarget = true;

            if (CanEnableDough())
                StartCoroutine(Knead());
            else
                animator.Play("DoughClick");
        }
    }

    private IEnumerator Knead() {
        var initTime = Time.time;
        var startTimer = false;

        isEnable = true;
        currentDoughEnable++;
        // Turning raycasts off blocks further taps until this knead ends.
        image.raycastTarget = false;

        audioManager.PlaySfxClip(doughSound);

        OnDoughKnead();

        if (!GameController.Instance.EnableInstantCook) {
            doughTimer.gameObject.SetActive(true);
            doughTimer.InitTimer(gameManager.KneadTime);
            startTimer = true;
            animator.Play("Doughknead");
        }

        // Checked every frame rather than with one fixed wait, so switching instant cook on
        // mid-knead ends the wait at once.
        while (Time.time < initTime + gameManager.KneadTime && !GameController.Instance.EnableInstantCook)
            yield return null;

        if (GameController.Instance.EnableInstantCook && startTimer) doughTimer.AnimOut();

        foreach (var holder in gameManager.PizzaHolder.HolderElements) {
            // Only childCount is checked here, while CanEnableDough also requires the holder to be
            // active.
            if (holder.childCount == 0) {
                Instantiate(gameManager.PizzaPrefab, holder);
                break;
            }
        }

        animator.Play("Idle");

        if (!GameController.Instance.EnableInstantCook) {
            yield return new WaitForSeconds(0.2f);
        }
        else {
            //Sólo funciona así
            yield return new WaitForFixedUpdate();
            instantCook.SetActive(true);
        }

        OnDoughFinish();

        image.raycastTarget = true;
        isEnable = false;
        currentDoughEnable--;
    }
}
