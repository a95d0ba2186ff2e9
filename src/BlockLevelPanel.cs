/*
 * Stores the level chosen through InitPanel. When the find-level button is used, it disables
 * clicks, waits half a second, then moves the world view to the farmeable level that the world
 * manager returns for that choice.
 */
using UnityEngine;

public class BlockLevelPanel : Panel
{
    private WorldInterfaceManager worldInterfaceManager;
    private WorldManager worldManager;

    private int selectLevel;

    protected override void Awake()
    {
        base.Awake();

        worldInterfaceManager = WorldInterfaceManager.Instance;
        worldManager = WorldManager.Instance;
    }

    public void InitPanel(int selectLevel)
    {
        this.selectLevel = selectLevel;
    }

    public void OnFindFarmeableLevel()
    {
        StartCoroutine(SelectLevel());
    }

    private System.Collections.IEnumerator SelectLevel()
    {
        OnClickDisable();

        yield return new WaitForSeconds(0.5f);

        worldInterfaceManager.MoveWorldTo(worldManager.GetFarmeableLevel(selectLevel));
    }
}
