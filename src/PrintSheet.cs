/*
 * When clicked, shares the sheet for the size chosen in the inspector.
 */
using UnityEngine;

public class PrintSheet : MonoBehaviour
{

    public PrintButton.sheetSizes size;

    // Use this for initialization
    void Start()
    {

    }

    private void OnClick()
    {
        PrintButton.ShareSheet(size);
    }
}
