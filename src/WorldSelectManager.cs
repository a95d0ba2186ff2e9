/*
 * Runs the world select screen. On Start it plays its music, outlines the current world's city
 * and, once the first world is finished with only one world saved, turns on the scroll animation.
 * LoadWorld sets the chosen world and loads its scene through the loading panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldSelectManager : MonoBehaviour
{
    [SerializeField]
    private LoadingPanel loadingPanel;
    [SerializeField]
    private Panel lockWorldPanel;
    [SerializeField]
    private Animator scrollAnimator;
    [SerializeField]
    private AudioClip worldSelectdMusic;
    [Header("Cities")]
    [SerializeField]
    private Material outline;
    [SerializeField]
    private Image[] cities;

    private GameController gameController;
    private AudioManager audioManager;

    void Start()
    {
        gameController = GameController.Instance;
        audioManager = AudioManager.Instance;

        loadingPanel.gameObject.SetActive(false);
        audioManager.PlayMusic(worldSelectdMusic);
        UpdateOutline();
        WorldSelectAnimator();
    }

    private void WorldSelectAnimator()
    {
        if(PlayerData.finishFirstWorld && PlayerData.GetWorld().Count == 1)
        {
            scrollAnimator.enabled = true;
        }
    }

    private void UpdateOutline()
    {
        // Only the current world's city gets the outline material; setting null gives the others
        // their default material.
        for (int i = 0; i < cities.Length; i++) {
            if (i == PlayerData.currentWorld) {
                cities[i].material = outline;
            } else {
                cities[i].material = null;
            }
        }
    }

    public void LoadWorld(int world)
    {
        // World 0 always loads. Any later world needs the previous world's stars to reach its
        // level count (e.g. 30 stars over 30 levels unlocks the next), and the save must already
        // hold that previous world.
        if(world-1 >= 0)
        {
            if (PlayerData.GetWorld()[world-1].stars >= PlayerData.GetWorld()[world - 1].levels.Count)
            {
                PlayerData.currentWorld = world;
                UpdateOutline();
                // Entering world 1 first sets up its player data before the scene loads.
                if (world == 1)
                {
                    PlayerData.InitWorldSpain();
                }

                loadingPanel.gameObject.SetActive(true);
                loadingPanel.LoadScene(gameController.WorldScenes[world]);

            }else
            {
                // A locked world changes no state.
                lockWorldPanel.gameObject.SetActive(true);

            }
        }else
        {
            PlayerData.currentWorld = world;
            UpdateOutline();
            loadingPanel.gameObject.SetActive(true);
            loadingPanel.LoadScene(gameController.WorldScenes[world]);

        }
    }
}
