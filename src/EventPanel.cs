/// <summary>
/// Forwards FinishInitPanel to EventsManager.EnablePresentPanel, which may show the present panel.
/// </summary>
public class EventPanel : Panel
{
    public void FinishInitPanel()
    {
        EventsManager.Instance.EnablePresentPanel();
    }
}
