/*
 * After enabling, moves a shockwave sideways until it has covered maxDistanceBeforeDisable along
 * x, then deactivates itself so the next SetActive(true) restarts it. The sign of direction sets
 * the travel direction and mirrors the sprite through localScale.x. With the defaults, 10 units at
 * speed 20 take half a second of scaled time.
 */
using UnityEngine;
using System.Collections;

public class Shockwave : MonoBehaviour {

  public float maxDistanceBeforeDisable = 10;
  public float moveSpeed = 20;
  public int direction = -1;
  float distanceTravelled;
  Vector3 previousPosition;

  void OnEnable () {
    distanceTravelled = 0;

    if (direction > 0) {
      transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
    }
    else {
      transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
    }

    StartCoroutine(UpdatePosition());
	
	}
  
  IEnumerator UpdatePosition() {
    while (distanceTravelled < maxDistanceBeforeDisable) {
      previousPosition = transform.position;
      transform.Translate(Vector3.right * direction * moveSpeed * EnhancedTime.DeltaTimeScaled);
      // Only x displacement is counted, as an absolute value.
      distanceTravelled += Mathf.Abs( transform.position.x - previousPosition.x);
      yield return null;
    }
    gameObject.SetActive(false);
  }
}
