/*
 * Shows the total coin count in this object's tk2d text, refreshed on enable and on every
 * CoinUpdate event.
 */
using UnityEngine;

public class CoinTotal : MonoBehaviour {

	void OnEnable () {
		Unlocks.CoinUpdate += UpdateTotal;
		UpdateTotal();
	}

	void OnDisable () {
		Unlocks.CoinUpdate -= UpdateTotal;
	}

	void UpdateTotal () {
		GetComponent<tk2dTextMesh>().text = Unlocks.GetTotalCoins().ToString ();
	}

}
