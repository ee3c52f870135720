/*
 * The HUD's hot-swap button, the one showing the active hero's portrait. Each press on its tk2d
 * button broadcasts ToggleHotSwapWheel with itself as sender, so the wheel opens on one press and
 * closes on the next.
 */
using UnityEngine;

public class HotSwapButton : MonoBehaviour {

	void Start () {
		GetComponent<tk2dUIItem>().OnDown += HotSwapButtonPressed;
	}

	void HotSwapButtonPressed () {
		Messenger.Broadcast<object>("ToggleHotSwapWheel", this);
	}
}
