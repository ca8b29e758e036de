using UnityEngine;

/// <summary>
/// The player's shot, spawned by PlayerController.RangedAttack facing the cursor. It moves along its
/// own up axis; enemies take playerBulletDamage, and it stops an enemy shot unless notBlockBullet is set.
/// </summary>
public class PlayerBulletController : MonoBehaviour
{
    public int playerBulletDamage;
    public bool notBlockBullet;
    public float maxspeed = 10f;
    private float timer = 2;

    // Update is called once per frame
    void Update()
    {
        Vector3 position = transform.position;
        Vector3 velocity = new Vector3(0, maxspeed * Time.deltaTime, 0);
        position += transform.rotation * velocity;
        transform.position = position;

        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            Destroy(gameObject);
        }
    }
}
