/*
 * Secondary weapon that grows a laser along x from zero width when fired. Each frame it keeps the
 * laser at the ship's height and z until its duration runs out, then stops through the base class.
 * Damage and duration come from AEConfig. The laser requests camera shake and reports FireAllowed
 * as false.
 */
using UnityEngine;
using DG.Tweening;

public class AELaser : AESecondWeapon {

    private float timeLeft;
    private readonly float marginX = 0.0f;

    private readonly float animDur = 0.3f;

    protected override void Awake()
    {
        damage = AEConfig.laserDamage;
        duration = AEConfig.laserDur;
        shouldShake = true;
        fireAllowed = false;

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
        // With localScale.x 40 and marginX 0, x becomes -20. Because x follows the current scale,
        // the position also shifts while the grow tween runs.
        float newX = (gameObject.transform.localScale.x * -0.5f) - marginX;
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

        Vector3 scale = transform.localScale;
        // The width is read before zeroing, so the tween grows back to the prefab's current width
        // over 0.3 s.
        transform.localScale = new Vector3(0.0f, scale.y, scale.z);

        transform.DOScaleX(scale.x, animDur).SetEase(Ease.OutQuint);

        AESoundManager.Instance.PlayLaserSound();

        base.Fire(onFinishFire);
    }

    public override void Stop()
    {
        base.Stop();
    }
}
