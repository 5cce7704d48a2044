/*
 * Secondary weapon that follows the ship's local position each frame while active. When fired, it
 * pops in by scaling from zero to its current scale over 0.3 s. It stops itself once its duration
 * from AEConfig runs out, and it requests camera shake.
 */
using UnityEngine;
using DG.Tweening;

public class AEShield : AESecondWeapon {

    private float timeLeft;
    private readonly float marginX = 0.0f;

    private readonly float animDur = 0.3f;

    protected override void Awake()
    {
        damage = AEConfig.shieldDamage;
        duration = AEConfig.shieldDur;
        shouldShake = true;

        base.Awake();
    }

    void Update()
    {
        if(isSWActive) {
            UpdatePos();

            // Stop runs on the first frame timeLeft drops below zero.
            timeLeft -= Time.deltaTime;
            if(timeLeft < 0.0f) {
                Stop();
            }
        }
    }

    private void UpdatePos()
    {
        // The ship's local coordinates are copied, so the shield lines up with the ship only when
        // both share the same parent space.
        float newX = ship.transform.localPosition.x - marginX;
        Vector3 newPos = new Vector3(newX, ship.transform.localPosition.y, ship.transform.localPosition.z);
        gameObject.transform.localPosition = newPos;
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    public override void Fire(System.Action onFinishFire = null)
    {
        timeLeft = duration;

        UpdatePos();

        // The scale is read before zeroing, so the tween grows back to the current size.
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(0, 0, 0);

        transform.DOScale(scale, animDur).SetEase(Ease.OutQuint);

        base.Fire(onFinishFire);

        // The sound starts after base.Fire has activated the object.
        AESoundManager.Instance.PlayShieldSound();
    }

    public override void Stop()
    {
        base.Stop();
    }
}
