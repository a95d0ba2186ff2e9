/*
 * Shows an event present. A click starts its animation; when AnimaionEvents reports the end,
 * rewards spawn and the present for the current five-level group is marked claimed.
 */
using UnityEngine;

public class EventPresentPanel : Panel
{
    [SerializeField] Animator presentAnimator;

    AnimaionEvents animaionEvents;

    protected override void Awake()
    {
        base.Awake();
        animaionEvents = presentAnimator.GetComponent<AnimaionEvents>();
    }

    private void OnEnable()
    {
        animaionEvents.OnFinishAnimation += OnFinishAnimation;
    }

    private void OnDisable()
    {
        animaionEvents.OnFinishAnimation -= OnFinishAnimation;
    }

    public void OnClickPresent()
    {
        presentAnimator.SetTrigger("ClickPresent");
    }

    public void OnExitPanel()
    {
        // For example, currentEventLevel 9 gives (9+1)/5-1 = 1. The panel closes through
        // OnClickDisable only once that present is claimed.
        if (PlayerData.currentEvent.eventPresent[(PlayerData.currentEvent.currentEventLevel+1) / 5 - 1]) OnClickDisable();      
    }

    void OnFinishAnimation()
    {
        EventsManager.Instance.SpawnEventReward();
        PlayerData.currentEvent.eventPresent[(PlayerData.currentEvent.currentEventLevel+1) / 5 - 1] = true;
    }
}
