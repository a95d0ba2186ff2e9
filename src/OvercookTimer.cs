/// <summary>
/// Burn stage: with no burn on it switches itself off without firing, so the food never burns.
/// Stations only show the no-burn marker and rely on this.
/// </summary>
public class OvercookTimer : Timer
{
    protected override void Update()
    {
        if (Running && GameController.Instance.EnableNoBurn)
        {
            HideTimer();
        }
        else
        {
            base.Update();
        }
    }
}
