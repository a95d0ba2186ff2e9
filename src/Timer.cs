using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Countdown shown as a radial fill. Callers switch it on before InitTimer; when the time is up it
/// switches itself off and raises OnTimerFinish once, so activeSelf reads as "running".
/// </summary>
public class Timer : MonoBehaviour
{
    [SerializeField] private Image timerImage;

    public event Action OnTimerFinish = delegate { };

    const float ANIM_OUT_TIME = 0.2f;

    private float timerTime;
    private float currentTime;
    private bool running;

    protected bool Running { get { return running; } }

    /// <summary>
    /// Only ClientTip passes flag true, and nothing there shows what it changes, so it is unused.
    /// </summary>
    public void InitTimer(float seconds, bool flag = false)
    {
        // Cancels an AnimOut still playing from the last use.
        StopAllCoroutines();
        transform.localScale = Vector3.one;

        timerTime = seconds;
        currentTime = seconds;
        running = true;

        UpdateImage();
    }

    protected virtual void Update()
    {
        if (!running) return;

        currentTime -= Time.deltaTime;

        if (currentTime <= 0)
        {
            FinishTimer();
        }
        else
        {
            UpdateImage();
        }
    }

    /// <summary>
    /// Shrinks the timer away without raising OnTimerFinish. A timer already switched off is left
    /// as it is.
    /// </summary>
    public virtual void AnimOut()
    {
        running = false;

        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(AnimOutTimer());
        }
    }

    public void StopTimer()
    {
        running = false;
    }

    /// <summary>
    /// Switched off before raising, so a listener can start this timer again.
    /// </summary>
    protected void FinishTimer()
    {
        running = false;
        currentTime = 0;
        UpdateImage();
        gameObject.SetActive(false);

        OnTimerFinish();
    }

    /// <summary>
    /// Switches the timer off without raising OnTimerFinish.
    /// </summary>
    protected void HideTimer()
    {
        running = false;
        gameObject.SetActive(false);
    }

    private void UpdateImage()
    {
        timerImage.fillAmount = currentTime / timerTime;
    }

    private IEnumerator AnimOutTimer()
    {
        float startTime = Time.time;

        while (Time.time < startTime + ANIM_OUT_TIME)
        {
            transform.localScale = Vector3.one * (1f - (Time.time - startTime) / ANIM_OUT_TIME);
            yield return null;
        }

        transform.localScale = Vector3.one;
        gameObject.SetActive(false);
    }
}
