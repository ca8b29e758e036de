/*
 * Rolls a random offer on spawn and shows it in the Text on this object or its children.
 */
using UnityEngine;
using UnityEngine.UI;

public class CivilianController : MonoBehaviour {

    public float yAdjust;
    private Text popText;

    public int gold, heart;
    // Use this for initialization
	void Start () {
        popText = gameObject.GetComponentInChildren<Text>();
        // Integer Range excludes its maximum, so gold is 1 to 7 and hearts 1 or 2.
        gold = Random.Range(1, 8);
        heart = Random.Range(1, 3);
        ShowMessage(gold, heart);
	}

    void ShowMessage(int gold, int heart)
    {
        popText.text = string.Format("Selling {0} hearts for {1} gold", heart, gold);
    }
}
