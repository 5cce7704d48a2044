/*
 * Moves an enemy projectile each frame along a direction chosen by its fire type. STRAIGHT moves
 * along fixed +x, TARGET aims at the player once at setup, and FOLLOW_TARGET re-aims every frame;
 * both aimed types rotate the bullet to face its direction. Each time the object is enabled, it
 * schedules its own deactivation after the current duration. The firing enemy sets speed,
 * duration, damage, controller and movement type before activating it.
 */
using UnityEngine;

public class AEEnemyBullet : MonoBehaviour
{
    private AEEnemy.FireType movementType;

    private AEGameplayController gameplayController;
    private Vector3 direction = new Vector3();
    private float speed = 10.0f;
    private float duration = 3.0f;
    private int damage = 10;

    private TrailRenderer trailRenderer;

    void Awake()
    {
        trailRenderer = gameObject.GetComponent<TrailRenderer>();
    }

    void Start()
    {
    }

    void Update()
    {
        if (movementType == AEEnemy.FireType.FOLLOW_TARGET)
        {
            SetMovementType(movementType);
        }

        // Displacement per frame is direction times speed times frame time, with no pause check.
        transform.position += direction * Time.deltaTime * speed;
    }

    /// <summary>
    /// Duration is read at enable time, so it must be set before SetActive(true); a later change
    /// affects only the next activation.
    /// </summary>
    void OnEnable()
    {
        Invoke("KillBullet", duration);
    }

    public void SetMovementType(AEEnemy.FireType mType)
    {
        movementType = mType;

        switch(movementType) {
            case AEEnemy.FireType.STRAIGHT:
                // STRAIGHT leaves whatever rotation the object already had.
                direction.Set(1, 0, 0);
                break;
            
            case AEEnemy.FireType.TARGET:
            case AEEnemy.FireType.FOLLOW_TARGET:
                direction = ComputeDirection();
                transform.rotation = ComputeRotation(direction);
                break;
        }
    }

    private Vector3 ComputeDirection()
    {
        Vector3 playerPosition = gameplayController.Player.transform.position;

        Vector3 directionV = Vector3.Normalize(playerPosition - transform.position);
        // Y is dropped after normalizing, so height difference slows the bullet: toward a player
        // offset by (3, 4, 0) the direction is (0.6, 0, 0), giving 0.6 of the speed.
        return new Vector3(directionV.x, 0, directionV.z);
    }

    private Quaternion ComputeRotation(Vector3 bDir)
    {
        Quaternion targetRotation = Quaternion.LookRotation(bDir);
        // Turns the LookRotation result by a further -90 degrees about y.
        targetRotation *= Quaternion.Euler(0, -90, 0);
        return targetRotation;
    }

    public void KillBullet()
    {
        gameObject.SetActive(false);
    }

    public void OnCollision()
    {
        // The pending timed kill is cancelled so it cannot deactivate this object after it has
        // been reused from the pool.
        CancelInvoke("KillBullet");
        KillBullet();
    }

    public float Speed
    {
        set { speed = value; }
    }

    public AEGameplayController GameplayController
    {
        set {
            // Only the first assignment is kept; later values are ignored.
            if(gameplayController == null) {
                gameplayController = value;
            }
        }
    }

    public float Duration
    {
        set { duration = value; }
    }

    public int Damage
    {
        get { return damage; }
        set { damage = value; }
    }

    public void Reset()
	{
		trailRenderer.Clear();
	}
}
