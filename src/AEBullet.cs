/*
 * Moves a player bullet along its negative local x at a fixed speed while it is active and the
 * game is not paused. It deactivates itself when its lifetime runs out, when it leaves every
 * camera's view, or when a collision is reported. ActivateBullet must be called to start movement.
 * Reset clears the trail and timer so a reused bullet starts fresh.
 */
using UnityEngine;

public class AEBullet : MonoBehaviour
{
    [SerializeField]
	private int speed = 10;

    [SerializeField]
    private float lifeTime = 3f;
    
    private AEGameplayController gameplayController;

    private float curTime;
    private bool isActive;

	private TrailRenderer trailRenderer;

	void Start()
    {
        gameplayController = (GameObject.FindGameObjectWithTag("GameplayController")).GetComponent<AEGameplayController>();

        trailRenderer = gameObject.GetComponent<TrailRenderer>();
	}

	void Update()
    {
        if(!gameplayController.IsPaused && isActive) {
            // The timer advances only while unpaused, so paused time does not count toward
            // lifeTime.
            curTime += Time.deltaTime;
            if(curTime > lifeTime) {
                curTime = 0.0f;
                DestroyBullet();
            }

            // The translation still runs on the frame the bullet is deactivated.
            transform.Translate(-speed * Time.deltaTime, 0, 0);
        }
	}

    public void ActivateBullet()
    {
        isActive = true;
        gameObject.SetActive(isActive);
    }

    void OnBecameInvisible()
    {
        DestroyBullet();
    }

    public void DestroyBullet()
    {
        Reset();
        gameObject.SetActive(false);
    }

    public void OnCollision()
    {
        DestroyBullet();
    }

    public void Reset()
	{
		trailRenderer.Clear();

        curTime = 0.0f;
        isActive = false;
    }
}
