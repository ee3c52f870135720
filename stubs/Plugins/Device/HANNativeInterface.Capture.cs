/*
 * Stand-in for the native HAN library's camera capture of a printed level sheet: there is no
 * camera, so a capture answers, once the scene change its caller asks for has happened, with a
 * blank glyph grid of the asked sheet size.
 */
using UnityEngine;

public static partial class HANNativeInterface
{
	public delegate void GlyphGridCallback(HAN.GlyphGrid glyphGrid);

	// Starts a capture of a columns x rows sheet. onCaptured gets the grid on the capture's second
	// frame, so a scene load that the caller asks for meanwhile is done first.
	public static void CaptureSheetGrid(int columns, int rows, GlyphGridCallback onCaptured)
	{
		GameObject holder = new GameObject("HANNativeCapture");
		Object.DontDestroyOnLoad(holder);
		CaptureAnswer answer = holder.AddComponent<CaptureAnswer>();
		answer.columns = columns;
		answer.rows = rows;
		answer.onCaptured = onCaptured;
	}

	class CaptureAnswer : MonoBehaviour
	{
		public int columns;
		public int rows;
		public GlyphGridCallback onCaptured;
		bool waited;

		void Update()
		{
			if (!waited)
			{
				waited = true;
				return;
			}
			Destroy(gameObject);
			if (onCaptured != null)
				onCaptured(new HAN.GlyphGrid(columns, rows));
		}
	}
}
