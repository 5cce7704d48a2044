/*
 * Routes trigger contacts for whatever object carries this component, choosing the case from this
 * object's own tag and the other collider's tag: the player ship against enemies, enemy bullets,
 * gems and the finish line; player bullets against enemies; and the laser, shield and missile
 * weapons. In each matched pair it notifies the hit object and, where relevant, the player ship or
 * the projectile. The ship reference found in Start also supplies the damage value for player
 * bullets. The tag checks are separate ifs, so one contact runs every block whose two tags match.
 */
using UnityEngine;

public class AECollisionHandler : MonoBehaviour
{

    /* FIELDS */
    private AEShipController player;

    /* LIFE CYCLE */
    void Start()
    {
        // On the player the ship controller sits on the same object; on bullets and weapons the
        // first AEShipController found in the scene is used.
        if (gameObject.CompareTag("Player"))
        {
            player = GetComponent<AEShipController>();
        }
        else
        {
            player = FindObjectOfType<AEShipController>();
        }
    }

    /* env collisions */
    void OnTriggerEnter(Collider other)
    {

        /* Player */
        if (gameObject.CompareTag("Player") && other.gameObject.CompareTag("Enemy"))
        {
            AEEnemy enemy = other.gameObject.GetComponent<AEEnemy>();

            // A missing component tests false, so a collider with the right tag but no AEEnemy is
            // ignored.
            if (enemy)
            {
                enemy.OnCollision();
                player.OnCollision(enemy);
            }
        }

        if (gameObject.CompareTag("Player") && other.gameObject.CompareTag("EnemyBullet"))
        {
            AEEnemyBullet eBullet = other.gameObject.GetComponent<AEEnemyBullet>();

            if (eBullet)
            {
                eBullet.OnCollision();
                player.OnCollision(eBullet);
            }
        }


        /* Bullet */
        if (gameObject.CompareTag("Bullet") && other.gameObject.CompareTag("Enemy"))
        {
            AEEnemy enemy = other.gameObject.GetComponent<AEEnemy>();
            AEBullet bullet = gameObject.GetComponent<AEBullet>();

            if (enemy)
            {
                // Only ENEMY_13 receives the bullet's z position, truncated to an int (z 12.7
                // gives 12); every other enemy type receives 0.
                int bulletPosZ = enemy.GetEnemyType() == AEEnemy.EnemyType.ENEMY_13 ? (int)bullet.transform.position.z : 0;
                enemy.OnBulletCollision(player.shipProp.damage, bulletPosZ);
                bullet.OnCollision();
            }
        }

        if (gameObject.CompareTag("Bullet") && other.gameObject.CompareTag("EnemyOscilator"))
        {
            AEBullet bullet = gameObject.GetComponent<AEBullet>();
            // The oscillator component is looked up four parents above the hit collider, so the
            // collider has to stay at that depth in the hierarchy.
            AEEnemyOscilator enemy = other.transform.parent.parent.parent.parent.gameObject.GetComponent<AEEnemyOscilator>();

            if (enemy)
            {
                enemy.OnBulletCollisionTarget(player.shipProp.damage, (int)bullet.transform.position.z);
                bullet.OnCollision();
            }
        }



        /* Gem */
        if (gameObject.CompareTag("Player") && other.gameObject.CompareTag("Gem"))
        {
            AEGem gem = other.gameObject.GetComponent<AEGem>();

            if (gem)
            {
                gem.OnCollision();
                player.OnCollision(gem);
            }
        }


        /* Finish line */
        if (gameObject.CompareTag("Player") && other.gameObject.CompareTag("FinishLine"))
        {
            player.OnWinLevel();
        }

        /* weapon collisions */
        /* laser */
        if (gameObject.CompareTag("secWeapon/Laser") && other.gameObject.CompareTag("Enemy"))
        {
            AEEnemy enemy = other.gameObject.GetComponent<AEEnemy>();
            AELaser laser = gameObject.GetComponent<AELaser>();

            if (enemy)
            {
                // Unlike a bullet, the laser gets no OnCollision call, so it keeps hitting every
                // enemy it touches.
                enemy.OnBulletCollision(laser.Damage, 0);
            }
        }

        /* shield */
        if (gameObject.CompareTag("secWeapon/Shield") && other.gameObject.CompareTag("Enemy"))
        {
            AEEnemy enemy = other.gameObject.GetComponent<AEEnemy>();
            AEShield shield = gameObject.GetComponent<AEShield>();

            if (enemy)
            {
                enemy.OnBulletCollision(shield.Damage, 0);
            }
        }
        // The shield only removes enemy bullets; the player ship is not notified.
        if (gameObject.CompareTag("secWeapon/Shield") && other.gameObject.CompareTag("EnemyBullet"))
        {
            AEEnemyBullet eBullet = other.gameObject.GetComponent<AEEnemyBullet>();

            if (eBullet)
            {
                eBullet.OnCollision();
            }
        }

        /* missile */
        if (gameObject.CompareTag("secWeapon/Missile") && other.gameObject.CompareTag("Enemy"))
        {
            AEEnemy enemy = other.gameObject.GetComponent<AEEnemy>();

            if (enemy)
            {
                // Missile damage comes from AEConfig rather than from a component on the missile.
                enemy.OnBulletCollision(AEConfig.missileDamage, 0);
            }
        }



    }

}
