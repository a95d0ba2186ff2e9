/*
 * Animates a power-up reward. An InitPowerUp overload stores the target and reward type, and
 * InitPowerUps adds the reward to its PlayerData counter and picks the sprite. The object then
 * drifts into view near its spawn point with particles playing, waits, and flies to the target.
 * Collection starts on a pointer hover or after a random 2.25 to 3.5 second wait, and the enable
 * flag lets only the first start run. Infinite lives are the one reward applied on arrival instead
 * of at spawn, by extending the heart freeze time. Static events report hover enter and exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;

public class WorldPowerUps : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private ParticleSystem[] particles;
    [SerializeField] private Image image;

    [Header("Image")]
    [SerializeField] private Sprite moreTime;
    [SerializeField] private Sprite moreClients;
    [SerializeField] private Sprite freezeClients;
    [SerializeField] private Sprite multiplieCoins;
    [SerializeField] private Sprite instantCook;
    [SerializeField] private Sprite noBurn;
    [SerializeField] private Sprite infiniteLives;

    public static event System.Action OnPowerUpEnter = delegate { };
    public static event System.Action OnPowerUpExit = delegate { };

    private bool enable;
    private float waitTime;
    private Vector3 target;
    private RewardType rewardType;
    private int time;
    private AudioSource audioSource;
    private GameController gameController;

    /// <summary>
    /// This overload leaves time at 0, so an InfiniteLives reward sent through it adds no minutes.
    /// </summary>
    public void InitPowerUp(Vector3 target, RewardType rewardType)
    {
        this.target = target;
        this.rewardType = rewardType;
        waitTime = Random.Range(2.25f, 3.5f);
        audioSource = GetComponent<AudioSource>();

        foreach (ParticleSystem particle in particles)
        {
            particle.Stop();
            particle.gameObject.SetActive(false);
        }

        InitPowerUps();

        StartCoroutine(MovePowerUpToInit());
    }

    /// <summary>
    /// Stores the minute count that MovePowerUpToTarget adds to the heart freeze time for
    /// InfiniteLives.
    /// </summary>
    public void InitPowerUp(Vector3 target, RewardType rewardType, int time)
    {
        this.target = target;
        this.rewardType = rewardType;
        this.time = time;
        waitTime = Random.Range(2.25f, 3.5f);
        audioSource = GetComponent<AudioSource>();

        foreach (ParticleSystem particle in particles)
        {
            particle.Stop();
            particle.gameObject.SetActive(false);
        }

        InitPowerUps();

        StartCoroutine(MovePowerUpToInit());
    }

    private void InitPowerUps()
    {
        // Counters rise as soon as the power-up spawns, so the reward is kept even if the flight
        // never finishes. InfiniteLives only sets the sprite here, and any other value leaves the
        // current sprite and grants nothing.
        switch (rewardType)
        {
            case RewardType.MoreTime:
                PlayerData.addTime++;
                image.sprite = moreTime;
                break;
            case RewardType.MoreClients:
                PlayerData.addClients++;
                image.sprite = moreClients;
                break;
            case RewardType.FreezeClients:
                PlayerData.freezeClients++;
                image.sprite = freezeClients;
                break;
            case RewardType.MultiplieCoins:
                PlayerData.multiplieCost++;
                image.sprite = multiplieCoins;
                break;
            case RewardType.InstantCook:
                PlayerData.instantCook++;
                image.sprite = instantCook;
                break;
            case RewardType.NoBurn:
                PlayerData.noBurn++;
                image.sprite = noBurn;
                break;
            case RewardType.InfiniteLives:
                image.sprite = infiniteLives;
                break;
            default:
                break;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (enable)
        {
            OnPowerUpEnter();
            StartCoroutine(MovePowerUpToTarget());
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnPowerUpExit();
    }

    IEnumerator MovePowerUpToInit()
    {
        float startTime = Time.time;
        float animTime = 2.5f;
        // Offsets are in world units: x moves up to one unit either way, and y moves only down or
        // stays level.
        Vector2 initPosition = new Vector2(transform.position.x + Random.Range(-1f, 1f), transform.position.y + Random.Range(-1f, 0f));
        float distance = Vector2.Distance(transform.position, initPosition);

        transform.localScale = Vector3.zero;
        image.color = new Color(image.color.r, image.color.g, image.color.b, 0f);
        enable = false;

        // Unlike the coin, this object plays its particles during the spawn drift rather than on
        // collection.
        foreach (ParticleSystem particle in particles)
        {
            particle.gameObject.SetActive(true);
            particle.Play();
        }

        while (distance > 0.1f)
        {
            float currentTime = Time.time - startTime;
            // This is the same speeding-up lerp as the coin; at 2.5 s the fraction reaches 1, so
            // the loop ends.
            transform.position = Vector2.Lerp(transform.position, initPosition, currentTime / animTime);

            distance = Vector2.Distance(transform.position, initPosition);

            transform.localScale = Vector2.Lerp(transform.localScale, Vector3.one, currentTime / animTime);
            image.color = new Color(image.color.r, image.color.g, image.color.b, image.color.a + 0.2f);

            yield return null;
        }

        // Hovering can collect the power-up only from this point on.
        enable = true;

        transform.localScale = Vector3.one;

        StartCoroutine(WaitStart());
    }

    IEnumerator WaitStart()
    {
        yield return new WaitForSeconds(waitTime);

        if (enable)
        {
            StartCoroutine(MovePowerUpToTarget());
        }
    }

    IEnumerator MovePowerUpToTarget()
    {
        float startTime = Time.time;
        float animTime = 0.5f;
        enable = false;

        // This flight ends on distance rather than time, but the fraction reaches 1 at 0.5 s, so
        // the object lands by then.
        float distance = Vector2.Distance(transform.position, target);
        audioSource.Play();

        while (distance > 0.1f)
        {
            float currentTime = Time.time - startTime;
            transform.position = Vector2.Lerp(transform.position, target, currentTime / animTime);

            distance = Vector2.Distance(transform.position, target);

            // Within 0.7 units, scale and alpha fall by 0.2 per frame while scale stays positive.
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

        if(rewardType == RewardType.InfiniteLives)
        {
            gameController = GameController.Instance;
            // An expired freeze restarts from now, while an active one is extended: 10 minutes
            // left plus a time of 30 gives 40 minutes from now.
            if (PlayerData.freezeHeartTime < System.DateTime.UtcNow)
            {
                PlayerData.freezeHeartTime = System.DateTime.UtcNow.AddMinutes(time);
            }
            else
            {
                PlayerData.freezeHeartTime = PlayerData.freezeHeartTime.AddMinutes(time);
            }
            // The heart reset runs only for InfiniteLives, after the new freeze time is stored.
            gameController.ResetHeart();
        }

        Destroy(gameObject);
    }
}
