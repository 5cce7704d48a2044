/*
 * Base for secondary weapons. Fire marks the weapon active, shows its GameObject, stores an
 * optional completion callback and counts the shot. Stop halts the weapon sound, hides the object
 * and invokes the callback once. Subclasses set damage, duration and flags in Awake before calling
 * base.Awake, and call base.Fire and base.Stop from their overrides. Ship and GameplayController
 * must be assigned before a subclass reads them. Reset clears only the shot count.
 */
using UnityEngine;

public class AESecondWeapon : MonoBehaviour {

    protected bool isSWActive;

    protected AEShipController ship;
    protected AEGameplayController gameplayController;

    protected System.Action onFinishFireCallback;
    
    protected int damage = 200;
    protected float duration = 1.0f;

    protected bool shouldShake;
    protected bool fireAllowed = true;

    protected int numShots;

	/// <summary>
	/// Subclass overrides assign their stats and then call this; the base version does nothing.
	/// </summary>
	protected virtual void Awake () {
		
	}
	
	void Update () {

    }

    public virtual AEShipController Ship
    {
        set { ship = value; }
    }

    public virtual AEGameplayController GameplayController
    {
        set { gameplayController = value; }
    }

    public virtual void Initialize()
    {
    }

    public virtual void Fire(System.Action onFinishFire = null)
    {
        isSWActive = true;
        // A new Fire overwrites any callback still pending from an earlier shot that was never
        // stopped.
        onFinishFireCallback = onFinishFire;
        gameObject.SetActive(isSWActive);
        // The counter keeps growing across shots until Reset sets it back to 0.
        numShots ++;
    }

    public virtual void Stop()
    {
        AESoundManager.Instance.StopSecondWeaponSound();

        isSWActive = false;
        gameObject.SetActive(isSWActive);

        // The callback is cleared after the call, so a second Stop does not run it again.
        if(onFinishFireCallback != null) {
            onFinishFireCallback();
            onFinishFireCallback = null;
        }
    }

    public void Reset()
    {
        numShots = 0;
    }

    public int Damage
    {
        get { return damage; }
    }

    public float Duration
    {
        get { return duration; }
    }

    public bool ShouldShake
    {
        get { return shouldShake; }
    }

    public bool FireAllowed
    {
        get { return fireAllowed; }
    }

    public int NumShots
    {
        get { return numShots; }
    }
}
