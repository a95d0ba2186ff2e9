/*
 * Each time the panel is enabled, fills the description's [X] with the player's stars over the
 * stars needed for the next unlock, wrapped in font, material and size rich-text tags; for
 * example, 7 stars of 10 shows 7/10 on its own line.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class StarPanel : Panel
{
    [SerializeField] TextMeshProUGUI description;
    WorldManager worldManager;
    
    void OnEnable()
    {
        worldManager = WorldManager.Instance;
        description.text = Localization.GetString(PlayerData.gameLanguage, "World_StarPanel").Replace("[X]", "\n "+ "<font=\"OBELIXPRO-CYR SDF\" material=\"OBELIXPRO-CYR SDF Purple\"> <size=72>" + PlayerData.GetStars() + "/"+ worldManager.GetNextStarUnlock() + "</size></font> \n");
    }
     
}
