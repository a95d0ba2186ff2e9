/*
 * Animates a star on the world map in two phases. First it fades and grows in while rising 150
 * units with a sideways sway. Then it arcs toward a target, shrinking near it until it vanishes
 * and is destroyed. InitStar starts the chain, and each coroutine starts the next when it ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class WorldStar : MonoBehaviour
{
    [SerializeField]
    private AnimationCurve animationCurve;
    [SerializeField]
    private ParticleSystem[] particles;
    [SerializeField]
    private Image image;

    private Vector3 target;
    private AudioSource audioSource;

    public void InitStar(Vector3 target)
    {
        this.target = target;

        audioSource = GetComponent<AudioSource>();

        foreach (ParticleSystem particle in particles)
        {
            particle.Stop();
            particle.gameObject.SetActive(false);
        }
        StartCoroutine(MoveStarToInit());
    }

    IEnumerator MoveStarToInit()
    {
        // startTime is taken before the half-second wait, so the lerp factor already starts near
        // 0.125.
        float startTime = Time.time;
        float animTime = 4f;
        RectTransform rectTransform = GetComponent<RectTransform>();
        float initX = rectTransform.anchoredPosition.x;
        Vector2 initPosition = new Vector2(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y + 150f);
        float distance = (initPosition.y - rectTransform.anchoredPosition.y);
        float maxDistance = distance;

        transform.localScale = Vector3.zero;
        image.color = new Color(image.color.r, image.color.g, image.color.b, 0);

        yield return new WaitForSeconds(.5f);
        while (distance > 0.1f)
        {
            float currentTime = Time.time - startTime;
            distance = (initPosition.y - rectTransform.anchoredPosition.y);
            // Progress from 0 to 1 is fed to the curve and scaled to a sideways offset of up to 40
            // units, while y always aims at the risen height.
            Vector2 aux = new Vector2(initX + animationCurve.Evaluate(1f - (distance / maxDistance)) * 40f, initPosition.y);
            rectTransform.anchoredPosition = Vector2.Lerp(rectTransform.anchoredPosition, aux, currentTime / animTime);

            transform.localScale = Vector2.Lerp(transform.localScale, Vector3.one, currentTime / animTime);
            image.color = new Color(image.color.r, image.color.g, image.color.b, image.color.a + 0.2f);
            yield return null;
        }

        transform.localScale = Vector3.one;

        StartCoroutine(MoveStar());
    }

    IEnumerator MoveStar()
    {
        // Distance is measured in local space, so target is expected as a local position.
        float distance = Vector2.Distance(transform.localPosition, target);
        float maxDistance = distance;
        float startTime = Time.time;
        float animTime = 20f;
        // The one-second wait counts toward the 20-second lerp time.
        yield return new WaitForSeconds(1f);

        foreach (ParticleSystem particle in particles)
        {
            particle.gameObject.SetActive(true);
            particle.Play();
        }
        audioSource.Play();

        // The loop ends on scale, not distance, so the star keeps moving until it has fully
        // shrunk.
        while (transform.localScale.x > 0)
        {
            float currentTime = Time.time - startTime;
            distance = Vector2.Distance(transform.localPosition, target);

            // The aim point sits up to 100 units above the target, set by the curve, which bends
            // the path into an arc.
            Vector2 aux = new Vector2(target.x, target.y + animationCurve.Evaluate(1f - (distance / maxDistance)) * 100f);

            transform.localPosition = Vector2.Lerp(transform.localPosition, aux, currentTime / animTime);

            // Inside 150 units the star shrinks by 0.025 per frame, so from scale 1 it takes about
            // 40 frames to vanish.
            if (distance < 150)
            {
                if (transform.localScale.x > 0)
                {
                    transform.localScale -= Vector3.one * .025f;
                }
            }

            yield return null;
        }
        Destroy(gameObject);
    }
}
