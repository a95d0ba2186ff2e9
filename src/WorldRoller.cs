/*
 * Animates a roller on the world map: it pops in near its spawn point, waits a random few seconds,
 * then flies to a target and destroys itself. Hovering it while it is idle starts the flight
 * early. The enable flag gates both the hover and the timer so only one flight starts, and static
 * events report hover, exit and arrival.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WorldRoller : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Empty default handlers let these events be raised without a null check.
    /// </summary>
    public static event System.Action OnRollerEnter = () => { };
    public static event System.Action OnRollerExit = () => { };
    public static event System.Action OnRollerDestroy = () => { };

    [SerializeField]
    private ParticleSystem[] particles;
    [SerializeField]
    private Image image;

    /// <summary>
    /// True only while the roller may start its flight; it is cleared during the intro and once a
    /// flight begins.
    /// </summary>
    private bool enable;
    private float waitTime;
    private Vector3 target;
    private AudioSource audioSource;

    public void InitRoller(Vector3 target)
    {
        this.target = target;
        waitTime = Random.Range(2.25f, 3.5f);
        enable = true;
        audioSource = GetComponent<AudioSource>();

        // Counts every roller created, in shared player data.
        PlayerData.totalRollers++;

        foreach (ParticleSystem particle in particles)
        {
            particle.Stop();
            particle.gameObject.SetActive(false);
        }
        StartCoroutine(MoveRollersToInit());
    }

    IEnumerator MoveRollersToInit()
    {
        float startTime = Time.time;
        float animTime = 2f;
        RectTransform rectTransform = GetComponent<RectTransform>();
        // The roller settles at a random offset of -50 to 100 units on each axis from its spawn
        // position.
        Vector2 initPosition = new Vector2(rectTransform.anchoredPosition.x + Random.Range(-50f, 100f), rectTransform.anchoredPosition.y + Random.Range(-50f, 100f));
        float distance = Vector2.Distance(rectTransform.anchoredPosition, initPosition);

        transform.localScale = Vector3.zero;
        image.color = new Color(image.color.r, image.color.g, image.color.b, 0);

        // Hovering here would start a flight partway through the intro. Input comes back on
        // once the intro loop ends.
        enable = false;

        while (distance > 0.1f)
        {
            float currentTime = Time.time - startTime;
            // The lerp factor grows with elapsed time, so after two seconds it reaches 1 and the
            // roller lands exactly, which ends the loop.
            rectTransform.anchoredPosition = Vector2.Lerp(rectTransform.anchoredPosition, initPosition, currentTime / animTime);
            distance = Vector2.Distance(rectTransform.anchoredPosition, initPosition);

            transform.localScale = Vector2.Lerp(transform.localScale, Vector3.one, currentTime / animTime);
            // Alpha rises by 0.2 per frame, so the roller is opaque after about five frames.
            image.color = new Color(image.color.r, image.color.g, image.color.b, image.color.a + 0.2f);
            yield return null;
        }
        enable = true;
        transform.localScale = Vector3.one;

        StartCoroutine(WaitStart());
    }
    IEnumerator WaitStart()
    {
        yield return new WaitForSeconds(waitTime);

        // A hover during the wait has already started the flight and cleared enable, so this skips
        // a second flight.
        if (enable)
        {
            StartCoroutine(MoveRollerToTarget());
        }
    }

    IEnumerator MoveRollerToTarget()
    {
        float startTime = Time.time;
        float animTime = .5f;
        float distance = Vector2.Distance(transform.position, target);

        enable = false;

        audioSource.Play();

        foreach (ParticleSystem particle in particles)
        {
            particle.gameObject.SetActive(true);
            particle.Play();
        }

        while (distance > 0.1f)
        {
            float currentTime = Time.time - startTime;
            transform.position = Vector2.Lerp(transform.position, target, currentTime / animTime);
            distance = Vector2.Distance(transform.position, target);

            // Within 0.7 units of the target, the roller shrinks and fades by 0.2 per frame.
            if (distance < 0.7f )
            {
                if (transform.localScale.x > 0)
                {
                    transform.localScale -= Vector3.one * 0.2f;
                    image.color = new Color(image.color.r, image.color.g, image.color.b, image.color.a - 0.2f);
                }

            }
            yield return null;
        }
        // Raised once per roller, just before the object is destroyed.
        OnRollerDestroy();
        Destroy(gameObject);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (enable)
        {
            OnRollerEnter();
            StartCoroutine(MoveRollerToTarget());
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Raised on every exit, whether or not the hover started a flight.
        OnRollerExit();
    }
}
