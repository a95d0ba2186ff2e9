using UnityEngine;

/// <summary>
/// Class to add a extension method to Renderer and RectTransform.
/// </summary>
public static class RendererExtensions
{
    /// <summary>
    /// Counts how many of the rect's four world corners land inside the full screen rectangle
    /// through this camera.
    /// </summary>
    static int CountCornersVisibleFrom(this RectTransform rectTransform, Camera camera)
    {
        Rect screenBounds = new Rect(0f, 0f, Screen.width, Screen.height); // Screen space bounds (assumes camera renders across the entire screen)
        Vector3[] objectCorners = new Vector3[4];
        rectTransform.GetWorldCorners(objectCorners);

        int visibleCorners = 0;
        Vector3 tempScreenSpaceCorner; // Cached
        for (var i = 0; i < objectCorners.Length; i++) // For each corner in rectTransform
        {
            tempScreenSpaceCorner = camera.WorldToScreenPoint(objectCorners[i]); // Transform world space position of corner to screen space
            // Contains checks only x and y, so depth from the camera plays no part.
            if (screenBounds.Contains(tempScreenSpaceCorner)) // If the corner is inside the screen
            {
                visibleCorners++;
            }
        }
        return visibleCorners;
    }

    public static bool IsFullyVisibleFrom(this RectTransform rectTransform, Camera camera)
    {
        return CountCornersVisibleFrom(rectTransform, camera) == 4; // True if all 4 corners are visible
    }

    public static bool IsVisibleFrom(this RectTransform rectTransform, Camera camera)
    {
        // A rect that covers the whole screen with every corner off-screen counts as not visible.
        return CountCornersVisibleFrom(rectTransform, camera) > 0; // True if any corners are visible
    }
}
