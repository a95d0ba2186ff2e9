/*
 * Plays the Shine state at random intervals of real time between minRandomTime and maxRandomTime,
 * after a random first delay of up to initTime. It keeps doing so while the object stays active.
 */
using System.Collections;
using UnityEngine;

public class Shine : MonoBehaviour
{
    Animator animator;

    [SerializeField] float initTime = 3.0f;
    [SerializeField] float minRandomTime = 2.2f;
    [SerializeField] float maxRandomTime = 5.0f;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    void Start()
    {
        StartCoroutine(EnableShine());
    }

    IEnumerator EnableShine()
    {
        yield return new WaitForSecondsRealtime(Random.Range(0.0f, initTime));

        while (true)
        {
            float delay = UnityEngine.Random.Range(minRandomTime, maxRandomTime);

            animator.Play("Shine");

            yield return new WaitForSecondsRealtime(delay);
        }
    }
}
