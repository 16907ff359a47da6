/*
 * Resets the time scale, shows an interstitial ad, and seven seconds later loads the MainMenu
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class Loading : MonoBehaviour {
	void Start () {
		Time.timeScale = 1;
		StartCoroutine ("Loadding");
	}

	IEnumerator Loadding ()
	{
		AdsManager.Instance.ShowInterstitial();
		yield return new WaitForSeconds (7);

		SceneManager.LoadScene ("MainMenu");
	}
}
