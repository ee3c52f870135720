/*
 * Shares a printable sheet image for one of three sizes through the native share sheet. The enum
 * value's name becomes the file name, so each size needs a matching jpg, and a missing file makes
 * the call return quietly.
 */
using UnityEngine;
using System.IO;
using System;

public class PrintButton
{
    public enum sheetSizes { TwentyByTwenty, FortyByForty, FortyByTwenty };

    public static void ShareSheet(sheetSizes size)
    {
        Debug.LogError("sharing: " + size);
        // For example FortyByTwenty resolves to the streaming assets path plus
        // "/PP/Sheets/FortyByTwenty.jpg".
        string path = Application.streamingAssetsPath + "/PP/Sheets/" + size + ".jpg";
        
        if (!File.Exists(path))
            return;

        //grab and share the image
        byte[] imageData = File.ReadAllBytes(path);

        string title = size + " sheet";
        string description = title;
        UInt32 imageSize = Convert.ToUInt32(imageData.Length);
        ActivityView.UIActivityType[] activities =
        {
            new ActivityView.UIActivityType(),
            ActivityView.UIActivityType.Mail,
            ActivityView.UIActivityType.Message,
            ActivityView.UIActivityType.SaveToCameraRoll,
            ActivityView.UIActivityType.PostToFacebook,
            ActivityView.UIActivityType.PostToTwitter,
            ActivityView.UIActivityType.CopyToPasteboard
        };

        // The image length is passed as an unsigned byte count alongside the data.
        ActivityView.Share(title, description, imageData, Convert.ToUInt32(imageData.Length), activities);
    }
}
