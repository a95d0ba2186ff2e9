/*
 * Animates a collectible coin through three phases. InitCoins stores the reward and the target,
 * then the coin fades and grows in at a random nearby spot, waits, and flies to the target, where
 * it credits coins and destroys itself. The enable flag gates collection: it is false during the
 * spawn animation and set false again when collection starts, so a hover or the timer can start
 * MoveCoin only once. Static events report hover enter, hover exit and destruction to listeners.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

public class WorldCoin : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private ParticleSystem[] particles;
    [SerializeField] private Image image;

    public static event System.Action OnCoinEnter = delegate { };
    public static event System.Action OnCoinExit = delegate { };
    public static event System.Action OnCoinDestroy = delegate { };

    private bool enable;
    private int coinsCost;
    private float waitTime;
    private Vector3 target;
    private AudioSource audioSource;

    public void InitCoins(int coinsCost, Vector3 target)
    {
        this.coinsCost = coinsCost;
        this.target = target;
        // This is the auto-collect delay, 2.25 to 3.5 seconds after the coin settles.
        waitTime = Random.Range(2.25f, 3.5f);
        enable = true;
        audioSource = GetComponent<AudioSource>();
        // Particles start hidden and are shown only when the coin is collected.
        foreach(ParticleSystem particle in particles)
        {
            particle.Stop();
            particle.gameObject.SetActive(false);
        }

        StartCoroutine(MoveCoinsToInit());
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (enable)
        {
            OnCoinEnter();
            StartCoroutine(MoveCoin());
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnCoinExit();
    }

    IEnumerator MoveCoinsToInit()
    {
        float startTime = Time.time;
        float animTime = 2f;
        RectTransform rectTransform = GetComponent<RectTransform>();
        // The offsets run from -50 to 100 anchored units on each axis, so the coin tends to drift
        // up and to the right.
        Vector2 initPosition = new Vector2(rectTransform.anchoredPosition.x + Random.Range(-50f, 100f), rectTransform.anchoredPosition.y + Random.Range(-50f, 100f));
        float distance = Vector2.Distance(rectTransform.anchoredPosition, initPosition);

        transform.localScale = Vector3.zero;
        image.color = new Color(image.color.r, image.color.g, image.color.b, 0f);
        enable = false;

        while (distance > 0.1f)
        {
            float currentTime = Time.time - startTime;
            // Lerping from the current position with a growing fraction speeds the move up; at 2 s
            // the fraction reaches 1, so the coin lands exactly and the loop ends.
            rectTransform.anchoredPosition = Vector2.Lerp(rectTransform.anchoredPosition, initPosition, currentTime / animTime);

            distance = Vector2.Distance(rectTransform.anchoredPosition, initPosition);

            transform.localScale = Vector2.Lerp(transform.localScale, Vector3.one, currentTime / animTime);
            // Starting from zero, alpha reaches 1 after five frames, well before the move
            // finishes.
            image.color = new Color(image.color.r, image.color.g, image.color.b, image.color.a + 0.2f);

            yield return null;
        }

        enable = true;

        transform.localScale = Vector3.one;

        // If the pointer never hovers, WaitStart collects the coin on its own.
        StartCoroutine(WaitStart());
    }

    IEnumerator WaitStart()
    {
        yield return new WaitForSeconds(waitTime);

        if (enable)
        {
            StartCoroutine(MoveCoin());
        }
    }

    IEnumerator MoveCoin()
    {
        float startTime = Time.time;
        float animTime = 0.5f;
        enable = false;

        // Coins are credited before the flight, so the reward does not depend on the animation
        // finishing.
        WorldInterfaceManager.Instance.UpdateCoins(coinsCost);
        audioSource.Play();

        foreach (ParticleSystem particle in particles)
        {
            particle.gameObject.SetActive(true);
            particle.Play();
        }

        // The flight is bounded by 0.5 s, not by distance. Within 0.7 units, each frame cuts scale
        // and alpha by 0.2, so a full-size coin vanishes in five frames.
        while (Time.time < startTime + animTime)
        {
            float currentTime = Time.time - startTime;
            transform.position = Vector2.Lerp(transform.position, target, currentTime / animTime);

            float distance = Vector2.Distance(transform.position, target);

            if (distance < 0.7f)
            {
                if (transform.localScale.x > 0f)
                {
                    transform.localScale = transform.localScale - Vector3.one * 0.2f;
                    image.color = new Color(image.color.r, image.color.g, image.color.b, image.color.a - 0.2f);
                }
            }

            yield return null;
        }

        OnCoinDestroy();

        Destroy(gameObject);
    }
}
