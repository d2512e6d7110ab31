/*
 * Static tuning values for the faller mini-game: section count and length, camera offset, fall and
 * line-change speeds, and the size and counts of the line grid.
 */
using UnityEngine;

public static class FallerConfig
{
    #region SectionConfig
    public static int SectionsMaxCount = 12;

    public static float SectionLength = 0.02f;
    
    #endregion

    public static float CameraDistance = -0.05f;

    public static float PlayerFallBaseSpeed = 0.02f;

    public static float PlayerChangeLineSpeed = 1.5f;

    public static float LineSizeX = 0.01f;

    public static float LineSizeY = 0.01f;

    public static int LineYCount = 3;

    public static int LineXCount = 2;
}
