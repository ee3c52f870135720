/*
 * Stand-in for the community TextureScale script: Bilinear resizes a texture in place, each new
 * pixel blended from the four source pixels around its position.
 */
using UnityEngine;

public static class TextureScale
{
	public static void Bilinear(Texture2D texture, int newWidth, int newHeight)
	{
		int width = texture.width;
		int height = texture.height;
		Color[] source = texture.GetPixels();
		Color[] result = new Color[newWidth * newHeight];
		// Maps the first and last new pixel onto the first and last source pixel.
		float ratioX = newWidth > 1 ? (float)(width - 1) / (newWidth - 1) : 0f;
		float ratioY = newHeight > 1 ? (float)(height - 1) / (newHeight - 1) : 0f;
		for (int y = 0; y < newHeight; y++)
		{
			float sy = y * ratioY;
			int y0 = (int)sy;
			int y1 = Mathf.Min(y0 + 1, height - 1);
			float fy = sy - y0;
			for (int x = 0; x < newWidth; x++)
			{
				float sx = x * ratioX;
				int x0 = (int)sx;
				int x1 = Mathf.Min(x0 + 1, width - 1);
				float fx = sx - x0;
				Color bottom = Color.Lerp(source[y0 * width + x0], source[y0 * width + x1], fx);
				Color top = Color.Lerp(source[y1 * width + x0], source[y1 * width + x1], fx);
				result[y * newWidth + x] = Color.Lerp(bottom, top, fy);
			}
		}
		texture.Resize(newWidth, newHeight);
		texture.SetPixels(result);
		texture.Apply();
	}
}
