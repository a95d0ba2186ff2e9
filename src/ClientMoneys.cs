/*
 * Plays a coin reward. It waits for the container animator's current clip to finish, then swaps
 * the container for a single coin that glides to the top banner's coin icon. When the coin comes
 * within one unit, it raises OnCoinMoveFinish once, and it destroys itself on arrival.
 */
using UnityEngine;

public class ClientMoneys : MonoBehaviour
{
    [SerializeField] GameObject coin;
    [SerializeField] Animator coinsContainer;

    GameInterfaceManager gameInterfaceManager;

    public static event System.Action OnCoinMoveFinish = delegate { };

    void Start()
    {
        gameInterfaceManager = GameInterfaceManager.Instance;
        coin.SetActive(false);
        StartCoroutine(MoveCoins());
    }

    System.Collections.IEnumerator MoveCoins()
    {
        float animTime = 1f;
        float distance = float.MaxValue;
        bool anim = false;
        Vector3 target = gameInterfaceManager.TopBanner.CoinsIcon.transform.position;

        yield return new WaitForSeconds(coinsContainer.GetCurrentAnimatorClipInfo(0)[0].clip.length);

        float startTime = Time.time;

        coinsContainer.gameObject.SetActive(false);
        coin.SetActive(true);

        while (distance > 0f)
        {
            float currentTime = Time.time - startTime;
            distance = Vector2.Distance((Vector2)coin.transform.position, (Vector2)target);

            if (distance < 1 && !anim)
            {
                OnCoinMoveFinish();
                anim = true;
            }

            // The lerp factor reaches 1 after animTime seconds, which puts the coin on the target,
            // so distance becomes zero and the loop ends.
            coin.transform.position = Vector2.Lerp((Vector2)coin.transform.position, (Vector2)target, currentTime / animTime);
            yield return null;
        }

        Destroy(gameObject);
    }
}
