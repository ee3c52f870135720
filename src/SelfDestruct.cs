/*
 * Destroys its GameObject once time seconds have passed. When destroyOnDisable is set, it is
 * destroyed as soon as it is disabled instead, after deactivating any linked DummyHeroPickup.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour
{
    public float time = 1;

    void OnDisable()
    {
        if (destroyOnDisable)
        {
            if (dummyHero != null)
            {
                dummyHero.gameObject.SetActive(false);
            }
            Destroy(gameObject);
        }
    }

	void Update ()
	{
        time -= Time.deltaTime;
        // With destroyOnDisable set, the timer still counts down but never triggers destruction.
        if (time <= 0 && !destroyOnDisable)
        {
            Destroy(gameObject);
        }
	}

    public bool destroyOnDisable;
    [HideInInspector]
    public DummyHeroPickup dummyHero;
}
