/*
 * Runs the main menu by switching panels on and off from button handlers, keeping money and
 * progress in PlayerPrefs, and storing the chosen car, control scheme and level under PlayerPrefs
 * keys. Awake unlocks level buttons from "MissionCheck", and Start grants the first-run cash and
 * shows the balance. The car carousel and the purchase handlers read and write one flag per car.
 * Several handlers decide what is on screen with GameObject.Find, which returns only active
 * objects, and the first match in each else-if chain wins. Coroutines are started by name string,
 * so renaming them breaks those calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



public class LevelSelection : MonoBehaviour
{
    public GameObject MainPanel;
    public GameObject LevelPanelSingleRace;
    public GameObject LoadingPanel;
    public GameObject SettingPanel;
    public GameObject QuitPanel;
    public GameObject CarSelectionPanel;

    public GameObject NoCoinsPanel;
    public GameObject NextButton;
    public GameObject LockImage1;
    public GameObject LockImage2;
    public GameObject LockImage3;
    public GameObject LockImage4;
    public GameObject BessHazar;
    public GameObject TeesHazar;
    public GameObject ChaleesHazar;
    public GameObject PachasHazar;
    public GameObject TeesBuyButton;
    public GameObject ChaleesBuyButton;
    public GameObject BeesBuyButton;
    public GameObject PachasBuyButton;
    public GameObject InAppPanel;

    /// <summary>
    /// Points at the LevelSelection whose Awake ran most recently.
    /// </summary>
    public static LevelSelection Instance { get; set; }
    /// <summary>
    /// Level buttons. Index 0 is never touched by Awake and keeps its scene state. From index 1 on,
    /// each button needs a child named "lockimage", because a null from Transform.Find would make
    /// .gameObject throw.
    /// </summary>
    public Button[] b;
    public GameObject Touch;
    public GameObject Tilt;
    public GameObject Steering;
    public GameObject Monster;
    public GameObject AvengerRace;
    public GameObject Bullet350;
    public GameObject ForceZ;
    public GameObject DfireCar;

    public Text CashText;
    public GameObject CashWindow;

    /// <summary>
    /// Its Animator runs only while car selection is on screen. OnPlaybutton and OnCllickLevelBack
    /// enable it, and OnClickCarSelect and OnClickCarSelectionBack disable it.
    /// </summary>
    public GameObject Cylender;
    void Awake()
    {
        Instance = this;
        // Time scale and volume are global across scene loads, and PlayerController sets them to
        // 0.0001 and 0 on failure, so both are reset here.
        Time.timeScale = 1;
        MainPanel.SetActive(true);
        AudioListener.volume = 1;

        // When playUI.IsNextLevel is set, the menu opens directly on the level list with the cash
        // window. Clearing the flag lets the next load start on the main panel again.
        if (playUI.IsNextLevel == true)
        {
            MainPanel.SetActive(false);
            CashWindow.SetActive(true);
            
            LevelPanelSingleRace.SetActive(true);
            playUI.IsNextLevel = false;
        }

        // The first run of level 1, with no progress stored, starts MissionCheck at 1.
        // PlayerController applies the same rule.
        if (PlayerPrefs.GetInt("Level") == 1 && PlayerPrefs.GetInt("MissionCheck") == 0)
        {
            PlayerPrefs.SetInt("MissionCheck", 1);
        }

        // Button i is unlocked only when i < MissionCheck. For example, MissionCheck 3 unlocks
        // b[1] and b[2] and leaves b[3] onward non-interactable. PlayerController raises
        // MissionCheck to Level + 1 on a first clear, so each new clear opens one more button.
        // Locked buttons keep their lock image as set in the scene.
        for (int i = 1; i < b.Length; i++)
        {
            if (i < PlayerPrefs.GetInt("MissionCheck"))
            {
                b[i].transform.Find("lockimage").gameObject.SetActive(false);
                b[i].interactable = true;
            }
            else
            {
                b[i].interactable = false;
            }
        }
       }
    private void FirstTime()
    {
        // Key "F" stays 0 until the first run, so the 50000 starting cash is granted once per
        // stored profile.
        if (PlayerPrefs.GetInt("F") == 0)
        {
            PlayerPrefs.SetFloat("Cash", 50000);
            PlayerPrefs.SetInt("F", 1);
        }

    }
    void Start()
    {
        // FirstTime runs before the label is filled, so the first-run grant is already shown.
        FirstTime();
        CashText.text = PlayerPrefs.GetFloat("Cash", 0).ToString();
    }
    public void OnInappPanel()
    {
        InAppPanel.SetActive(true);
    }
    public void OnRewardedButton()
    {
        // Adds a fixed 1500 to the stored balance, so 50000 becomes 51500. The label is then
        // refreshed from PlayerPrefs and the panel is closed.
        float point = 1500;
        float CurrentCash = PlayerPrefs.GetFloat("Cash");

        CurrentCash = CurrentCash + point;
        PlayerPrefs.SetFloat("Cash", CurrentCash);
        CashText.text = PlayerPrefs.GetFloat("Cash", 0).ToString();
        InAppPanel.SetActive(false);
    }
    public void OnRewardedPanelOff()
    {
        InAppPanel.SetActive(false);
    }
    public void OnPlaybutton()
    {
        MainPanel.SetActive(false);
        CarSelectionPanel.SetActive(true);
        CashWindow.SetActive(true);
        Cylender.GetComponent<Animator>().enabled = true;
    }
    public void OnMoreByDev()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }
    public void RateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.coin.car.game");
    }
    public void OnExitbutton()
    {
        QuitPanel.SetActive(true);
        MainPanel.SetActive(false);
    }

    public void OnSettingPanelOnbutton()
    {
        SettingPanel.SetActive(true);
        MainPanel.SetActive(false);

    }


    /// <summary>
    /// Advances the car carousel one step, choosing the next car from whichever car is found
    /// active: DFire → Bullet350 → AvengerRace → ForceZ → Monster → DfireCar. For the newly shown
    /// car, a purchase flag of 0 hides NextButton and shows that car's price object, buy button and
    /// lock image, and hides the previous car's. A flag of 1 shows NextButton. The Monster step
    /// checks no flag and always shows NextButton.
    /// </summary>
    public void OnBikeSelect()
    {
        if (GameObject.Find("DFire"))
        {
            AvengerRace.SetActive(false);
            Monster.SetActive(false);
            ForceZ.SetActive(false);
            Bullet350.SetActive(true);
            DfireCar.SetActive(false);

            // Flag values other than 0 or 1 match neither branch and leave NextButton as it was.
            if (PlayerPrefs.GetInt("Bees") == 0)
            {
                NextButton.SetActive(false);
                BeesBuyButton.SetActive(true);
                BessHazar.SetActive(true);
                LockImage1.SetActive(true);
            }
            else if (PlayerPrefs.GetInt("Bees") == 1)
            {
                NextButton.SetActive(true);
            }
        }
        else if (GameObject.Find("AvengerRace"))
        {
            Bullet350.SetActive(false);
            AvengerRace.SetActive(false);
            Monster.SetActive(false);
            ForceZ.SetActive(true);
            DfireCar.SetActive(false);

            if (PlayerPrefs.GetInt("Chalees") == 0)
            {
                NextButton.SetActive(false);
                ChaleesHazar.SetActive(true);
                ChaleesBuyButton.SetActive(true);
                LockImage3.SetActive(true);
                LockImage2.SetActive(false);
                TeesHazar.SetActive(false);
                TeesBuyButton.SetActive(false);
            }
            else if (PlayerPrefs.GetInt("Chalees") == 1)
            {
                NextButton.SetActive(true);
            }
        }
        else if (GameObject.Find("Bullet350"))
        {
            ForceZ.SetActive(false);
            Bullet350.SetActive(false);
            AvengerRace.SetActive(true);
            Monster.SetActive(false);
            DfireCar.SetActive(false);

            if (PlayerPrefs.GetInt("Tees") == 0)
            {
                NextButton.SetActive(false);
                TeesHazar.SetActive(true);
                TeesBuyButton.SetActive(true);
                LockImage2.SetActive(true);
                LockImage1.SetActive(false);
                BeesBuyButton.SetActive(false);
                BessHazar.SetActive(false);
            }
            else if (PlayerPrefs.GetInt("Tees") == 1)
            {
                NextButton.SetActive(true);
            }
        }
        else if (GameObject.Find("ForceZ"))
        {
            Monster.SetActive(true);
            ForceZ.SetActive(false);
            Bullet350.SetActive(false);
            AvengerRace.SetActive(false);
            DfireCar.SetActive(false);

            if (PlayerPrefs.GetInt("Pachas") == 0)
            {
                NextButton.SetActive(false);
                PachasBuyButton.SetActive(true);
                PachasHazar.SetActive(true);
                LockImage4.SetActive(true);
                LockImage3.SetActive(false);
                ChaleesHazar.SetActive(false);
                ChaleesBuyButton.SetActive(false);
            }
            else if (PlayerPrefs.GetInt("Pachas") == 1)
            {
                NextButton.SetActive(true);
            }

        }
        else if (GameObject.Find("Monster"))
        {
            Monster.SetActive(false);
            ForceZ.SetActive(false);
            Bullet350.SetActive(false);
            AvengerRace.SetActive(false);
            DfireCar.SetActive(true);
            NextButton.SetActive(true);
            LockImage4.SetActive(false);
            PachasBuyButton.SetActive(false);
            PachasHazar.SetActive(false);

        }
    }
    /// <summary>
    /// Charges 5000 and sets "Bees", the flag OnBikeSelect checks when Bullet350 is shown. The
    /// price object, buy button and lock image are destroyed rather than hidden, so they are gone
    /// for the rest of this scene. With less than 5000, the balance is untouched and the no-coins
    /// panel appears.
    /// </summary>
    public void OnBuyClick20000()
    {
        if (PlayerPrefs.GetFloat("Cash") >= 5000)
        {
            float CurrentCash = PlayerPrefs.GetFloat("Cash");
            CurrentCash = CurrentCash - 5000;
            PlayerPrefs.SetFloat("Cash", CurrentCash);
            CashText.text = PlayerPrefs.GetFloat("Cash").ToString();
            print("Bees Hogya");
            PlayerPrefs.SetInt("Bees", 1);
            Destroy(BessHazar);
            Destroy(BeesBuyButton);
            Destroy(LockImage1);
            NextButton.SetActive(true);

        }
        else
        {

            StartCoroutine("NoEnoughCoins");

        }
    }
    /// <summary>
    /// Follows the same pattern with a price of 10000 and the flag "Tees", which is checked when
    /// AvengerRace is shown.
    /// </summary>
    public void OnBuyClick30000()
    {
        if (PlayerPrefs.GetFloat("Cash") >= 10000)
        {
            float CurrentCash = PlayerPrefs.GetFloat("Cash");
            CurrentCash = CurrentCash - 10000;
            PlayerPrefs.SetFloat("Cash", CurrentCash);
            CashText.text = PlayerPrefs.GetFloat("Cash").ToString();
            print("Tees Hogya");
            PlayerPrefs.SetInt("Tees", 1);
            Destroy(TeesHazar);
            Destroy(TeesBuyButton);
            Destroy(LockImage2);
            NextButton.SetActive(true);
        }
        else
        {

            StartCoroutine("NoEnoughCoins");

        }
    }
    /// <summary>
    /// Follows the same pattern with a price of 15000 and the flag "Chalees", which is checked when
    /// ForceZ is shown.
    /// </summary>
    public void OnBuyClick40000()
    {
        if (PlayerPrefs.GetFloat("Cash") >= 15000)
        {
            float CurrentCash = PlayerPrefs.GetFloat("Cash");
            CurrentCash = CurrentCash - 15000;
            PlayerPrefs.SetFloat("Cash", CurrentCash);
            CashText.text = PlayerPrefs.GetFloat("Cash").ToString();
            print("Chalees Hogya");
            PlayerPrefs.SetInt("Chalees", 1);
            Destroy(ChaleesHazar);
            Destroy(ChaleesBuyButton);
            Destroy(LockImage3);
            NextButton.SetActive(true);
        }
        else
        {

            StartCoroutine("NoEnoughCoins");

        }
    }
    /// <summary>
    /// Follows the same pattern with a price of 20000 and the flag "Pachas", which is checked when
    /// Monster is shown. A balance exactly equal to the price is enough and leaves 0.
    /// </summary>
    public void OnBuyClick50000()
    {
        if (PlayerPrefs.GetFloat("Cash") >= 20000)
        {
            float CurrentCash = PlayerPrefs.GetFloat("Cash");
            CurrentCash = CurrentCash - 20000;
            PlayerPrefs.SetFloat("Cash", CurrentCash);
            CashText.text = PlayerPrefs.GetFloat("Cash").ToString();
            print("Pachas Hogya");
            PlayerPrefs.SetInt("Pachas", 1);
            Destroy(PachasHazar);
            Destroy(PachasBuyButton);
            Destroy(LockImage4);
            NextButton.SetActive(true);
        }
        else
        {

            StartCoroutine("NoEnoughCoins");

        }
    }
    /// <summary>
    /// Stores an index for the visible car: DFire 0, Bullet350 1, AvengerRace 2, ForceZ 3, Monster
    /// 4. If none is active, "CarSelected" keeps its previous value, and the panels still switch.
    /// </summary>
    public void OnClickCarSelect()
    {
        if (GameObject.Find("DFire"))
        {
            PlayerPrefs.SetInt("CarSelected", 0);
        }

        else if (GameObject.Find("AvengerRace"))
        {
            PlayerPrefs.SetInt("CarSelected", 2);
        }
        else if (GameObject.Find("Bullet350"))
        {
            PlayerPrefs.SetInt("CarSelected", 1);
        }
        else if (GameObject.Find("ForceZ"))
        {
            PlayerPrefs.SetInt("CarSelected", 3);
        }
        else if (GameObject.Find("Monster"))
        {
            PlayerPrefs.SetInt("CarSelected", 4);
        }
        CarSelectionPanel.SetActive(false);
        LevelPanelSingleRace.SetActive(true);
        Cylender.GetComponent<Animator>().enabled = false;

    }
    public void OnClickCarSelectionBack()
    {
        CarSelectionPanel.SetActive(false);
        MainPanel.SetActive(true);
        CashWindow.SetActive(false);
        Cylender.GetComponent<Animator>().enabled = false;

    }

    /// <summary>
    /// Shows the panel for two seconds of scaled time, which Awake's timeScale of 1 keeps at two
    /// real seconds.
    /// </summary>
    IEnumerator NoEnoughCoins()
    {
        NoCoinsPanel.SetActive(true);
        yield return new WaitForSeconds(2);
        NoCoinsPanel.SetActive(false);
    }
    /// <summary>
    /// level is the 1-based level number that PlayerController reads from "Level".
    /// </summary>
    public void OnLevelSelect(int level)
    {
        // Level is written before loading, so PlayerController reads the chosen level from "Level"
        // in its Awake.
        PlayerPrefs.SetInt("Level", level);
        StartCoroutine("Loadding");
    }
    /// <summary>
    /// Hides the level list and the cash window, shows the loading panel for 8 seconds, then loads
    /// the "GamePlay" scene by name. That scene must be in the build settings.
    /// </summary>
    IEnumerator Loadding()
    {

        CashWindow.SetActive(false);
        LevelPanelSingleRace.SetActive(false);
        LoadingPanel.SetActive(true);
        yield return new WaitForSeconds(8);
        SceneManager.LoadScene("GamePlay");

    }
    public void OnCllickLevelBack()
    {
        LevelPanelSingleRace.SetActive(false);
        CarSelectionPanel.SetActive(true);
        // Restarts the Cylender animation that OnClickCarSelect paused.
        Cylender.GetComponent<Animator>().enabled = true;
    }
    /// <summary>
    /// Cycles the visible control option Steering → Touch → Tilt → Steering. Only the display
    /// changes here, and ControlChange stores the choice.
    /// </summary>
    public void OnControlSelect()
    {
        if (GameObject.Find("Steering"))
        {
            Steering.SetActive(false);
            Touch.SetActive(true);

        }
        else if (GameObject.Find("Touch"))
        {
            Touch.SetActive(false);
            Tilt.SetActive(true);
        }
        else if (GameObject.Find("Tilt"))
        {
            Tilt.SetActive(false);
            Steering.SetActive(true);
        }
    }
    /// <summary>
    /// Maps the visible option to "Control": Touch 0, Steering 1, Tilt 2. If none of the three is
    /// active, the stored value is left as it is.
    /// </summary>
    void ControlChange()
    {
        if (GameObject.Find("Steering"))
        {
            PlayerPrefs.SetInt("Control", 1);

        }
        else if (GameObject.Find("Touch"))
        {

            PlayerPrefs.SetInt("Control", 0);
        }
        else if (GameObject.Find("Tilt"))
        {

            PlayerPrefs.SetInt("Control", 2);
        }
    }
    public void OnSettingsClose()
    {

        // The choice is saved only on close, so cycling options without closing settings leaves
        // "Control" unchanged.
        ControlChange();
        SettingPanel.SetActive(false);
        MainPanel.SetActive(true);


    }
    public void OnYes()
    {
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }
    public void OnNo()
    {
        QuitPanel.SetActive(false);
        MainPanel.SetActive(true);
    }

}
