using UnityEngine;

/// <summary>
/// 
/// Script for handling the firing of bullets
/// 
/// They are fire at a specific interval ( which can be increased )
///
/// </summary>
public class AEBulletFireController : MonoBehaviour
{

#region Private Variables

    // private ref of P1 script
    private AEShipController player;

    // check status for firing
    private bool isFiring = false;

#endregion        


#region SerializeField


    // x offset from which bullets will be fired
    [SerializeField]
    private float offsetX = 1.5f;

    // time between a bullet has been fired and next bullet can be fired
    [SerializeField]
    private float fireTime = .5f;

#endregion


#region Unity Default Functions

    // Start is called before the first frame update
    private void Start()
    {
        // for getting ref of P1 script
        player = GetComponent<AEShipController>();
    }

    // Update is called once per frame
    private void Update()
    {  

    }


#endregion    

#region Private Methods


    /// <summary>
    /// [ Responsibility : To Fire bullets ]
    /// </summary>
    private void Fire()
    {
        //check if ship is intact , playing , yet to be destroyed and is clear to fight 
        if (player!=null && player.FireAllowed())
        {

            //create a new bullet
            Vector3 defaultPosition = this.transform.position;
            // For example, a ship at x = 2 spawns this bullet at x = 3.5.
            defaultPosition.x += offsetX;
            
            
            //check if player has powerup of double lasers
            if (player.shipProp.doubleGun)
            {

                //change z axis
                defaultPosition.z -= 1.5f;

                //other laser
                Vector3 newPosition = this.transform.position;
                newPosition.x += offsetX;
                // With the double gun the two lasers sit 1.5 units to either side of the ship on
                // z, for 3 units of spread.
                newPosition.z += 1.5f;

                //create bullet
                FireBullet(newPosition);

            }

            FireBullet(defaultPosition);
            
            // The sound plays once per volley, even when two bullets are fired, and it still plays
            // if FireBullet returned early.
            AESoundManager.Instance.PlayShipShotSound();
        }
   
    }


    /// <summary>
    /// [ Responsibility : To Fire Bullets and place them accordingly ]
    /// </summary>
    private void FireBullet(Vector3 position)
    {
        GameObject bullet = AEObjectPoolerController.sharedInstance.GetPooledObject("Bullet");

        AEBullet aeBullet = bullet.GetComponent<AEBullet>();
        
        
        // Check if object actually exist..
        if (aeBullet == null)
        {
            // A pooled object without an AEBullet is left as it is, so that shot is silently
            // dropped.
            return;
        }
   
        
        //set position to create amazing player interaction
        aeBullet.transform.position = position;
        
        //Activate Bullet
        aeBullet.ActivateBullet();
    }



#endregion

#region External Methods


    /// <summary>
    /// [ Responsibility : Initiate firing ]
    /// </summary>
    public void InitFire()
    {

        //check if firing is not activated
        if (!isFiring)
        {
            //  Politely invoke fire method on your schedule ( repeatedly onto the world )
            InvokeRepeating("Fire", fireTime, fireTime);

            //lock in firing
            isFiring = true;
        }
    }


#endregion

#region Getter and Setters 

    /// <summary>
    /// [ Responsibility : Getter and Setters ]
    /// </summary>
    public float FireTime
    {
        get { return fireTime; }
        // InvokeRepeating reads the interval only once, when InitFire runs, so changing FireTime
        // afterwards does not alter a schedule that is already running.
        set { fireTime = value; }
    }

#endregion
}
