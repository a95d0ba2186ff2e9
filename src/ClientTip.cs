/*
 * Offers a tappable tip for clientTipTime seconds and removes it if untapped, unless the level
 * keeps first-client tips. On a tap it reports and credits the coin amount, disables the button
 * and plays a sound. Two coroutines then fly a coin and a tip icon to the top banner, each raising
 * its finish event once when close.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class ClientTip : MonoBehaviour
{
    [SerializeField] Timer tipTimer;
    [SerializeField] AudioClip getSound;

    [SerializeField] protected int clientTipTime;

    [SerializeField] GameObject coin;
    [SerializeField] GameObject tipUI;
    [SerializeField] GameObject coinsContainer;

    GameInterfaceManager gameInterfaceManager;
    GameManager gameManager;

    AudioSource audioSource;
    /// <summary>
    /// Set through TipCoins before a tap; OnTip reports and credits this amount.
    /// </summary>
    int tipCoins;

    /// <summary>
    /// Set on a tap, so the timeout in TipTime leaves the object in place.
    /// </summary>
    bool click;

    public static event Action<int> OnClientTip = delegate { };
    public static event Action OnCoinMoveFinish = delegate { };
    public static event Action OnTipMoveFinish = delegate { };

    public int TipCoins { set => tipCoins = value; }

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    void Start()
    {
        gameManager = GameManager.Instance;
        gameInterfaceManager = GameInterfaceManager.Instance;

        coin.SetActive(false);
        tipUI.SetActive(false);

        StartCoroutine(TipTime());
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    public void OnTip()
    {
        OnClientTip(tipCoins);
        gameInterfaceManager.InputCoins(transform, tipCoins, false);
        GetComponent<Button>().interactable = false;
        tipTimer.AnimOut();
        audioSource.clip = getSound;
        audioSource.Play();
        click = true;
        StartCoroutine(MoveCoins());
        StartCoroutine(MoveTip());
    }

    IEnumerator TipTime()
    {
        tipTimer.gameObject.SetActive(true);
        tipTimer.InitTimer(clientTipTime, true);

        yield return new WaitForSeconds(clientTipTime);

        // A tip left untapped past clientTipTime is destroyed, unless the level sets
        // FirstClientTip.
        if (!gameManager.CurrentLevel.FirstClientTip && !click)
        {
            Destroy(gameObject);
        }
    }

    IEnumerator MoveCoins()
    {
        float startTime = Time.time;
        float distance = float.MaxValue;
        float animTime = 1.0f;
        bool anim = false;

        Vector3 coinTarget = gameInterfaceManager.TopBanner.CoinsIcon.transform.position;
        coinsContainer.gameObject.SetActive(false);
        coin.SetActive(true);

        while (distance > 0)
        {
            float currentTime = Time.time - startTime;
            distance = Vector2.Distance(coin.transform.position, coinTarget);

            // The finish event fires once, when within one unit, before the coin fully arrives.
            if (distance < 1.0f && !anim)
            {
                OnCoinMoveFinish();
                anim = true;
            }

            // t is elapsed time over animTime, applied to the current position, so the coin closes
            // in faster each frame. Once t reaches 1, Lerp lands on the target, distance becomes 0
            // and the loop ends after about one second.
            coin.transform.position = Vector2.Lerp(coin.transform.position, coinTarget, currentTime / animTime);
            yield return null;
        }
    }

    IEnumerator MoveTip()
    {
        float startTime = Time.time;
        float distance = float.MaxValue;
        float animTime = 2.0f;
        bool anim = false;

        Vector3 tipTarget = gameInterfaceManager.TopBanner.TipIcon.transform.position;
        // With zero Tips the icon stays hidden but still moves, and OnTipMoveFinish still fires.
        tipUI.SetActive(gameManager.CurrentLevel.Tips == 0 ? false : true);

        while (distance > 0)
        {
            float currentTime = Time.time - startTime;
            distance = Vector2.Distance(tipUI.transform.position, tipTarget);

            if (distance < 1.0f && !anim)
            {
                OnTipMoveFinish();
                anim = true;
            }

            tipUI.transform.position = Vector2.Lerp(tipUI.transform.position, tipTarget, currentTime / animTime);
            yield return null;
        }
    }
}
