/*
 * Enemy whose ordinary bullet hits only play a hit effect and deal no damage; damage is applied
 * only through OnBulletCollisionTarget, which uses the shared ProcessHit.
 */
using UnityEngine;

public class AEEnemyOscilator : AEEnemy
{
    public override void OnBulletCollision(int bulletDamage, int bulletPosZ = 0)
    {
        FireParticles("PS_BulletHit", bulletPosZ);
    }

    public void OnBulletCollisionTarget(int bulletDamage, int bulletPosZ = 0)
    {
        ProcessHit(bulletDamage, bulletPosZ);
    }
}
