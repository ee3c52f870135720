/*
 * Shows a reminder panel before scanning paper. The dismiss and print buttons both just destroy
 * the panel. The scan button asks the page controller's add-sheet menu to capture a 40x20 sheet.
 */
using UnityEngine;

public class PPScanReminder : UIMenu {
	
	public PPEditorController pageController;
	public GameObject uiButtonScan;
	public GameObject uiButtonPrint;

	void Awake() {
		if (GameObject.Find("PageController")) {
			pageController = GameObject.Find("PageController").GetComponent<PPEditorController>();
		}
		
		UIEventListener.Get(uiButtonDismiss).onClick += DismissButtonPressed;
		UIEventListener.Get(uiButtonScan).onClick += ScanButtonPressed;
		UIEventListener.Get(uiButtonPrint).onClick += DismissButtonPressed;
	}
	
	void DismissButtonPressed(GameObject sender) {
		Destroy(gameObject);
	}
	
	void ScanButtonPressed(GameObject sender) {
		// This leaves the reminder in place; only dismiss or print remove it.
		pageController.uiMenuAddSheet.ButtonCapturePressed(SheetSize.Sheet40x20);
	}
}
