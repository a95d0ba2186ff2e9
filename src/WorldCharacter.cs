/*
 * Adds idle motion to a world-map character. Awake optionally starts two coroutines, once each:
 * one mirrors the character horizontally and the other fires a Movement animator trigger. Both
 * repeat at random intervals between the two serialized bounds.
 */
using UnityEngine;
using System.Collections;

public class WorldCharacter : MonoBehaviour
{
    [SerializeField] private bool enableFlip;
    [SerializeField] private bool enableMovement;

    [SerializeField] private float minRandomTime;
    [SerializeField] private float maxRandomTime;

    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();

        if (enableFlip)
        {
            StartCoroutine(FlipCharacter());
        }

        if (enableMovement)
        {
            StartCoroutine(PlayMovementAnimation());
        }
    }

    IEnumerator FlipCharacter()
    {
        while (true)
        {
            float randomTime = Random.Range(minRandomTime, maxRandomTime);
            yield return new WaitForSeconds(randomTime);
            // Negating x mirrors the character, and a second flip restores the original scale.
            transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
        }
    }

    IEnumerator PlayMovementAnimation()
    {
        while (true)
        {
            // This interval is drawn apart from the flip timer, so flips and movements drift apart
            // over time.
            float randomTime = Random.Range(minRandomTime, maxRandomTime);
            yield return new WaitForSeconds(randomTime);
            animator.SetTrigger("Movement");
        }
    }
}
