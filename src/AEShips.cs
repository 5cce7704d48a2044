/*
 * Serializable ship definitions read from JSON; ships left unblocked are marked owned by
 * AEDataController on each load.
 */
using System;

[Serializable]
public class AEShips
{
    public AEShip[] ships;
}

[Serializable]
public class AEShip
{
    public int id;
    public string name;
    public int life;
    public int damage;
    public float fireFreq;
    public bool doubleGun;
    public string secondWeapon;
    public int price;
    public bool blocked = true;
}
