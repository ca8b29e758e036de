using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using Object = UnityEngine.Object;

/// <summary>
/// Story screen: shows the story pages unlocked by the best level reached.
/// </summary>
public class StoryMenu : MonoBehaviour
{
    public Button Backtext;
    public Text[] stories;
    public Scrollbar scrollBar;

    // Use this for initialization
    public IEnumerator Start()
    {
        Backtext = Backtext.GetComponent<Button>();
        ShowStory();
        // The scrollbar is set one frame later, after the layout has updated, so the list opens at
        // the top.
        yield return null;
        scrollBar.value = 1;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
            SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// click back text, the game will change to menu scene
    /// </summary>
    public void Back()
    {
        SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// show the story part that the player can see
    /// </summary>
    private void ShowStory()
    {
        for (int i = 1; i <= 8; i++)
        {
            // With no saved Highscore the default 0 keeps every page hidden; a Highscore of 8 or
            // more shows all 8.
            if (i <= PlayerPrefs.GetInt(GameController.HIGH_SCORE, 0))
                stories[i - 1].enabled = true;
        }
    }

}
