/*
 * Moves UI background layers in proportion to a scrolling content rect. Awake first scrolls the
 * content so the current world's city sits where the first city was, then places each layer at the
 * content position times its speed.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
    [System.Serializable]
    public struct Layer
    {
        public RectTransform transform;
        public float speed;
    }
    [SerializeField]
    private RectTransform content;
    [Space]
    [SerializeField]
    private RectTransform[] cities;
    [SerializeField]
    private Layer[] parallaxLayers;

    private void Awake()
    {
        // With city 0 at x 0 and the current city at x 800, the content moves to x -800.
        float scrollPos = cities[0].anchoredPosition.x - cities[PlayerData.currentWorld].anchoredPosition.x;
        content.anchoredPosition = new Vector2(scrollPos, content.anchoredPosition.y);

        for (int i = 0; i < parallaxLayers.Length; i++)
        {
            parallaxLayers[i].transform.anchoredPosition = content.anchoredPosition * parallaxLayers[i].speed;
        }
    }

    public void OnValueChange()
    {
        for (int i = 0; i < parallaxLayers.Length; i++)
        {
            // Only x follows the scroll here, and each layer keeps its own y, unlike in Awake.
            parallaxLayers[i].transform.anchoredPosition = new Vector2(content.anchoredPosition.x * parallaxLayers[i].speed, parallaxLayers[i].transform.anchoredPosition.y);
        }
    }
}
