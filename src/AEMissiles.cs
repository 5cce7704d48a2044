/*
 * Secondary weapon that drops one missile per collider. Initialize records the collider scale and
 * the container position, then instantiates the missiles; it must run before Fire. Each Fire
 * resets the container, places each missile above and to the right of its collider, and tweens it
 * down. On landing, the collider grows to the recorded scale and shrinks to zero, an explosion
 * plays and the missile hides. While active, the container shifts each frame by the level speed,
 * and the weapon stops after its duration.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class AEMissiles : AESecondWeapon
{
    [SerializeField]
    public List<GameObject> colliders;

    [SerializeField]
    public GameObject missilesCnt;

    [SerializeField]
    public GameObject missileObj;

    private Vector3 orgScale;
    private Vector3 orgPosition;

    private float timeLeft;

    private List<GameObject> missiles;

    protected override void Awake()
    {
        damage = AEConfig.missileDamage;
        duration = AEConfig.missilesDur;

        base.Awake();
    }

    void Start()
    {
        
    }

    public override void Initialize()
    {
        // The first collider's scale becomes the landing size for every collider; an empty list
        // throws here.
        orgScale = colliders[0].transform.localScale;
        orgPosition = gameObject.transform.localPosition;

        CreateMissiles();

        base.Initialize();
    }

    void Update()
    {
        if(isSWActive) {
            UpdatePos();

            timeLeft -= Time.deltaTime;
            if(timeLeft < 0.0f) {
                Stop();
            }
        }
    }

    private void UpdatePos()
    {
        // To correct the levelmover speed
        float xOff = gameObject.transform.localPosition.x + (gameplayController.LevelSpeed * Time.smoothDeltaTime);

        gameObject.transform.localPosition = new Vector3(xOff, gameObject.transform.localPosition.y,
            gameObject.transform.localPosition.z);
    }

    public override void Fire(System.Action onFinishFire = null)
    {
        timeLeft = duration;

        ResetContainerPosition();
        SetCollidersScale(1);
        FireProjectiles();
        ResetMissilesPos();

        base.Fire(onFinishFire);
    }

    private void CreateMissiles()
    {
        missiles = new List<GameObject>();

        // Missiles are created in collider order, so missiles[i] pairs with colliders[i]
        // everywhere below.
        for (int i = 0; i < colliders.Count; i++) {
            GameObject newMissile = Instantiate(missileObj);
            // Each missile is tilted 40 degrees about z.
            newMissile.transform.rotation = Quaternion.Euler(0, 0, 40);
            
            newMissile.transform.parent = missilesCnt.transform;
            missiles.Add(newMissile);
        }
    }

    private Vector3 GetMissilePos(GameObject colliderObj)
    {
        // Start point is 100 units right of and 60 units above the collider, in world space.
        return new Vector3(colliderObj.transform.position.x + 100, colliderObj.transform.position.y + 60, colliderObj.transform.position.z);
    }

    private void ResetContainerPosition()
    {
        gameObject.transform.localPosition = orgPosition;
    }

    private void SetCollidersScale(float scale)
    {
        foreach (GameObject collider in colliders) {
            collider.transform.localScale = new Vector3(1, 1, 1);
        }
    }

    private void FireProjectiles()
    {
        for(int i = 0; i < colliders.Count; i++) {
            // Missile i lands after 0.4 + 0.1·i seconds, and delta covers the level's travel in
            // that time: with LevelSpeed 50 and i = 2, delta = 50 * 0.6 = 30.
            float delta = gameplayController.LevelSpeed * (0.4f + i * 0.1f);
            // A per-iteration copy, so each completion callback gets its own index rather than the
            // shared loop variable.
            int idMissile = i;
            Vector3 finalPos = new Vector3(colliders[i].transform.position.x + delta, colliders[i].transform.position.y,
                colliders[i].transform.position.z);

            // The landing point is fixed at Fire time and does not follow the collider during
            // flight.
            Sequence mySequence = DOTween.Sequence();
            mySequence.Append(
                missiles[i].transform.DOMove(finalPos, 0.4f).SetDelay(i * 0.1f).SetEase(Ease.Linear).OnComplete(() => {
                    OnMissileHit(idMissile);
                })
                .OnStart(AESoundManager.Instance.PlayMissilesFalling)
            );
        }
    }

    private void OnMissileHit(int idMissile)
    {
        ScaleCollider(idMissile);

        ShowExplosion(idMissile);
        // The missile stays hidden until ResetMissilesPos reactivates it on the next Fire.
        missiles[idMissile].SetActive(false);

        AESoundManager.Instance.PlayMissilesExplosion();
    }

    private void ScaleCollider(int idMissile)
    {
        // The collider grows for 0.25 s, then shrinks to zero over 0.1 s, and stays at zero until
        // the next Fire sets it back to unit scale.
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(
            colliders[idMissile].transform.DOScale(orgScale, 0.25f).SetEase(Ease.OutQuint)
        ).Append(
            colliders[idMissile].transform.DOScale(new Vector3(0, 0, 0), 0.1f).SetEase(Ease.Linear)
        );
    }

    private void ResetMissilesPos()
    {
        for(int i = 0; i < missiles.Count; i++) {
            missiles[i].SetActive(true);
            missiles[i].transform.position = GetMissilePos(colliders[i]);
        }
    }

    private void ShowExplosion(int idMissile)
    {
        GameObject missileSprt = AEObjectPoolerController.sharedInstance.GetPooledObject("secWeapon/MissilePS");

        if (missileSprt) {
			AEParticleSystemController partController = missileSprt.GetComponent<AEParticleSystemController>();

			if (partController) {
                missileSprt.SetActive(true);
                // The explosion is parented to the collider's parent and placed at the collider's
                // world position.
                missileSprt.transform.parent = colliders[idMissile].transform.parent;
                missileSprt.transform.position = colliders[idMissile].transform.position;
                partController.PlayPSystems();
            }
        }

    }
}
