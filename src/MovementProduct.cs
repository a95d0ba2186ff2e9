/*
 * Moves an object toward a target while shrinking it, then destroys it; disabling the object stops
 * the move.
 */
using System.Collections;
using UnityEngine;

public class MovementProduct : MonoBehaviour
{
    void OnDisable()
    {
        StopAllCoroutines();
    }

    public virtual void InitMove(Vector3 targetPosition)
    {
        StartCoroutine(MoveProduct(targetPosition));
    }

    protected IEnumerator MoveProduct(Vector3 targetPosition)
    {
        float startTime = Time.time;
        float animTime = 1;

        float distance = Vector2.Distance(transform.position, targetPosition);

        // Each frame lerps from the current position with a fraction that grows with elapsed time,
        // so motion eases out. The fraction reaches 1 after animTime seconds. The loop ends within
        // 1 unit, measured in 2D.
        while (distance > 1)
        {
            float currentTime = Time.time - startTime;

            transform.position = Vector2.Lerp(transform.position, targetPosition, currentTime / animTime);
            transform.localScale = Vector2.Lerp(transform.localScale, Vector2.one * 0.5f, currentTime / animTime);

            distance = Vector2.Distance(transform.position, targetPosition);
            yield return null;
        }

        yield return null;
        Destroy(gameObject);
    }
}
