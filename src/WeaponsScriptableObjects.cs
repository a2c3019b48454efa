/*
 * Weapon data asset, creatable from the Create menu under ScriptableObjects/Weapon.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Weapon", menuName = "ScriptableObjects/Weapon")]
public class WeaponsScriptableObjects : ScriptableObject
{
    public string WeaponName;
    public int IdWeapon;
    public int AttackBase;
    public Sprite WeaponSprite;
    public int Durability;
    public GameObject Weapon;

}
