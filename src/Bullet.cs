/*
 * Moves a projectile forward each frame while turning it toward the object tagged Player at a
 * capped rate, and destroys it when a hit uses up its single health point or its three-second
 * timer runs out.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float rotspeed;
    public int bulletDamage ;
    public float maxspeed = 10f;
    private int health = 1 ;
    private float timer = 3;
    private Transform player;


    /// <summary>
    /// Any trigger costs a health point except a player bullet whose notBlockBullet flag is set,
    /// which passes through.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D colliderObject)
    {

        if(colliderObject.gameObject.GetComponent<PlayerBulletController>() == null)
        {
            health--;
        }
        else if(colliderObject.gameObject.GetComponent<PlayerBulletController>().notBlockBullet){}
        else if(!colliderObject.gameObject.GetComponent<PlayerBulletController>().notBlockBullet){health--; } 
    }

    // Update is called once per frame
    void Update()
    {
            if(player == null){
                var objPlayer = GameObject.FindWithTag("Player");
                if(objPlayer != null){
                   player = objPlayer.transform;
                }
            }
            // Without a player the shot keeps its heading.
            if(player != null){
                Vector3 direction = player.position - transform.position;
                direction.Normalize();        
                // The sprite's forward is its local up, so 90 degrees are taken off: a player
                // straight to the right gives atan2 0 and a target angle of -90.
                float angle = Mathf.Atan2( direction.y, direction.x ) * Mathf.Rad2Deg - 90;
                Quaternion rotation = Quaternion.Euler( 0, 0, angle );
                transform.rotation = Quaternion.RotateTowards( transform.rotation, rotation, rotspeed * Time.deltaTime );
            }

            Vector3 position = transform.position;
            Vector3 velocity = new Vector3( 0, maxspeed *Time.deltaTime, 0 );
            position += transform.rotation * velocity;

            transform.position = position;
        timer -=Time.deltaTime;
        if(health <=0 || timer <= 0)
        {
            Die();
        }
        
    }

    void Die()
    {
        Destroy(gameObject);
    }
}
