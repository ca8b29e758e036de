/*
 * Scrolls the credits down from the top on their own until any key is pressed, and appends the
 * saved high score to its label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CreditMenu : MonoBehaviour
{
    public Text highscore;

    public Scrollbar scrollBar;
    
    private bool autoScroll;

    public IEnumerator Start()
    {
        yield return null;
        scrollBar.value = 1f;
        autoScroll = true;
        highscore.text += PlayerPrefs.GetInt(GameController.HIGH_SCORE, 0).ToString();
    }
    
    void Update()
    {
        if(autoScroll)
        {
        // At 0.04 per second, going from 1 to 0 takes 25 seconds.
        scrollBar.value -= Time.deltaTime * 0.04f;
        }
        
        if (Input.anyKey)
        {
            autoScroll = false;
        }
    }

    public void Back()
    {
        SceneManager.LoadScene("Menu");
    }
    
}
