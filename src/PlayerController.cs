/*
 * Drives the player character: it reads keyboard and mouse input, moves a Rigidbody2D, spawns axe
 * swings and bullets, and reacts to enemies, pickups, civilians and portals. Hit points, gold and
 * three item flags are read from PlayerPrefs in Start and written back only when a portal reloads
 * the scene, so progress carries from level to level through those keys. Every change to hit
 * points goes through CollectHeart, which caps the value and rebuilds the heart icons, and each
 * item Collect method both grants its item and draws the item's icon. Update reads input,
 * FixedUpdate applies velocity and runs the timers, and LateUpdate animates, plays footsteps and
 * ends the game at zero hit points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Seconds between axe swings; meleeCDTime counts down in FixedUpdate, and Space works again
    /// once it drops below zero.
    /// </summary>
    private const float MELEE_CD_TIME = 1.5f;
    /// <summary>
    /// Negative threshold: escapeTime must fall below -3 before another layer-9 contact can start a
    /// new escape.
    /// </summary>
    private const float ESCAPE_CD_TIME = -3f;
    private const float ESCAPE_TIME = 0.8f;
    private const float FIRE_DELAY = 0.2f;
    /// <summary>
    /// Multiplied by 24 it gives RotateTowards a 720 degree step, more than any turn needs, so each
    /// bullet takes the full aim angle at once.
    /// </summary>
    private const float RANGE_ATTACK_CHANGE_DIRECTION_SPEED = 30f;
    /// <summary>
    /// The walking sprite advances once every this many frames of movement.
    /// </summary>
    private const int FRAME_SPEED = 8;

    private readonly List<string> MELEE_WEAPON_LIST = new List<string> { "Attack_Melee_Axe" };

    private SpriteRenderer spriteRenderer;
    public Sprite playerImage1;
    public Sprite playerImage2;
    public Sprite playerImage3;
    public Sprite playerImage1_Gun;
    public Sprite playerImage2_Gun;
    public Sprite playerImage3_Gun;
    public AudioClip meleesound;
    public AudioClip walksound;

    /// <summary>
    /// Counted in halves: 2 points draw one full heart, and CollectHeart caps the total at 16.
    /// </summary>
    private int hitPoint = 0;
    private Vector2 speed = new Vector2(5, 5);
    private Vector2 movement;
    private Rigidbody2D rb;

    public Text countText;
    public GameObject creditMenu;
    private int goldCount = 0;
    public Canvas canvas;
    private bool hasAxe = false;
    private bool hasBoot = false;
    private bool hasGun = false;

    private int frames = 0;
    /// <summary>
    /// Starts below zero so the first Space press can attack at once.
    /// </summary>
    private float meleeCDTime = -1;
    /// <summary>
    /// Positive while an escape lasts, then keeps running into negative values, which gate the next
    /// escape.
    /// </summary>
    private float escapeTime = 0f;
    /// <summary>
    /// Static, so every PlayerController shares one pop-up text, found by name in Start.
    /// </summary>
    public static Text playerPopText;

    private AudioSource source;

    public GameObject playerbullet;
    private float cooldownTimer = 0;
    /// <summary>
    /// Raised by each ShowMessage call so a finished call can tell whether a newer message has
    /// taken the text.
    /// </summary>
    private int messageCount = 0;

    // Use this for initialization
    void Start()
    {
        // Runs first so the hearts, item icons and gold text drawn below show the saved values.
        LoadPlayerSetting();

        this.rb = GetComponent<Rigidbody2D>();
        this.spriteRenderer = GetComponent<SpriteRenderer>();

        this.SetCountText();

        // A zero change and false flags grant nothing; these calls only draw the hearts and any
        // saved item icons. With false no message starts, which matters because playerPopText is
        // only found afterwards.
        this.CollectHeart(null, 0);
        this.CollectAxe(null, false);
        this.CollectGun(null, false);
        this.CollectBoots(null, false);
        playerPopText = GameObject.Find("popText").GetComponent<Text>();
        // OnCollisionEnter2D moves the player to layer 13 for an escape, so while it lasts the
        // player passes through layer 9 objects.
        Physics2D.IgnoreLayerCollision(13, 9, true);
    }

    /// <summary>
    /// load player status when player start the game
    /// </summary>
    private void LoadPlayerSetting()
    {
        this.hitPoint = PlayerPrefs.GetInt(GameController.PLAYER_HITPOINT, 4);
        this.goldCount = PlayerPrefs.GetInt(GameController.PLAYER_GOLD, 0);
        this.hasAxe = PlayerPrefs.GetInt(GameController.PLAYER_AXE, 0) == 1;
        this.hasBoot = PlayerPrefs.GetInt(GameController.PLAYER_BOOT, 0) == 1;
        // Boots from an earlier level add the same 1 per axis as a first pickup in CollectBoots,
        // giving 6 instead of 5.
        if (this.hasBoot)
            this.speed += new Vector2(1, 1);
        this.hasGun = PlayerPrefs.GetInt(GameController.PLAYER_GUN, 0) == 1;
    }
    void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    void Update()
    {
        Movement();
        // MeleeAttack sets meleeCDTime to 1.5, so presses during the cooldown do nothing, armed or
        // not.
        if (Input.GetKeyDown(KeyCode.Space) && meleeCDTime < 0)
        {
            if (hasAxe)
                MeleeAttack();
            else
            {
                // Started on every Space press without a weapon; the text hides 2 seconds after the
                // newest message started.
                StartCoroutine(ShowMessage("I don't have any melee weapon!", 2));
            }
        }
        // GetKey, not GetKeyDown: holding the button calls RangedAttack every frame, and its own
        // timer sets the fire rate.
        if (Input.GetKey(KeyCode.Mouse0))
        {
            if (hasGun)
                RangedAttack();
            else
            {
                StartCoroutine(ShowMessage("I don't have any gun!", 2));
            }
        }
        // Runs on every frame all three keys are held; hit points stay capped at 16, and each
        // repeated item grant adds 2 gold.
        if (Input.GetKey(KeyCode.J) && Input.GetKey(KeyCode.T) && Input.GetKey(KeyCode.N))
        {
            CheatCode();
        }
    }

    /// <summary>
    /// check cheat code
    /// </summary>
    private void CheatCode()
    {
        this.CollectHeart(null, 16);
        this.CollectAxe(null, true);
        this.CollectGun(null, true);
        this.CollectBoots(null, true);
    }

    private void FixedUpdate()
    {
        // checkTheEscapeTime also subtracts the step, so escapeTime falls by twice Time.deltaTime
        // per physics step: an escape set to 0.8 ends after about 0.4 s, and the next is allowed
        // once the value passes -3, about 1.9 s after the first began.
        this.checkTheEscapeTime();
        this.escapeTime -= Time.deltaTime;
        this.meleeCDTime -= Time.deltaTime;
        this.rb.velocity = this.movement;

    }

    private void LateUpdate()
    {
        if (!(movement.Equals(Vector2.zero)))
        {
            this.ChangeAnimation();
            // Footsteps share the AudioSource with the axe sound, so a step starts only when
            // nothing is playing and the SOUND setting is 1.
            if ((!source.isPlaying) && PlayerPrefs.GetInt(GameController.SOUND) == 1)
                source.PlayOneShot(walksound, 0.6f);
        }
        if (this.hitPoint <= 0)
        {
            // Runs before die so the current PLAYER_LEVEL is compared before
            // GameController.DeleteGameData is called.
            RecordHighScore();
            die();
        }
    }



    private void MeleeAttack()
    {
        // The cooldown is set before spawning, so Update ignores Space for the next 1.5 s of
        // physics time.
        meleeCDTime = MELEE_CD_TIME;
        Object meleeResource = Resources.Load("Prefabs/" + MELEE_WEAPON_LIST[0]);
        Object.Instantiate(meleeResource, this.gameObject.transform.position, Quaternion.identity);
        if (PlayerPrefs.GetInt(GameController.SOUND) == 1)
            source.PlayOneShot(meleesound, 0.4f);
    }

    private void RangedAttack()
    {
        // The timer only runs down while the button is held with a gun; on frames where it is
        // still above zero nothing fires.
        cooldownTimer -= Time.deltaTime;
        if (cooldownTimer <= 0)
        {
            // Points from the cursor to the player; Atan2 gives its angle, and the -90 turns that
            // into a Z rotation for the local up axis.
            Vector3 difference = transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
            difference.Normalize();
            float rotateZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg - 90f;
            Quaternion rotation = Quaternion.Euler(0f, 0f, rotateZ);
            // The extra 180 degrees flips the aim back toward the cursor. Example: a cursor to the
            // right gives difference (-1,0), Atan2 180, minus 90 is 90, plus 180 is 270, which
            // turns the up axis to point right.
            Instantiate(playerbullet, transform.position, (Quaternion.RotateTowards(transform.rotation, rotation, RANGE_ATTACK_CHANGE_DIRECTION_SPEED * 24)) * Quaternion.Euler(0, 0, 180));

            cooldownTimer = FIRE_DELAY;//the time for next fire
        }


    }

    /// <summary>
    /// check the escape time
    /// </summary>
    private void checkTheEscapeTime()
    {
        this.escapeTime -= Time.deltaTime;
        if (this.escapeTime < 0)
        {
            // Layer 8 ends the escape and restores collisions with layer 9; this runs on every
            // physics step while escapeTime is negative.
            this.gameObject.layer = 8;
        }
    }

    /// <summary>
    /// player lose the game
    /// </summary>
    private void die()
    {
        GameController.DeleteGameData();
        SceneManager.LoadScene("GameOver");
    }

    private void ChangeAnimation()
    {
        this.frames += 1;
        // Example: the sprite steps on moving frames 8, 16 and 24, cycling 1, 2, 3; a sprite
        // outside the cycle is left as it is.
        if (this.frames % FRAME_SPEED == 0 && !hasGun)
        {
            if (this.spriteRenderer.sprite == this.playerImage1)
                this.spriteRenderer.sprite = this.playerImage2;
            else if (this.spriteRenderer.sprite == this.playerImage2)
                this.spriteRenderer.sprite = this.playerImage3;
            else if (this.spriteRenderer.sprite == this.playerImage3)
                this.spriteRenderer.sprite = this.playerImage1;
        }
        else if (this.frames % FRAME_SPEED == 0 && hasGun)
        {
            // Any unarmed sprite or gun frame 1 moves to gun frame 2, so picking up a gun switches
            // cycles on the next step.
            if (this.spriteRenderer.sprite == this.playerImage1_Gun || this.spriteRenderer.sprite == this.playerImage1 || this.spriteRenderer.sprite == this.playerImage2 || this.spriteRenderer.sprite == this.playerImage3)
                this.spriteRenderer.sprite = this.playerImage2_Gun;
            else if (this.spriteRenderer.sprite == this.playerImage2_Gun)
                this.spriteRenderer.sprite = this.playerImage3_Gun;
            else if (this.spriteRenderer.sprite == this.playerImage3_Gun)
                this.spriteRenderer.sprite = this.playerImage1_Gun;
        }
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        string tag = coll.gameObject.tag;
        int layer = coll.gameObject.layer;
        switch (tag)
        {
            case "Enemy":
                var enemy = coll.gameObject.GetComponent<EnemyController>();
                // Damage goes in as a negative change; death itself is checked later, in
                // LateUpdate.
                CollectHeart(null, -enemy.meleeDamage);
                break;
            case "Boss":
                var boss = coll.gameObject.GetComponent<EnemyController>();
                CollectHeart(null, -boss.meleeDamage);
                break;
        }
        // Checked separately from the tag, so an enemy on layer 9 both deals damage and can start
        // an escape.
        switch (layer)
        {
            case 9:
                // Allowed only once the last escape has counted past -3; the player then sits on
                // layer 13, which ignores layer 9, for ESCAPE_TIME.
                if (this.escapeTime < ESCAPE_CD_TIME)
                {
                    this.gameObject.layer = 13;
                    escapeTime = ESCAPE_TIME;
                }
                break;
        }
    }

    /// <summary>
    /// record player's data
    /// </summary>
    private void RecordPlayData()
    {
        PlayerPrefs.SetInt(GameController.PLAYER_HITPOINT, hitPoint);
        PlayerPrefs.SetInt(GameController.PLAYER_GOLD, this.goldCount);
        PlayerPrefs.SetInt(GameController.PLAYER_AXE, this.hasAxe ? 1 : 0);
        PlayerPrefs.SetInt(GameController.PLAYER_BOOT, this.hasBoot ? 1 : 0);
        PlayerPrefs.SetInt(GameController.PLAYER_GUN, this.hasGun ? 1 : 0);
        // Read and written back one higher, so each portal counts one level; RecordHighScore
        // compares this value.
        PlayerPrefs.SetInt(GameController.PLAYER_LEVEL, PlayerPrefs.GetInt(GameController.PLAYER_LEVEL) + 1);
    }
    private void OnTriggerEnter2D(Collider2D colliderObject)
    {
        // Pickups are matched by the spawned object's name, so only instantiated prefabs, whose
        // names end in (Clone), count.
        switch (colliderObject.name)
        {
            case "Gold(Clone)":
                Destroy(colliderObject.gameObject);
                this.goldCount = this.goldCount + 1;
                this.SetCountText();
                break;

            case "HalfHeart(Clone)":
                this.CollectHeart(colliderObject, 1);
                break;

            case "Civilian(Clone)":
                CivilianController civilianController = colliderObject.gameObject.GetComponent<CivilianController>();
                // With too little gold nothing happens and the civilian stays. Example: 5 gold, a
                // cost of 3 and heart 1 give +2 hit points and leave 2 gold.
                if (this.goldCount >= civilianController.gold)
                {
                    this.CollectHeart(null, civilianController.heart * 2);
                    this.goldCount -= civilianController.gold;
                    Destroy(colliderObject.gameObject);
                    this.SetCountText();
                }
                break;

            case "FullHeart(Clone)":
                this.CollectHeart(colliderObject, 2);
                break;

            case "Gun_AK(Clone)":
                this.CollectGun(colliderObject, true);
                break;

            case "Melee_Axe(Clone)":
                this.CollectAxe(colliderObject, true);
                break;

            case "SupplyItem_GrandpasBoots(Clone)":
                this.CollectBoots(colliderObject, true);
                break;
            case "Portal(Clone)":
                RecordPlayData();
                // Reloading the same build index restarts the level, and Start then reads the
                // values saved just above.
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
                break;
            default:
                break;
        }
        // Checked after the name switch, so a bullet is matched by its tag whatever its name.
        if (colliderObject.tag == "EnemyBullet")
        {
            var bullet = colliderObject.gameObject.GetComponent<Bullet>();
            CollectHeart(null, -bullet.bulletDamage);
        }

    }

    /// <summary>
    /// change player's hitpoint and redraw the hearts
    /// </summary>
    /// <param name="colliderObject">colliderObj</param>
    /// <param name="hp">change of player's hitpoint</param>
    private void CollectHeart(Collider2D colliderObject, int hp)
    {
        if (colliderObject != null)//if player hit a heart, destroy the heart
        {
            Destroy(colliderObject.gameObject);
        }
        // There is no lower limit: damage can take hit points to zero or below, which LateUpdate
        // treats as death.
        this.hitPoint += hp;

        if (this.hitPoint > 16)
        {
            this.hitPoint = 16;
        }

        int fullHeartNum = this.hitPoint / 2;
        int halfHeartNum = this.hitPoint % 2;

        // Removes the old icons so the row is rebuilt from the current value on every call.
        this.DestroyObjectWithTag("Heart_Interface");

        for (int i = 1; i <= fullHeartNum; i++)//show heart on the interface
        {
            Object preFabHeart = Resources.Load("Prefabs/FullHeart_Interface");
            GameObject heart = Instantiate(preFabHeart, Vector2.zero, Quaternion.identity) as GameObject;
            RectTransform heartRect = heart.GetComponent<RectTransform>();
            heartRect.SetParent(this.canvas.transform);
            // Icons sit 50 units apart from x=5; with 5 hit points the full hearts land at 5 and
            // 55, and the half heart at 105.
            heartRect.anchoredPosition = new Vector2(-45 + i * 50, -10);
            heartRect.sizeDelta = new Vector2(40, 40);
        }
        // Runs at most once and continues the index after the full hearts, so the half heart takes
        // the next slot.
        for (int i = fullHeartNum + 1; i <= halfHeartNum + fullHeartNum; i++)
        {
            Object preFabHeart = Resources.Load("Prefabs/HalfHeart_Interface");
            GameObject heart = Instantiate(preFabHeart, Vector2.zero, Quaternion.identity) as GameObject;
            RectTransform heartRect = heart.GetComponent<RectTransform>();
            heartRect.SetParent(this.canvas.transform);
            heartRect.anchoredPosition = new Vector2(-45 + i * 50, -10);
            heartRect.sizeDelta = new Vector2(40, 40);
        }
    }


    /// <summary>
    /// destroy all objects with the given tag
    /// </summary>
    /// <param name="nametag">object's tag</param>
    private void DestroyObjectWithTag(string nametag)
    {
        GameObject[] gos = GameObject.FindGameObjectsWithTag(nametag);
        foreach (GameObject go in gos)
        {
            Destroy(go);
        }
    }

    /// <summary>
    /// show the axe which player has
    /// </summary>
    /// <param name="colliderObject"></param>
    /// <param name="isCollect"></param>
    private void CollectAxe(Collider2D colliderObject, bool isCollect)
    {
        if (colliderObject != null)
        {
            Destroy(colliderObject.gameObject);
        }
        if (isCollect)
        {
            // A first pickup shows a hint; picking up an axe already held gives 2 gold instead.
            // The gun and boots follow the same rule.
            if (!this.hasAxe)
            {
                StartCoroutine(ShowMessage("Press Space to attack!", 2));
            }
            if (this.hasAxe)
            {
                this.goldCount += 2;
            }
            this.hasAxe = true;
        }
        if (this.hasAxe)
        {
            Object preFabAxe = Resources.Load("Prefabs/Meele_Axe_Interface");
            GameObject axe = Instantiate(preFabAxe, new Vector2(0, 0), Quaternion.identity) as GameObject;
            RectTransform axeRect = axe.GetComponent<RectTransform>();
            axeRect.SetParent(this.canvas.transform);
            axeRect.anchoredPosition = new Vector2(-60, -10);
            axeRect.sizeDelta = new Vector2(60, 60);
            this.SetCountText();
        }
    }

    /// <summary>
    /// show the gun which player has
    /// </summary>
    /// <param name="colliderObject"></param>
    /// <param name="isCollect"></param>
    private void CollectGun(Collider2D colliderObject, bool isCollect)
    {
        if (colliderObject != null)
        {
            Destroy(colliderObject.gameObject);
        }
        if (isCollect)
        {
            if (!this.hasGun)
            {
                StartCoroutine(ShowMessage("Press arrow keys to fire!", 2));
            }
            if (this.hasGun)
            {
                this.goldCount += 2;
            }
            this.hasGun = true;
        }
        // The gun icon goes at x=-230, boots at x=-130 and the axe at x=-60, so the three sit side
        // by side.
        if (this.hasGun)
        {
            Object preFabItem = Resources.Load("Prefabs/Gun_AK_Interface");
            GameObject item = Instantiate(preFabItem, new Vector2(0, 0), Quaternion.identity) as GameObject;
            RectTransform itemRect = item.GetComponent<RectTransform>();
            itemRect.SetParent(this.canvas.transform);
            itemRect.anchoredPosition = new Vector2(-230, -10);
            itemRect.sizeDelta = new Vector2(80, 60);
            this.SetCountText();
        }
    }

    /// <summary>
    /// show the boot which player has
    /// </summary>
    /// <param name="colliderObject"></param>
    /// <param name="isCollect"></param>
    private void CollectBoots(Collider2D colliderObject, bool isCollect)
    {
        if (colliderObject != null)
        {
            Destroy(colliderObject.gameObject);
        }
        if (isCollect)
        {
            if (!this.hasBoot)
            {
                StartCoroutine(ShowMessage("Speed increase!", 2));
                // Only the first pickup raises the speed, so repeat pickups cannot keep adding;
                // boots loaded from the save raise it in LoadPlayerSetting.
                this.speed += new Vector2(1, 1);
            }
            if (this.hasBoot)
            {
                this.goldCount += 2;
            }
            this.hasBoot = true;
        }
        if (this.hasBoot)
        {
            Object preFabItem = Resources.Load("Prefabs/SupplyItem_GrandpasBoots_Interface");
            GameObject item = Instantiate(preFabItem, new Vector2(0, 0), Quaternion.identity) as GameObject;
            RectTransform itemRect = item.GetComponent<RectTransform>();
            itemRect.SetParent(this.canvas.transform);
            itemRect.anchoredPosition = new Vector2(-130, -10);
            itemRect.sizeDelta = new Vector2(60, 60);
            this.SetCountText();
        }
    }

    /// <summary>
    /// record the game's highest score 
    /// </summary>
    private void RecordHighScore()
    {
        // Both reads default to 1 when a key is missing, so with no saved level nothing is
        // recorded.
        if ((PlayerPrefs.GetInt(GameController.PLAYER_LEVEL, 1) > PlayerPrefs.GetInt(GameController.HIGH_SCORE, 1)))
            PlayerPrefs.SetInt(GameController.HIGH_SCORE, PlayerPrefs.GetInt(GameController.PLAYER_LEVEL, 1));
    }
    /// <summary>
    /// set gold's text
    /// </summary>
    private void SetCountText()
    {
        this.countText.text = "x " + this.goldCount.ToString();
    }
    /// <summary>
    /// set player's movement when control
    /// </summary>
    private void Movement()
    {
        // Axis values run from -1 to 1, so full input moves at speed per axis; diagonal input
        // gives about 1.41 times that.
        float horizontalInput = Input.GetAxis("Horizontal");
        float verticalInput = Input.GetAxis("Vertical");

        this.movement = new Vector2(
            speed.x * horizontalInput,
            speed.y * verticalInput);
    }

    /// <summary>
    /// show some text that player need to know
    /// </summary>
    /// <param name="message">the message to show</param>
    /// <param name="delay">the time to show the text</param>
    /// <returns></returns>
    private IEnumerator ShowMessage(string message, float delay)
    {
        // Each call takes a new number; after the delay, only the call holding the latest number
        // hides the text.
        int shown = ++messageCount;
        playerPopText.text = message;
        playerPopText.enabled = true;
        yield return new WaitForSeconds(delay);
        if (shown == messageCount)
            playerPopText.enabled = false;
    }
}
