/*
 * Fires a configured Animator trigger again and again at random intervals, after a random first
 * delay so copies fall out of step.
 */
using System.Collections;
using UnityEngine;

public class RandomizeAnimation : MonoBehaviour
{
    [SerializeField] float initTime;
    [SerializeField] float minRandomTime;
    [SerializeField] float maxRandomTime;

    [SerializeField] string triggerName;

    Animator animator;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    void Start()
    {
        StartCoroutine(EnableAnimation());
    }

    IEnumerator EnableAnimation()
    {
        // Realtime waits keep running while Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(Random.Range(0.0f, initTime));

        while (true)
        {
            float delay = UnityEngine.Random.Range(minRandomTime, maxRandomTime);

            animator.SetTrigger(triggerName);

            yield return new WaitForSecondsRealtime(delay);
        }
    }
}
