/*
 * Keeps the global audio pause and the sound button's sprite in step with the stored
 * "SoundOnOrOff" choice, which the toggle handler flips and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundOnOff : MonoBehaviour
{

    public Sprite SoundOnSprite,SoundOffSprite;

    public GameObject SoundButton;

    /// <summary>
    /// Repeats only the sound-on branch of Awake and leaves the off state set there alone.
    /// </summary>
    void Start()
    {
        if (PlayerPrefs.GetInt("SoundOnOrOff", 1) == 1)
        {
            AudioListener.pause = false;
            SoundButton.GetComponent<Image>().sprite = SoundOnSprite;
        }
    }
    /// <summary>
    /// Awake runs before Start, and both keep the stored choice; sound is on until it is first
    /// turned off.
    /// </summary>
    private void Awake()
    {
        if (PlayerPrefs.GetInt("SoundOnOrOff", 1) == 1)
        {    
            AudioListener.pause = false;
            SoundButton.GetComponent<Image>().sprite = SoundOnSprite;
        }
        else
        {
            AudioListener.pause = true;
            SoundButton.GetComponent<Image>().sprite = SoundOffSprite;
        }

    }
    /// <summary>
    /// Toggles from the live AudioListener.pause rather than the stored value, then writes the new
    /// state back: 1 for on, 0 for off.
    /// </summary>
    public void SoundOnOffSprite()
    {
        if (AudioListener.pause)
        {
            AudioListener.pause = false;
            PlayerPrefs.SetInt("SoundOnOrOff", 1);
            SoundButton.GetComponent<Image>().sprite = SoundOnSprite;
        }
        else
        {
          PlayerPrefs.SetInt("SoundOnOrOff", 0);
            AudioListener.pause = true;
            SoundButton.GetComponent<Image>().sprite = SoundOffSprite;
        }
    }

}
