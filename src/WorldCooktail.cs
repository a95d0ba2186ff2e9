/*
 * Animates a cocktail pickup. InitCooktail counts it in PlayerData at once, then the cocktail arcs
 * to its resting spot, waits, and flies to a target transform. On arrival it refreshes the
 * cocktails banner and destroys itself. Collection starts on a pointer hover or, failing that,
 * after a random 5 to 10 second wait, and the enable flag lets only the first of these run. Static
 * events report hover enter and exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

public class WorldCooktail : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private Image image;

    public static event System.Action OnCooktailEnter = delegate { };
    public static event System.Action OnCooktailExit = delegate { };

    private bool enable;
    private float waitTime;
    private Vector2 initPosition;
    private Transform target;
    private AudioSource audioSource;
    private RectTransform rectTransform;

    public void InitCooktail(Transform target, Vector2 initPosition)
    {
        this.initPosition = initPosition;
        this.target = target;
        waitTime = Random.Range(5f, 10f);
        enable = true;
        audioSource = GetComponent<AudioSource>();
        rectTransform = GetComponent<RectTransform>();
        // The counter rises at spawn, before the cocktail is collected.
        PlayerData.cooktail++;

        StartCoroutine(MoveCooktailToInitPosition());
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (enable)
        {
            OnCooktailEnter();
            StartCoroutine(MoveCooktailToTarget());
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnCooktailExit();
    }

    IEnumerator MoveCooktailToInitPosition()
    {
        float startTime = Time.time;
        float animTime = 0.5f;
        Vector2 startPosition = rectTransform.anchoredPosition;
        // The control point sits at half the end x and 100 units above the end y, so an
        // initPosition of (200, 50) gives (100, 150) and the path bows upward.
        Vector2 middlePoint = new Vector2(initPosition.x / 2f, initPosition.y + 100f);

        while (Time.time < startTime + animTime)
        {
            float currentTime = Time.time - startTime;
            // The curve parameter is elapsed time times three, while the loop runs for 0.5 s.
            rectTransform.anchoredPosition = LorribexUtils.Bezier(currentTime * 3, startPosition, middlePoint, initPosition);

            yield return null;
        }

        StartCoroutine(WaitStart());
    }

    IEnumerator WaitStart()
    {
        yield return new WaitForSeconds(waitTime);

        if (enable)
        {
            StartCoroutine(MoveCooktailToTarget());
        }
    }

    IEnumerator MoveCooktailToTarget()
    {
        float startTime = Time.time;
        float animTime = 0.5f;
        enable = false;
        audioSource.Play();

        while (Time.time < startTime + animTime)
        {
            float currentTime = Time.time - startTime;
            // The target position is read each frame, so a moving target is still followed.
            transform.position = Vector2.Lerp(transform.position, target.position, currentTime / animTime);

            float distance = Vector2.Distance(transform.position, target.position);

            if (distance < 0.7f)
            {
                if (transform.localScale.x > 0f)
                {
                    transform.localScale = transform.localScale - Vector3.one * 0.2f;
                    image.color = new Color(image.color.r, image.color.g, image.color.b, image.color.a - 0.2f);

                    // The loop ends on the first frame within 0.7 units after one shrink step, or
                    // else at 0.5 s.
                    break;
                }
            }

            yield return null;
        }

        // The banner refresh runs once, just before the object is destroyed.
        WorldInterfaceManager.Instance.CocktailsBanner.UpdateCooktails();

        Destroy(gameObject);
    }
}
