/*
 * Runs one driving level. At start it reads the chosen level and car from PlayerPrefs, activates
 * both, places the car on that level's spawn point, points the camera at it and loads the level's
 * time limit. A countdown runs down from that limit and loads scene 4 when it reaches zero. Button
 * handlers toggle the siren and steering mode and handle pause, resume, replay and main menu,
 * working with the MusicManager, SoundManager and AdsInappManager objects found by name. StarCheck
 * turns the remaining time into a 1 to 3 star rating stored in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Utility;

public class GameManager : MonoBehaviour {
    /// <summary>
    /// Levels and spawnpoints are indexed by LEVELTOPLAY minus 1, so level numbers start at 1. Cars
    /// and SirenLight are indexed directly by the Cars value, so those two arrays must line up.
    /// </summary>
    public GameObject[] Levels;
    public GameObject[] spawnpoints;
    public GameObject[] Cars;
    public GameObject Camera;
    public bool stopWatchActivate;
    public Text timerText;
    /// <summary>
    /// Seconds left, counting down from the level's stored limit.
    /// </summary>
    public float time;
    public GameObject steeringbtn;
    public GameObject btncntrl;
    public GameObject pausecontainer;
    public GameObject[] SirenLight;
    public bool issirenplaying = true;
    /// <summary>
    /// Remaining time as a percentage of the limit, computed by StarCheck.
    /// </summary>
    public float StarPercentage;



    // Use this for initialization
    void Start () {
        // pauseClicked sets timeScale to 0 and mainMenuClicked leaves the scene without restoring
        // it, so resetting it here keeps the level from starting frozen.
        Time.timeScale = 1f;
        // Siren audio starts muted; sirenbtnpressed unmutes it.
        Cars[PlayerPrefs.GetInt("Cars")].GetComponent<AudioSource>().mute = true;
        GameObject.Find("MusicManager").GetComponent<MusicManager>().resumeMusic();

        // setup level
        Levels[PlayerPrefs.GetInt("LEVELTOPLAY") - 1].gameObject.SetActive(true);

        // setup car and camera
        Cars[PlayerPrefs.GetInt("Cars")].gameObject.SetActive(true);
        Cars[PlayerPrefs.GetInt("Cars")].transform.position = spawnpoints[PlayerPrefs.GetInt("LEVELTOPLAY") - 1].gameObject.transform.position;
        Cars[PlayerPrefs.GetInt("Cars")].transform.localEulerAngles = spawnpoints[PlayerPrefs.GetInt("LEVELTOPLAY") - 1].gameObject.transform.localEulerAngles;
        GameObject.Find("Camera").GetComponent<SmoothFollow>().target = Cars[PlayerPrefs.GetInt("Cars")].transform;
        stopWatchActivate = true;
        // Builds the key from the level number, so LEVELTOPLAY 3 reads level3Time. A missing key
        // gives 0, and the first StopWatch step then fails the level.
        time = PlayerPrefs.GetFloat("level" + PlayerPrefs.GetInt("LEVELTOPLAY") + "Time");
        GameObject.Find("AdsInAppManager").GetComponent<AdsInappManager>().hideBannerAd();
    }

    // Update is called once per frame
    void Update() {

        // Each frame starts a new coroutine that runs one StopWatch step 1.2 seconds later, so
        // steps come about once per frame, each delayed. WaitForSeconds uses scaled time, so while
        // timeScale is 0 the waits do not finish.
        StartCoroutine(stopwatchwait());
    }

    private void StopWatch()
    {
        if (stopWatchActivate)
        {
            time = time - Time.deltaTime;

        }
        // Clamps the time to 0 and clears the flag, so only the first step that reaches zero loads
        // scene 4 and later queued steps skip this branch.
        if (stopWatchActivate && time <= 0)
        {
            time = 0;
            stopWatchActivate = false;
            Debug.Log("Level Failed");
            SceneManager.LoadScene(4);
        }
        // F0 rounds to whole seconds, so 12.6 displays as 13.
        timerText.text = time.ToString("F0");
    }

    IEnumerator stopwatchwait()
    {
        yield return new WaitForSeconds(1.2f);
        StopWatch();
    }

    public void steeringbtnpressed()
    {
        btncntrl.SetActive(true);
        steeringbtn.SetActive(false);
        RCC_Settings.instance.useSteeringWheelForSteering = true;
    }

    public void sirenbtnpressed()
    {
        // The mute state serves as the toggle: muted means the siren is off, so a press lights the
        // siren and unmutes it, and the next press reverses both.
        if (Cars[PlayerPrefs.GetInt("Cars")].GetComponent<AudioSource>().mute)
       {
            SirenLight[PlayerPrefs.GetInt("Cars")].SetActive(true);
            Cars[PlayerPrefs.GetInt("Cars")].GetComponent<AudioSource>().mute = false;
        }

        else if (!Cars[PlayerPrefs.GetInt("Cars")].GetComponent<AudioSource>().mute)
        {
            SirenLight[PlayerPrefs.GetInt("Cars")].SetActive(false);
            Cars[PlayerPrefs.GetInt("Cars")].GetComponent<AudioSource>().mute = true;
        }
    }

    public void btncntrlpressed()
    {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
        btncntrl.SetActive(false);
        steeringbtn.SetActive(true);
        RCC_Settings.instance.useSteeringWheelForSteering = false;
    }

    public void pauseClicked()
    {
        // Mutes the siren audio but leaves SirenLight unchanged, so resumeClicked can use the
        // light's state to restore the audio.
        Cars[PlayerPrefs.GetInt("Cars")].GetComponent<AudioSource>().mute = true;
        GameObject.Find("MusicManager").GetComponent<MusicManager>().pauseMusic();
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
        pausecontainer.gameObject.SetActive(true);
        // timeScale 0 freezes the countdown and its pending delays until resumeClicked sets it
        // back to 1.
        Time.timeScale = 0f;
        GameObject.Find("AdsInAppManager").GetComponent<AdsInappManager>().showInterstitialAd();
    }

    public void mainMenuClicked()
    {
        GameObject.Find("AdsInAppManager").GetComponent<AdsInappManager>().showInterstitialAd();
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
        GameObject.Find("MusicManager").GetComponent<MusicManager>().currentSong = 0;
        SceneManager.LoadScene(1);
    }

    public void resumeClicked()
    {
        if (SirenLight[PlayerPrefs.GetInt("Cars")].activeInHierarchy)
        {
            Cars[PlayerPrefs.GetInt("Cars")].GetComponent<AudioSource>().mute = false;
        }
        else
        {
            Cars[PlayerPrefs.GetInt("Cars")].GetComponent<AudioSource>().mute = true;
        }
        GameObject.Find("MusicManager").GetComponent<MusicManager>().resumeMusic();
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
        pausecontainer.gameObject.SetActive(false);
        Time.timeScale = 1f;
    }

    public void replayClicked()
    {
        GameObject.Find("SoundManager").GetComponent<SoundManager>().playSound();
        // Restores timeScale before loading scene 3, because replay can be reached from the paused
        // state.
        Time.timeScale = 1f;
        SceneManager.LoadScene(3);
    }

    public void StarCheck()
    {
        // For example, a 60-second limit with 33 seconds left gives 55 percent and 2 stars. Below
        // 50 percent gives 1 star, and 80 percent or more gives 3.
        StarPercentage = (time / PlayerPrefs.GetFloat("level" + PlayerPrefs.GetInt("LEVELTOPLAY") + "Time")) * 100f;

        Debug.Log(StarPercentage);
        if (StarPercentage < 50)
        {
            
            // This key uses a capital L, Level, unlike the lowercase level key that holds the time
            // limit.
            PlayerPrefs.SetInt("Level" + PlayerPrefs.GetInt("LEVELTOPLAY") + "Star", 1);
            PlayerPrefs.Save();
        }
        else if (StarPercentage < 80)
        {
            PlayerPrefs.SetInt("Level" + PlayerPrefs.GetInt("LEVELTOPLAY") + "Star", 2);
            PlayerPrefs.Save();
        }
        else 
        {
            PlayerPrefs.SetInt("Level" + PlayerPrefs.GetInt("LEVELTOPLAY") + "Star", 3);
            PlayerPrefs.Save();
        }
    }
}
