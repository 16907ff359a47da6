/*
 * Runs one timed coin-collecting level chosen by the "Level" key. Awake places the player at
 * LevelStartPosition[Level-1], activates Levels[Level-1] and sets the time limit. ShowPanel shows
 * the level's intro image for three seconds, then enables PlayUI and starts the TimeLeft
 * countdown. Each coin trigger bumps the counter, and reaching the level's target starts Complete,
 * which stops the timer, advances "MissionCheck", shows the result panel and adds the score to
 * "Cash". Running out of time instead nearly freezes the game and shows the failed panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{

    public GameObject LevelCompletePanel;
    public GameObject MainCanvas;
    public GameObject LevelFailedPanel;
    public GameObject Player;

    /// <summary>
    /// Seconds left. Awake sets it per level, TimeLeft counts it down, and Score turns it into the
    /// time bonus at the win.
    /// </summary>
    private float time;
    public Text TimeText;

    /// <summary>
    /// Both arrays are indexed by Level - 1, so each needs as many entries as the highest level
    /// used, which is 10.
    /// </summary>
    public GameObject[] Levels;
    public GameObject[] LevelStartPosition;

    public Text CoinCounterText;
    /// <summary>
    /// Coins collected in this run. It starts at 0 with each scene load.
    /// </summary>
    private int CoinCounter;

    public GameObject Level1Image;
    public GameObject Level2Image;
    public GameObject Level3Image;
    public GameObject Level4Image;
    public GameObject Level5Image;
    public GameObject Level6Image;
    public GameObject Level7Image;
    public GameObject Level8Image;
    public GameObject Level9Image;
    public GameObject Level10Image;


    public Text StarTextbonus;
    public Text LevelCompBonustext;
    public Text TimeBonusText;
    public Text TotalText;




    private void Awake()
    {
        Time.timeScale = 1;
        AudioListener.volume = 1;
       
        // Mirrors the menu's rule, so the first run of level 1 starts progress at 1.
        if (PlayerPrefs.GetInt("Level") == 1 && PlayerPrefs.GetInt("MissionCheck") == 0)
        {
            PlayerPrefs.SetInt("MissionCheck", 1);
        }
        // The timer is not running yet. ShowPanel starts it only after its three-second intro.
        StartCoroutine("ShowPanel");

        // Each level has its own start point and a time limit in seconds: 40, 40, 180, 60, 90,
        // 240, 200, 220, 260 and 360 for levels 1 to 10. A Level outside 1 to 10 matches no
        // branch, activates no level and leaves time at 0.
        if (PlayerPrefs.GetInt("Level") == 1)
        {
            transform.position = LevelStartPosition[0].transform.position;
            transform.rotation = LevelStartPosition[0].transform.rotation;
            Levels[0].SetActive(true);
            time = 40;

        }
        if (PlayerPrefs.GetInt("Level") == 2)
        {
            transform.position = LevelStartPosition[1].transform.position;
            transform.rotation = LevelStartPosition[1].transform.rotation;
            Levels[1].SetActive(true);
            time = 40;
        }
        if (PlayerPrefs.GetInt("Level") == 3)
        {
            transform.position = LevelStartPosition[2].transform.position;
            transform.rotation = LevelStartPosition[2].transform.rotation;
            Levels[2].SetActive(true);
            time = 180;
        }
        if (PlayerPrefs.GetInt("Level") == 4)
        {
            transform.position = LevelStartPosition[3].transform.position;
            transform.rotation = LevelStartPosition[3].transform.rotation;
            Levels[3].SetActive(true);
            time = 60;
        }
        if (PlayerPrefs.GetInt("Level") == 5)
        {
            transform.position = LevelStartPosition[4].transform.position;
            transform.rotation = LevelStartPosition[4].transform.rotation;
            Levels[4].SetActive(true);
            time = 90;
        }
        if (PlayerPrefs.GetInt("Level") == 6)
        {
            transform.position = LevelStartPosition[5].transform.position;
            transform.rotation = LevelStartPosition[5].transform.rotation;
            Levels[5].SetActive(true);
            time = 240;
        }
        if (PlayerPrefs.GetInt("Level") == 7)
        {
            transform.position = LevelStartPosition[6].transform.position;
            transform.rotation = LevelStartPosition[6].transform.rotation;
            Levels[6].SetActive(true);
            time = 200;
        }
        if (PlayerPrefs.GetInt("Level") == 8)
        {
            transform.position = LevelStartPosition[7].transform.position;
            transform.rotation = LevelStartPosition[7].transform.rotation;
            Levels[7].SetActive(true);
            time = 220;
        }
        if (PlayerPrefs.GetInt("Level") == 9)
        {
            transform.position = LevelStartPosition[8].transform.position;
            transform.rotation = LevelStartPosition[8].transform.rotation;
            Levels[8].SetActive(true);
            time = 260;
        }
        if (PlayerPrefs.GetInt("Level") == 10)
        {
            transform.position = LevelStartPosition[9].transform.position;
            transform.rotation = LevelStartPosition[9].transform.rotation;
            Levels[9].SetActive(true);
            time = 360;
        }



    }


    /// <summary>
    /// Ticks once per scaled second. For example, time 125 becomes 124, shown as "02:04" from
    /// floor(124/60) = 2 and floor(124 % 60) = 4.
    /// </summary>
    IEnumerator TimeLeft()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            time = time - 1;
            string minutes = Mathf.Floor(time / 60).ToString("00");
            string seconds = Mathf.Floor(time % 60).ToString("00");

            TimeText.text = minutes + ":" + seconds;

            // Time starts as a whole number and drops by 1, so it reaches exactly 0. Then the game
            // is slowed to 0.0001 rather than stopped, audio is muted, and StopCoroutine by name
            // ends this loop.
            if (time <= 0)
            {

                Time.timeScale = 0.0001F;
                LevelFailedPanel.SetActive(true);
                AudioListener.volume = 0;
                StopCoroutine("TimeLeft");



            }
        }
    }

    /// <summary>
    /// Only objects tagged "Coins" count, and each must have an AudioSource, a MeshRenderer and a
    /// MeshCollider, or the GetComponent call returns null and throws. Hiding the mesh and
    /// disabling its MeshCollider keeps the same coin from being counted twice.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.CompareTag("Coins"))
        {
            other.GetComponent<AudioSource>().enabled = true;
            other.GetComponent<MeshRenderer>().enabled = false;
            other.GetComponent<MeshCollider>().enabled = false;
            CoinCounter = CoinCounter + 1;
            CoinCounterText.text = CoinCounter.ToString();
            CheckLevelStatus();




        }




    }
    /// <summary>
    /// MissionCheck rises only when it equals the level just cleared, so replaying an earlier level
    /// leaves progress as it is. For example, clearing level 3 with MissionCheck 3 stores 4, while
    /// with MissionCheck 5 it stays 5.
    /// </summary>
    IEnumerator Complete()
    {   if (PlayerPrefs.GetInt("MissionCheck") == PlayerPrefs.GetInt("Level"))
        {
            PlayerPrefs.SetInt("MissionCheck", PlayerPrefs.GetInt("Level") + 1);
        }
        // The timer stops at the win, so it cannot run out during the one-second delay before the
        // result panel.
        StopCoroutine("TimeLeft");
        yield return new WaitForSeconds(1.0f);
        LevelCompletePanel.SetActive(true);
        // Score runs after the wait and uses the time frozen when the timer stopped.
        Score();
        MainCanvas.transform.Find("PlayUI").gameObject.SetActive(false);
        AudioListener.volume = 1;

    }

    /// <summary>
    /// The checks use ==, so Complete starts once, on the coin that brings the count to the level's
    /// target: 25, 33, 45, 33, 40, 80, 80, 65, 50 and 300 for levels 1 to 10.
    /// </summary>
    void CheckLevelStatus()
    {

        if (PlayerPrefs.GetInt("Level") == 1 && CoinCounter == 25)
        {
            StartCoroutine("Complete");
        }
        else if (PlayerPrefs.GetInt("Level") == 2 && CoinCounter == 33)
        {
            StartCoroutine("Complete");
        }
        else if (PlayerPrefs.GetInt("Level") == 3 && CoinCounter == 45)
        {
            StartCoroutine("Complete");
        }
        else if (PlayerPrefs.GetInt("Level") == 4 && CoinCounter == 33)
        {
            StartCoroutine("Complete");
        }
        else if (PlayerPrefs.GetInt("Level") == 5 && CoinCounter == 40)
        {
            StartCoroutine("Complete");
        }
        else if (PlayerPrefs.GetInt("Level") == 6 && CoinCounter == 80)
        {
            StartCoroutine("Complete");
        }
        else if (PlayerPrefs.GetInt("Level") == 7 && CoinCounter == 80)
        {
            StartCoroutine("Complete");
        }
        else if (PlayerPrefs.GetInt("Level") == 8 && CoinCounter == 65)
        {
            StartCoroutine("Complete");
        }
        else if (PlayerPrefs.GetInt("Level") == 9 && CoinCounter == 50)
        {
            StartCoroutine("Complete");
        }
        else if (PlayerPrefs.GetInt("Level") == 10 && CoinCounter == 300)
        {
            StartCoroutine("Complete");
        }
    }
    /// <summary>
    /// Each branch shows its level image for three seconds, then reveals PlayUI, a child of
    /// MainCanvas found by name, and starts TimeLeft. For a Level outside 1 to 10 nothing is shown
    /// and the timer never starts.
    /// </summary>
    IEnumerator ShowPanel()
    {
        if (PlayerPrefs.GetInt("Level") == 1)
        {
            Level1Image.SetActive(true);
            yield return new WaitForSeconds(3);
            Level1Image.SetActive(false);
            MainCanvas.transform.Find("PlayUI").gameObject.SetActive(true);
            StartCoroutine("TimeLeft");
        }
        else if (PlayerPrefs.GetInt("Level") == 2)
        {
            Level2Image.SetActive(true);
            yield return new WaitForSeconds(3);
            Level2Image.SetActive(false);
            MainCanvas.transform.Find("PlayUI").gameObject.SetActive(true);
            StartCoroutine("TimeLeft");
        }
        else if (PlayerPrefs.GetInt("Level") == 3)
        {
            Level3Image.SetActive(true);
            yield return new WaitForSeconds(3);
            Level3Image.SetActive(false);
            MainCanvas.transform.Find("PlayUI").gameObject.SetActive(true);
            StartCoroutine("TimeLeft");
        }
        else if (PlayerPrefs.GetInt("Level") == 4)
        {
            Level4Image.SetActive(true);
            yield return new WaitForSeconds(3);
            Level4Image.SetActive(false);
            MainCanvas.transform.Find("PlayUI").gameObject.SetActive(true);
            StartCoroutine("TimeLeft");
        }
        else if (PlayerPrefs.GetInt("Level") == 5)
        {
            Level5Image.SetActive(true);
            yield return new WaitForSeconds(3);
            Level5Image.SetActive(false);
            MainCanvas.transform.Find("PlayUI").gameObject.SetActive(true);
            StartCoroutine("TimeLeft");
        }
        else if (PlayerPrefs.GetInt("Level") == 6)
        {
            Level6Image.SetActive(true);
            yield return new WaitForSeconds(3);
            Level6Image.SetActive(false);
            MainCanvas.transform.Find("PlayUI").gameObject.SetActive(true);
            StartCoroutine("TimeLeft");
        }
        else if (PlayerPrefs.GetInt("Level") == 7)
        {
            Level7Image.SetActive(true);
            yield return new WaitForSeconds(3);
            Level7Image.SetActive(false);
            MainCanvas.transform.Find("PlayUI").gameObject.SetActive(true);
            StartCoroutine("TimeLeft");
        }
        else if (PlayerPrefs.GetInt("Level") == 8)
        {
            Level8Image.SetActive(true);
            yield return new WaitForSeconds(3);
            Level8Image.SetActive(false);
            MainCanvas.transform.Find("PlayUI").gameObject.SetActive(true);
            StartCoroutine("TimeLeft");
        }
        else if (PlayerPrefs.GetInt("Level") == 9)
        {
            Level9Image.SetActive(true);
            yield return new WaitForSeconds(3);
            Level9Image.SetActive(false);
            MainCanvas.transform.Find("PlayUI").gameObject.SetActive(true);
            StartCoroutine("TimeLeft");
        }
        else if (PlayerPrefs.GetInt("Level") == 10)
        {
            Level10Image.SetActive(true);
            yield return new WaitForSeconds(3);
            Level10Image.SetActive(false);
            MainCanvas.transform.Find("PlayUI").gameObject.SetActive(true);
            StartCoroutine("TimeLeft");
        }

    }
    /// <summary>
    /// Adds the fixed 100 and 200 to twice the remaining seconds. For example, 25 seconds left
    /// gives a time bonus of 50 and a total of 350. That total is added to the stored "Cash", which
    /// the menu's Start shows on its next load.
    /// </summary>
    void Score()
    {
        float Star = 100f;
        float Complete = 200f;
        float TimeBonus = time * 2;

        StarTextbonus.text = "$ " + Star;
        TimeBonusText.text = "$ " + TimeBonus.ToString();
        LevelCompBonustext.text = "$ " + Complete;
        float Total = Star + TimeBonus + Complete;
        TotalText.text = "$ " + Total;
        float CurrentCash = PlayerPrefs.GetFloat("Cash", 0);
        CurrentCash = CurrentCash + Total;
        PlayerPrefs.SetFloat("Cash", CurrentCash);
    }
}
