/*
 * The health bar a boss fight puts on screen. SetBoss hands it the boss; the bar then sits under
 * the HUD's camera centre at the local position the prefab gives it, and every frame scales its
 * fill sprite to the boss's remaining share of health (0.25 left shows a quarter bar). Once the
 * boss is dead or gone the bar removes itself.
 */
using UnityEngine;

public class BossHealthBar : MonoBehaviour
{
	public tk2dSprite fill;

	Health bossHealth;
	bool hasBoss;

	public void SetBoss(Transform boss)
	{
		hasBoss = true;
		bossHealth = boss.GetComponent<Health>();
		Vector3 localPosition = transform.localPosition;
		transform.parent = GameHUD.manager.uiCameraCenter.transform;
		transform.localPosition = localPosition;
	}

	void Update()
	{
		if (!hasBoss)
		{
			return;
		}
		if (bossHealth == null || !bossHealth.IsAlive)
		{
			Destroy(gameObject);
			return;
		}
		float share = Mathf.Clamp01(bossHealth.CurrentHitPoints / bossHealth.MaximumHitPoints);
		fill.scale = new Vector3(share, fill.scale.y, fill.scale.z);
	}
}
