/*
 * Chases the Player within a detection range, turning at a capped rate and moving along its local
 * up. Melee and bullet collisions cost hit points, and contact with the player or a melee weapon
 * stuns it for one second. Hit points are scaled by the saved player level at spawn, and the enemy
 * is destroyed once they reach zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EnemyController : MonoBehaviour {
	
	private const int LEVEL_MODIFIER = 2;

	float distance;
	bool stun = false;
	float stuntime;
	public float rotspeed = 45f;
	public float maxspeed = 3f;

	public int meleeDamage;
	public int hitPoint;
	public float discovery_distance_follow;
	
	private Transform player;

	private int Wall = 1 << 8;

	// Use this for initialization
	void Start () 
	{
		int healthBonus = hitPoint >= 20 ? 10 : 0;
		// Integer division applies: base 20 at level 3 gives (3*2)*(20/4)+10 = 40, while base 6 at
		// that level gives 6*1 = 6 with no bonus.
		hitPoint = (PlayerPrefs.GetInt(GameController.PLAYER_LEVEL,1) * LEVEL_MODIFIER) * (hitPoint/4) + healthBonus;
		if(player == null){
            var objPlayer = GameObject.Find("Player");
            if(objPlayer != null){
               player = objPlayer.transform;
            }
            if(player == null){
	              return;
    	    }
        }
	}
	void Update () 
	{
		if(hitPoint <= 0)
		{
			Destroy(gameObject);
		}
		if(player == null)
		{
			return;
		}
		distance = Vector2.Distance(player.position,transform.position);
		
		Vector3 direction = player.position - transform.position;
		direction.Normalize();
		float angle = Mathf.Atan2( direction.y, direction.x ) * Mathf.Rad2Deg - 90;
		Quaternion rotation = Quaternion.Euler( 0, 0, angle );
		transform.rotation = Quaternion.RotateTowards( transform.rotation, rotation, rotspeed * Time.deltaTime );

		if(stuntime > 0)
		{
			stuntime-= Time.deltaTime;
		}
		else
		{
			stun = false;
		}
		
		// The mask tests layer 8 only, and a hit there stops the enemy from moving.
		RaycastHit2D wallHit = Physics2D.Raycast(transform.position, direction, 0, Wall);
		if(distance < discovery_distance_follow && !stun && !wallHit)
		{
			Vector3 position = transform.position;
			Vector3 velocity = new Vector3( 0, maxspeed *Time.deltaTime, 0 );
			position += transform.rotation * velocity;

			transform.position = position;
		}

	}
	void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.gameObject.tag == "Player" )
		{
			stun = true;
			stuntime = 1;
		}
		if(coll.gameObject.tag == "MeleeWeapon")
		{
			MeleeWeaponController meleeWeapon = coll.gameObject.GetComponent<MeleeWeaponController>();
			hitPoint -= meleeWeapon.meleeWeaponDamage;
			stun = true;
			stuntime = 1;
		}
		if(coll.gameObject.tag == "PlayerBullet")
		{
			PlayerBulletController playerBullet = coll.gameObject.GetComponent<PlayerBulletController>();
			// Bullet hits cost hit points but, unlike melee and contact, do not stun.
			hitPoint -= playerBullet.playerBulletDamage;
		}
		
	}
}
