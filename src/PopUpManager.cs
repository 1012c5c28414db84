/*
 * Shows one popup panel that survives scene loads and switches between three button sets: a plain
 * OK message, a quit confirmation and a rating prompt. Awake keeps only the first instance, and
 * OnDestroy clears the static reference. Each display method hides the other groups' buttons
 * before turning on the canvas, so only one group shows at a time. Close handlers just hide the
 * canvas, and the never-rate choice also saves a flag.
 */
using UnityEngine;

// IMPORT NAMESAPCE
using UnityEngine.UI;
public class PopUpManager : MonoBehaviour
{
    public GameObject popUpCanvas;

    public Text popUpHeadingText,popUpMessageText;

    public Image okButton,appQuitYesButton,appQuitNoButton,rateYesButton,rateLaterButton,rateNeverButton;


    // SINGLETON
    static PopUpManager instance = null;

    // awake method
    void Awake()
    {
        // Any later copy destroys its own GameObject at once, so the static instance stays the
        // first one.
        if (instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
    }

    void Start()
    {
        // PopUpManager gets instantiated for the first time so:
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        // Only the kept instance resets the field, so a destroyed duplicate leaves it pointing at
        // the survivor.
        if (instance == this)
        {
            instance = null;
        }
    }



    // displays the pop up with only the OK button
    public void DisplayPopUp()
    {

		// Heading and message are not changed here, so they show whatever text was last assigned.
		appQuitNoButton.gameObject.SetActive (false);
		appQuitYesButton.gameObject.SetActive (false);

		rateYesButton.gameObject.SetActive (false);
		rateLaterButton.gameObject.SetActive (false);
		rateNeverButton.gameObject.SetActive (false);
		
		okButton.gameObject.SetActive (true);

        popUpCanvas.gameObject.SetActive(true);

    }



    public void OKPressed()
    {
        popUpCanvas.gameObject.SetActive(false);

    }

    public void displayApplicationQuitPopup()
    { 
		appQuitNoButton.gameObject.SetActive (true);
		appQuitYesButton.gameObject.SetActive (true);
		okButton.gameObject.SetActive (false);

		rateYesButton.gameObject.SetActive (false);
		rateLaterButton.gameObject.SetActive (false);
		rateNeverButton.gameObject.SetActive (false);


		popUpHeadingText.text = "Alert";

		popUpMessageText.text = "Are you sure you want to quit this game?";


        popUpCanvas.gameObject.SetActive(true);
    }

    public void quitGame()
    {
        Application.Quit();
    }

	public void showRatingPopup()
	{
		rateYesButton.gameObject.SetActive (true);
		rateLaterButton.gameObject.SetActive (true);
		rateNeverButton.gameObject.SetActive (true);

		appQuitNoButton.gameObject.SetActive (false);
		appQuitYesButton.gameObject.SetActive (false);
		okButton.gameObject.SetActive (false);


		popUpHeadingText.text = "RATE THIS GAME";

		popUpMessageText.text = "How do you like this game? Help others by rating it on the AppStore";


		popUpCanvas.gameObject.SetActive(true);
	}
	
	public void RatingYesPressed()
	{
		popUpCanvas.gameObject.SetActive(false);
	}

	public void RatingNeverPressed()
	{

		// NeverRate is stored as 1, and Save writes it to disk at once instead of waiting for
		// quit.
		PlayerPrefs.SetInt ("NeverRate",1);

		PlayerPrefs.Save ();

		popUpCanvas.gameObject.SetActive(false);
	}

}
