using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A client's patience bar. It counts down in game time unless paused (tutorial) or held full
/// (freeze), and GetTimerPercent reads exactly 0 once the time is out.
/// </summary>
public class ClientTimer : MonoBehaviour
{
    [SerializeField] private Image timerImage;

    private float timerTime;
    private float currentTime;
    private bool pause;
    private bool freeze;

    /// <summary>
    /// Leaves the pause as it is: a client that spawns during the tutorial is paused before its
    /// timer starts.
    /// </summary>
    public void InitTimer(float seconds)
    {
        timerTime = seconds;
        currentTime = seconds;
        freeze = false;
        UpdateImage();
    }

    private void Update()
    {
        if (pause || freeze) return;

        currentTime = Mathf.Max(currentTime - Time.deltaTime, 0f);
        UpdateImage();
    }

    public void PauseTimer()
    {
        pause = true;
    }

    public void ResumeTimer()
    {
        pause = false;
    }

    public void AddTime(float seconds)
    {
        currentTime = Mathf.Min(currentTime + seconds, timerTime);
        UpdateImage();
    }

    public void RemoveTime(float seconds)
    {
        currentTime = Mathf.Max(currentTime - seconds, 0f);
        UpdateImage();
    }

    public void ResetTimer()
    {
        ResetTimer(false);
    }

    /// <summary>
    /// Fills the bar again. With freeze true it also holds it full until the next reset without
    /// it; Client calls this every frame while clients are frozen, and once more when the freeze
    /// ends.
    /// </summary>
    public void ResetTimer(bool freeze)
    {
        this.freeze = freeze;
        currentTime = timerTime;
        UpdateImage();
    }

    public float GetTimerPercent()
    {
        return currentTime / timerTime;
    }

    private void UpdateImage()
    {
        timerImage.fillAmount = GetTimerPercent();
    }
}
