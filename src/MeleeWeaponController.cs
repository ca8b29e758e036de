using UnityEngine;

/// <summary>
/// Axe swing spawned by PlayerController.MeleeAttack. Enemies and terrain objects it touches take
/// meleeWeaponDamage; the swing removes itself after a short time.
/// </summary>
public class MeleeWeaponController : MonoBehaviour
{
    public int meleeWeaponDamage;
    private float timer = 0.3f;

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            Destroy(gameObject);
        }
    }
}
