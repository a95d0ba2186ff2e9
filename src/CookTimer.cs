/// <summary>
/// Cook or refill stage: with instant cook on it finishes at once, also when the power-up is
/// switched on partway through the count.
/// </summary>
public class CookTimer : Timer
{
    protected override void Update()
    {
        if (Running && GameController.Instance.EnableInstantCook)
        {
            FinishTimer();
        }
        else
        {
            base.Update();
        }
    }

    /// <summary>
    /// Under instant cook a running stage is finished rather than dropped: Milkshake animates its
    /// refill timer out when the power-up is switched on and then waits for OnTimerFinish.
    /// </summary>
    public override void AnimOut()
    {
        if (Running && GameController.Instance.EnableInstantCook)
        {
            FinishTimer();
        }
        else
        {
            base.AnimOut();
        }
    }
}
