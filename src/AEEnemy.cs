/*
 * Drives one reusable enemy. It subtracts bullet damage from its remaining life and, if enabled,
 * fires enemy bullets from the object pool on a timer while the game is in PLAYING state. It
 * deactivates when killed or once its x passes 50. A hit that does not kill plays a hit particle
 * effect, a brief white flash through a MaterialPropertyBlock, and a sound. A killing hit shakes
 * the camera, notifies the gameplay controller and plays a type-specific explosion. Reset restores
 * the first recorded local position and full life for reuse.
 */
using UnityEngine;

public class AEEnemy : MonoBehaviour
{
    public enum EnemyType
    {
        ENEMY_00,
        ENEMY_01,
        ENEMY_02,
        ENEMY_03,
        ENEMY_04,
        ENEMY_05,
        ENEMY_06,
        ENEMY_07,
        ENEMY_08,
        ENEMY_09,
        ENEMY_10,
        ENEMY_11,
        ENEMY_12,
        ENEMY_13
    }

    public enum FireType
    {
        STRAIGHT,
        TARGET,
        FOLLOW_TARGET
    }

    [Header("Enemy properties")]
    [SerializeField]
    private EnemyType eType;
    
    [SerializeField]
    private int damage = 30;
    [SerializeField]
    private int life = 20;

    [Header("Fire bullets")]
    [SerializeField]
    private bool fireBullets;
    [SerializeField]
    private FireType fireType;

    [SerializeField]
    private float fireFreq = 1.0f;

    [SerializeField]
    private float fireBulletDuration = 5.0f;
    [SerializeField]
    private float fireBulletSpeed = 60.0f;
    [SerializeField]
    private int fireBulletDamage = 2;

    private int remLife;
    /// <summary>
    /// World x beyond which the enemy simply deactivates, with no particles, sound or kill
    /// notification.
    /// </summary>
    private readonly int minDistanceDie = 50;
    private float fireTimeLeft;

    private AEGameplayController gameplayController;

    private MaterialPropertyBlock _propBlock;
    private bool isWhiteEffectOn = false;

    /// <summary>
    /// Nullable so the spawn position is captured only on the first Start and never overwritten
    /// afterwards.
    /// </summary>
    private Vector3? originPos = null;

    void Start()
    {
        gameplayController = (GameObject.FindGameObjectWithTag("GameplayController")).GetComponent<AEGameplayController>();
        remLife = life;
        fireTimeLeft = fireFreq;

        _propBlock = new MaterialPropertyBlock();

        if(originPos == null) {
            originPos = gameObject.transform.localPosition;
        }
    }

    void Update()
    {
        if(fireBullets && gameplayController.GetCurrentGameState() == AEGameplayController.GameState.PLAYING) {
            fireTimeLeft -= Time.deltaTime;
            // The countdown keeps running outside the firing area, so an enemy entering x < -20
            // with an expired timer fires on its first frame there. The timer resets only after a
            // shot.
            if(fireTimeLeft < 0.0f && IsInCorrectArea()) {
                FireBullets();
                fireTimeLeft = fireFreq;
            }
        }

        // This check runs every frame, whatever the game state.
        if (transform.position.x > minDistanceDie) {
            DeactivateEnemy();
        }
    }

    public void OnCollision()
    {
        KillEnemy();
    }

    private void DeactivateEnemy()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Virtual so a subclass can change how an ordinary bullet hit is handled. A bulletPosZ of 0
    /// means effects use the enemy's own position.
    /// </summary>
    public virtual void OnBulletCollision(int bulletDamage, int bulletPosZ = 0)
    {
        ProcessHit(bulletDamage, bulletPosZ);
    }

    protected void ProcessHit(int bulletDamage, int bulletPosZ)
    {
        // With life 20 and damage 8, hits leave 12, then 4, and the third hit reaches -4 and
        // kills.
        remLife -= bulletDamage;

        if (remLife <= 0) {
            gameplayController.ShakeCamera(1.5f, 0.1f);
            gameplayController.OnEnemyKilled(this);

            KillEnemy();
        } else {
            FireParticles("PS_BulletHit", bulletPosZ);
            RunWhiteEffect();

            AESoundManager.Instance.PlayBulletVSEnemySound();
        }
    }

