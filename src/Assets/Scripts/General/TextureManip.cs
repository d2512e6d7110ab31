/*
 * Blends one texture onto a new copy of another and returns the copy; only the copy is written to.
 * The inversed form mirrors the top texture left to right. Pixels of the top that fall outside the
 * background are skipped.
 */
using UnityEngine;

public static class TextureManip
{
    public static Texture2D DrawTextureOnTexture(Texture2D background, Texture2D top, int x, int y)
    {
        return drawTexture(background, top, x, y, false);
    }

    public static Texture2D DrawTextureInversedOnTexture(Texture2D background, Texture2D top, int x, int y)
    {
        return drawTexture(background, top, x, y, true);
    }

    // a copy of the background with the top drawn over it at x, y (mirrored when inversed)
    private static Texture2D drawTexture(Texture2D background, Texture2D top, int x, int y, bool inversed)
    {
        Texture2D result = new Texture2D(background.width, background.height);
        result.SetPixels(background.GetPixels());

        for (int i = 0; i < top.width; i++)
        {
            for (int j = 0; j < top.height; j++)
            {
                // Top pixel (i, j) lands at (x + i, y + j); with x = -2 the top's first two
                // columns fall off the left edge.
                if (x + i < 0 || x + i >= result.width || y + j < 0 || y + j >= result.height)
                    continue;

                Color topColor = top.GetPixel(inversed ? top.width - 1 - i : i, j);
                // The blend weight is the top pixel's alpha: 0 keeps the background, 1 replaces
                // it, 0.5 gives the midpoint.
                result.SetPixel(x + i, y + j, Color.Lerp(result.GetPixel(x + i, y + j), topColor, topColor.a));
            }
        }

        result.Apply();
        return result;
    }
}
