/*
 * Holds the PlayerPrefs keys the other scripts share and seeds default run stats and settings on
 * start. Escape toggles pause by freezing time and showing the option canvas. On quit it clears
 * the run stats but keeps sound and high score.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
	public const string PLAYER_HITPOINT = "Hitpoint";
	public const string PLAYER_GOLD = "Gold";
	public const string PLAYER_LEVEL = "Level";
	public const string PLAYER_AXE = "Axe";
	public const string PLAYER_GUN = "Gun";
	public const string PLAYER_BOOT = "Boot";

	public const string SOUND = "Sound";

	public const string HIGH_SCORE = "Highscore";
	public const string RANDOM_SEED = "Seed";
	public const string SEED_STATE = "SeedState";

	public Canvas optionMenu;
	void Start()
	{
		RecordFirstTime();
        hidePaused();
        // Time scale persists across scene loads, so a scene entered from a paused game would
        // otherwise stay frozen.
        Time.timeScale = 1;
	}


    void Update () 
	{
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Only an exact 1 or 0 toggles, so any other time scale makes Escape do nothing.
            if(Time.timeScale == 1)
            {
                Time.timeScale = 0;
                showPaused();
            }
            else if(Time.timeScale==0)
            {
                Time.timeScale = 1;
                hidePaused();
            }
        }
		
    }

	void OnApplicationQuit()
	{
		DeleteGameData();
	}

	public void showPaused()
	{
		optionMenu.gameObject.SetActive(true);
	}

    public void hidePaused()
    {
        optionMenu.gameObject.SetActive(false);
    }

	public void RecordFirstTime()
	{
		// A missing level reads as 1, so this resets run stats on every level-1 start, not only
		// the first.
		if(PlayerPrefs.GetInt(PLAYER_LEVEL,1)==1)
		{
			PlayerPrefs.SetInt(PLAYER_HITPOINT,4);
			PlayerPrefs.SetInt(PLAYER_GOLD,0);
			PlayerPrefs.SetInt(PLAYER_LEVEL,1);
			PlayerPrefs.SetInt(PLAYER_AXE,0);
			PlayerPrefs.SetInt(PLAYER_GUN,0);
			PlayerPrefs.SetInt(PLAYER_BOOT,0);
		}
		if(!PlayerPrefs.HasKey(SOUND))
		{
			PlayerPrefs.SetInt(SOUND,1);
		}

		if(!PlayerPrefs.HasKey(HIGH_SCORE))
		{
			PlayerPrefs.SetInt(HIGH_SCORE, 0);
		}
		
	}

	public static void DeleteGameData()
	{
		PlayerPrefs.DeleteKey(PLAYER_LEVEL);
		PlayerPrefs.DeleteKey(PLAYER_HITPOINT);
		PlayerPrefs.DeleteKey(PLAYER_GOLD);
		PlayerPrefs.DeleteKey(PLAYER_AXE);
		PlayerPrefs.DeleteKey(PLAYER_GUN);
		PlayerPrefs.DeleteKey(PLAYER_BOOT);
	}
}