    private void RunWhiteEffect()
    {
        // Hits during the 0.1 s flash neither restart nor extend it.
        if(!isWhiteEffectOn) {
            AEUtilities.SharedInstance.SetWhiteEffectActive(gameObject, true, _propBlock);
            isWhiteEffectOn = true;

            // Invoke looks the method up by name, so StopWhiteEffect must keep this exact name.
            Invoke("StopWhiteEffect", 0.1f);
        }
    }

    private void StopWhiteEffect()
    {
        AEUtilities.SharedInstance.SetWhiteEffectActive(gameObject, false, _propBlock);
        isWhiteEffectOn = false;
    }

    private void KillEnemy()
    {
        int aType = (int) eType;
        // Pool ids are padded to two digits: type 3 gives "PS_Enemy03", type 12 gives
        // "PS_Enemy12".
        string idPsystem = aType < 10 ? "PS_Enemy0" + aType : "PS_Enemy" + aType;
        FireParticles(idPsystem);
        AESoundManager.Instance.PlayEnemyExplosion(eType);

        DeactivateEnemy();
    }

    protected void FireParticles(string idPS, int bulletPosZ = 0)
	{
		GameObject particlesGO = AEObjectPoolerController.sharedInstance.GetPooledObject(idPS);

		// If the pool returns nothing or the object lacks the controller, the effect is silently
		// skipped.
		if (particlesGO) {
			AEParticleSystemController partController = particlesGO.GetComponent<AEParticleSystemController>();

			if (partController) {
				// A nonzero bulletPosZ replaces only the z of the effect position.
				Vector3 psPos = bulletPosZ != 0 ?
                    new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, bulletPosZ) :
                    gameObject.transform.position;
                
				particlesGO.SetActive(true);
				// The effect is parented to the enemy's parent, not the enemy, so deactivating the
				// enemy does not hide it.
				particlesGO.transform.parent = gameObject.transform.parent;
				particlesGO.transform.position = psPos;
				partController.PlayPSystems();
			}
		}
	}

    private void FireBullets()
    {
        GameObject bullet = AEObjectPoolerController.sharedInstance.GetPooledObject("EnemyBullet");
        if(bullet == null) return;

        bullet.transform.position = gameObject.transform.position;
        // The bullet shares the enemy's parent for the same reason: it must outlive the enemy's
        // deactivation.
        bullet.transform.parent = gameObject.transform.parent;

        AEEnemyBullet enBulletScript = bullet.GetComponent<AEEnemyBullet>();
        
        enBulletScript.Speed = fireBulletSpeed;
        enBulletScript.Duration = fireBulletDuration;
        enBulletScript.Damage = fireBulletDamage;
        // The setter keeps only the first controller a bullet ever receives, so a reused bullet
        // keeps its original one.
        enBulletScript.GameplayController = gameplayController;
        // This must come after GameplayController is set, because the aimed types read the
        // player's position through it.
        enBulletScript.SetMovementType(fireType);
        // The old trail is cleared before activation, so the reused bullet does not draw a streak
        // from its previous spot.
        enBulletScript.Reset();

        bullet.SetActive(true);

        AESoundManager.Instance.PlayEnemyShot();

	}

    private bool IsInCorrectArea()
    {
        // The enemy may fire only while its world x is below -20.
        return transform.position.x < -20.0f;
    }

    public void Reset()
	{
        // If Reset runs before Start, originPos is still null and the position is left unchanged.
        if(originPos != null) {
            gameObject.transform.localPosition = (Vector3) originPos;
        }

        remLife = life;
	}

    public EnemyType GetEnemyType() {
        return eType;
    }

    public int GetEnemyDamage() {
        return damage;
    }

    public int GetEnemyLife() {
        return life;
    }
}
