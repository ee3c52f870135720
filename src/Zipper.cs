/*
 * The game's zip helper. GetZip packs the listed files into one zip held in memory, each file at
 * the archive's top level under its own file name, and returns the zip's bytes; that is how a
 * project's files are uploaded. ExtractFromStream unpacks the bytes of a downloaded zip into a
 * folder, creating it and overwriting files already there, and reports whether it succeeded.
 */
using System.IO;
using Ionic.Zip;
using UnityEngine;

public class Zipper
{
	public static byte[] GetZip(string[] files)
	{
		using (ZipFile zip = new ZipFile())
		{
			foreach (string file in files)
			{
				zip.AddFile(file, "");
			}
			using (MemoryStream output = new MemoryStream())
			{
				zip.Save(output);
				return output.ToArray();
			}
		}
	}

	public static bool ExtractFromStream(byte[] data, string outFolder)
	{
		try
		{
			Directory.CreateDirectory(outFolder);
			using (ZipFile zip = ZipFile.Read(new MemoryStream(data)))
			{
				zip.ExtractAll(outFolder, ExtractExistingFileAction.OverwriteSilently);
			}
			return true;
		}
		catch (System.Exception e)
		{
			Debug.Log("Zipper: could not extract into " + outFolder + ": " + e.Message);
			return false;
		}
	}
}
