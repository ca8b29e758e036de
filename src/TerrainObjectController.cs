/*
 * Holds hit points for a terrain object; each collision with a MeleeWeapon-tagged object subtracts
 * that weapon's damage and destroys the object at zero or below.
 */
using UnityEngine;

public class TerrainObjectController : MonoBehaviour
{
    public int hitPoint;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "MeleeWeapon")
        {
            MeleeWeaponController meleeWeapon = coll.gameObject.GetComponent<MeleeWeaponController>();
            hitPoint -= meleeWeapon.meleeWeaponDamage;
            if (hitPoint <= 0)
            {
                Destroy(gameObject);
            }

        }
    }
}
