/*
 * A barrier that steps through a series of damage models as it is hit and finally breaks, plus a
 * decaying wobble that rotates all models together. Each model absorbs the hit count at the same
 * index of hitsEachModelCanTake. When that count runs out, the model is hidden and the next is
 * shown. Running out on the last model plays the death particle and the break sound and disables
 * both colliders. HitByExplosion skips the count and breaks the current model at once.
 */
using UnityEngine;
using System.Collections;
using System;

public class BreakableBarrier : MonoBehaviour 
{
    [SerializeField]
    public GameObject[] damageModels;
    [SerializeField]
    public int[] hitsEachModelCanTake;
    public AudioClip[] hitSounds;
    public AudioClip breakSound;
    public Collider2D bounds;
    public Collider2D hitBox;

    int currentModel;
    int currentHitCountLeft;
    ParticleSystemManager psm;

    float initialAngle = 18;
    float angleDecay = 3;
    float shakeLerpTime = 0.05f;

    public void Awake()
    {
        // hitsEachModelCanTake needs an entry for every model; only model 0 starts visible.
        currentHitCountLeft = hitsEachModelCanTake[currentModel];

        for (int i = 1; i < damageModels.Length; i++)
        {
            damageModels[i].SetActive(false);
        }

        foreach (AudioClip clip in hitSounds)
        {
            Audio.RegisterSoundEffect(clip);
        }

        Audio.RegisterSoundEffect(breakSound);
        psm = ScriptableObject.CreateInstance<ParticleSystemManager>();
        psm.RegisterEffect("DeathParticle", ParticleSystemManager.ParticleTypes.Misc);
    }

    public void StartShakeBarrier(float maxAngle, float newAngleDecay, float shakyLerpTime)
    {
        foreach(GameObject damageModel in damageModels)
        {
            damageModel.transform.SetRotZ(0);
        }

        initialAngle = maxAngle;
        angleDecay = newAngleDecay;
        shakeLerpTime = shakyLerpTime;
        // Started by name so that the string overload of StopCoroutine can cancel a shake already
        // running before the new one begins.
        StopCoroutine("ShakeBarrier");
        StartCoroutine("ShakeBarrier");
    }

    IEnumerator ShakeBarrier()
    {
        float currentLerp = 0;
        float t = 0;
        float startingZRot = damageModels[0].transform.eulerAngles.z;
        // Each run lowers the angle before each of its two swings and restarts itself while the
        // angle stays above zero. Example with 18 and a decay of 3: the swings go to -15, +12, -9,
        // +6, -3 and 0, then the models are set back to 0.
        initialAngle -= angleDecay;

        while(t < 1)
        {
            currentLerp += EnhancedTime.DeltaTimeScaled;
            // Clamping makes t reach exactly 1, so each swing lasts shakeLerpTime of scaled time
            // and ends on its target angle.
            if(currentLerp > shakeLerpTime)
            {
                currentLerp = shakeLerpTime;
            }

            t = currentLerp / shakeLerpTime;

            foreach(GameObject model in damageModels)
            {
                model.transform.SetRotZ(Mathfx.Sinerp(startingZRot, -initialAngle, t));
            }

            yield return null;
        }

		currentLerp = 0;
		t = 0;
        startingZRot = -initialAngle;
        initialAngle -= angleDecay;

        while(t < 1)
        {
            currentLerp += EnhancedTime.DeltaTimeScaled;
            if(currentLerp > shakeLerpTime)
            {
                currentLerp = shakeLerpTime;
            }

            t = currentLerp / shakeLerpTime;

            foreach(GameObject model in damageModels)
            {
                model.transform.SetRotZ(Mathfx.Sinerp(startingZRot, initialAngle, t));
            }

            yield return null;
        }

        if(initialAngle > 0)
        {
            StartCoroutine("ShakeBarrier");
        }
        else
        {
            foreach(GameObject model in damageModels)
            {
                model.transform.SetRotZ(0);
            }
        }
    }

    public void HitByRaycast()
    {
        TakeDamage();
    }

    public void HitByExplosion()
    {
        damageModels[currentModel].SetActive(false);
        DisableColliders();
        if (breakSound != null)
        {
            Audio.PlaySoundEffect(breakSound.name);
        }
    }

    void TakeDamage()
    {
        ReduceHitCount();

        // Example with counts {2, 1}: the second hit hides model 0 and shows model 1 with one hit
        // left, and the third hit breaks the barrier. A hit sound plays only on the switch to a
        // new model, not on every hit.
        if(currentHitCountLeft == 0)
        {
            damageModels[currentModel].SetActive(false);

            if(currentModel < damageModels.Length - 1)
            {
                IncrementToNextDamageModel();
                if(hitSounds.Length > 0)
                {
                    int soundToPlay = UnityEngine.Random.Range(0, hitSounds.Length);
                    Audio.PlaySoundEffect(hitSounds[soundToPlay].name);
                }
            }
            else
            {
                damageModels[currentModel].SetActive(false);
                DisableColliders();
                if (breakSound != null)
                {
                    Audio.PlaySoundEffect(breakSound.name);
                }
            }
        }
    }

    void ReduceHitCount()
    {
        currentHitCountLeft--;

        // Clamped at zero, so further hits after the break keep reaching the break branch.
        if(currentHitCountLeft <= 0)
        {
            currentHitCountLeft = 0;
        }
    }

    void DisableColliders()
    {
        psm.Play("DeathParticle", transform.position, Quaternion.identity);
        bounds.enabled = false;
        hitBox.enabled = false;
    }

    void IncrementToNextDamageModel()
    {
        currentModel++;
        currentHitCountLeft = hitsEachModelCanTake[currentModel];
        damageModels[currentModel].SetActive(true);
    }
}
