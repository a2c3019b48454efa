/*
 * Holds a per-instance durability copied from its weapon asset in Start, so changes made through
 * setDurability stay on this object and do not touch the shared asset.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public WeaponsScriptableObjects _weaponSO;
    private int _WeaponDurability;

    // Start is called before the first frame update
    void Start()
    {
        _WeaponDurability = _weaponSO.Durability;
         
    }

   public void setDurability(int amount)
    {
        _WeaponDurability = amount;
    }

    public int getDurability()
    {
        return _WeaponDurability;
    }
}
