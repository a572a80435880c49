/*
 * Runs the main menu. Each panel is shown over menuBtns, and a set of booleans records which
 * submenu is open so that Escape can step back. Control mode, volume and the selected car are
 * stored in PlayerPrefs. Level lock buttons are hidden according to the saved "levelComplete"
 * value. The car carousel checks whether each car is locked, and the level buttons load scenes by
 * build index while calling AdsManager.Instance.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class menuController : MonoBehaviour 
{

    public GameObject loadingImage;
	public  GameObject settingDg;
	public  GameObject helpDg;
	public  GameObject quitDg;
	
	public  GameObject soundOn;
	public  GameObject soundOff;
	public  GameObject steeringBtn;
	public  GameObject buttonsBtn;
	public  GameObject tiltBtn;
	
	public  GameObject levelSelectionDg;
	
	public  GameObject lockButton2;
	public  GameObject lockButton3;
	public  GameObject lockButton4;
	public  GameObject lockButton5;
	public  GameObject lockButton6;
	public  GameObject lockButton7;
	public  GameObject lockButton8;
	public  GameObject lockButton9;
	public  GameObject lockButton10;
	public  GameObject lockButton11;
	public  GameObject lockButton12;
	public  GameObject lockButton13;
	public  GameObject lockButton14;
	public  GameObject lockButton15;
	public  GameObject lockButton16;
	public  GameObject lockButton17;
	public  GameObject lockButton18;
	public  GameObject lockButton19;
	public  GameObject lockButton20;
	public  GameObject videoButton;
	
	private bool isQuit;
	private bool isHelp;
	private bool isSetting;
	private bool isLevelSelection;
	private bool modeSelection;
	
	public GameObject menuBtns;
	public GameObject[] cars;
	public Image check;
    public Text lerpTest;

    float val1;
    public Image brakeBar;
    public Image handlingBar;
    public Image powerBar;

    public GameObject playBtn;
    public Text lockText;
    public Text noVideoText;

    Image soundOnImage;
    Image soundOffImage;
    float cv;
	public GameObject modeSelectionDg;
	private int carArrayIndex;
    /// <summary>
    /// ftAd is static, so it keeps its value when scenes reload in the same run, and the
    /// free-flight ad call happens only on the first free-flight launch.
    /// </summary>
    static bool ftAd = true;
	// Use this for initialization
	void Start () 
    {
           // "rewarded" is cleared at every menu start, so a car unlocked through
           // rewardVideoButton stays unlocked only until the menu scene next starts.
           PlayerPrefs.DeleteKey("rewarded");
        soundOnImage = soundOn.GetComponent<Image>();
        soundOffImage = soundOff.GetComponent<Image>();
        lockText.enabled = false;
        playBtn.SetActive(true);
		Time.timeScale = 1;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// The mode defaults to "buttons". The check mark sits at x 218 for buttons and at x -68
		// for any other mode. buttonsControl and tiltControl use the same coordinates.
		if(PlayerPrefs.GetString("mode","buttons")=="buttons")
		{
			check.rectTransform.localPosition = new Vector3(218,-64,0);
		}
		else
		{
			check.rectTransform.localPosition = new Vector3(-68,-64,0);
		}
		isLevelSelection = false;
		gotoMainPage();
		
		// A stored 1 shows the "on" icon and a stored 0 shows the "off" icon. A missing key reads
		// as 0. Any other value leaves both icons as the scene set them.
		if(PlayerPrefs.GetInt("volume")==1)
		{
			AudioListener.volume=1;
			soundOn.SetActive(true);
			soundOff.SetActive(false);
		}
		if(PlayerPrefs.GetInt("volume")==0)
		{
			AudioListener.volume=0;
			soundOn.SetActive(false);
			soundOff.SetActive(true);
		}
		
		// "levelComplete" holds the build index after the highest cleared level, and level N loads
		// build index N+2. So lockButtonK hides once the value exceeds K+1. Example: clearing
		// level 1 (index 3) stores 4, and 4 > 3 hides lockButton2. The default of 2 keeps every
		// lock in place.
		if(PlayerPrefs.GetInt("levelComplete",2)>3)
		{
			lockButton2.SetActive(false);
		}
		if(PlayerPrefs.GetInt("levelComplete",2)>4)
		{
			lockButton3.SetActive(false);
		}
		if(PlayerPrefs.GetInt("levelComplete",2)>5)
		{
			lockButton4.SetActive(false);
		}
		if(PlayerPrefs.GetInt("levelComplete",2)>6)
		{
			lockButton5.SetActive(false);
		}
		if(PlayerPrefs.GetInt("levelComplete",2)>7)
		{
			lockButton6.SetActive(false);
		}
		if(PlayerPrefs.GetInt("levelComplete",2)>8)
		{
			lockButton7.SetActive(false);
		}
		if(PlayerPrefs.GetInt("levelComplete",2)>9)
		{
			lockButton8.SetActive(false);
		}
		if(PlayerPrefs.GetInt("levelComplete",2)>10)
		{
			lockButton9.SetActive(false);
		}
		if(PlayerPrefs.GetInt("levelComplete",2)>11)
		{
			lockButton10.SetActive(false);
		}
		if(PlayerPrefs.GetInt("levelComplete",2)>12)
		{
			lockButton11.SetActive(false);
		}
		if(PlayerPrefs.GetInt("levelComplete",2)>13)
		{
			lockButton12.SetActive(false);
		}
		if(PlayerPrefs.GetInt("levelComplete",2)>14)
		{
			lockButton13.SetActive(false);
		}
		if(PlayerPrefs.GetInt("levelComplete",2)>15)
		{
			lockButton14.SetActive(false);
		}
		if(PlayerPrefs.GetInt("levelComplete",2)>16)
		{
			lockButton15.SetActive(false);
		}
		if(PlayerPrefs.GetInt("levelComplete",2)>17)
		{
			lockButton16.SetActive(false);
		}
		if(PlayerPrefs.GetInt("levelComplete",2)>18)
		{
			lockButton17.SetActive(false);
		}
		if(PlayerPrefs.GetInt("levelComplete",2)>19)
		{
			lockButton18.SetActive(false);
		}
		if(PlayerPrefs.GetInt("levelComplete",2)>20)
		{
			lockButton19.SetActive(false);
		}
		if(PlayerPrefs.GetInt("levelComplete",2)>21)
		{
			lockButton20.SetActive(false);
		}
		
		modeSelectionDg.SetActive(false);
		// The video button appears only when leftButton or rightButton finds a rewarded ad ready
		// for a car other than index 0.
		videoButton.SetActive(false);
		
	}
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// From level selection, Escape returns to mode selection through playButton. From the
			// other submenus it returns to the main page. On the main page it toggles the quit
			// popup.
			if(isHelp || isSetting || modeSelection || isLevelSelection)
			{
				//if in submenus
				if(isLevelSelection)
				{
					playButton();
				}
				else
				{
					gotoMainPage();
				}
			}
			else
			{
				//if in main menu
				isQuit=!isQuit;
				// A second Escape while the quit popup is open goes through gotoMainPage, which
				// also resets isQuit.
				if(isQuit==true)
				{
					//quit popup
					menuBtns.SetActive(false);
					quitDg.SetActive(true);
					AdsManager.Instance.HideBanner ();
                    AdsManager.Instance.heyzappUnityStartapp();
				}
				else
				{
					//main menu
					gotoMainPage();
				}
			}
			
		}
	}
	
	public void careerButton()
	{
		// The car index is saved before levels are chosen, because the gameplay scene reads
		// "selectedCar" in its Start.
		PlayerPrefs.SetInt("selectedCar",carArrayIndex);
		isLevelSelection = true;
		levelSelectionDg.SetActive(true);
		menuBtns.SetActive(false);
	}
	
	public void freeFlightButton()
	{
		PlayerPrefs.SetInt("selectedCar",carArrayIndex);
		//Free Fly mode
            loadingImage.SetActive(true);
            // LoadScene takes effect at the end of the frame, so the ad call and the ftAd update
            // below still run.
            SceneManager.LoadScene(2);
            if (ftAd) {
                AdsManager.Instance.admobApplovinUnityStartapp();
                ftAd = false;
            }
	}
	
	/// <summary>
	/// Escape from level selection also arrives here, which is why this method hides
	/// levelSelectionDg and clears isLevelSelection.
	/// </summary>
	public void playButton ()
	{
		menuBtns.SetActive(false);
		modeSelection = true;
		modeSelectionDg.SetActive(true);
		levelSelectionDg.SetActive(false);
		isLevelSelection = false;
	}
	
	public void settingButton()
	{
		isSetting = true;
		settingDg.SetActive(true);
		menuBtns.SetActive(false);
	}

	/// <summary>
	/// Unlike settingButton, this leaves menuBtns visible behind the help panel.
	/// </summary>
	public void helpButton()
	{
		isHelp = true;
		helpDg.SetActive(true);
		AdsManager.Instance.HideBanner ();
	}

	public void moreButton()
	{
		Application.OpenURL("https://store.example/apps/developer");
	}
	
	
	
	
	/// <summary>
	/// Writing "firstTimePlay" along with the mode records that a control scheme has been chosen.
	/// </summary>
	public void buttonsControl()
	{
		PlayerPrefs.SetString("mode","buttons");
			PlayerPrefs.SetString("firstTimePlay","false");
		
		check.rectTransform.localPosition = new Vector3(218,-64,0);
	}
	
	public void tiltControl()
	{
		PlayerPrefs.SetString("mode","tilt");
			PlayerPrefs.SetString("firstTimePlay","false");
		
		check.rectTransform.localPosition = new Vector3(-68,-64,0);
	}
	
		
	/// <summary>
	/// The names refer to the icon that was tapped: tapping the "on" icon mutes the game and stores
	/// 0, and soundOffButton does the reverse. myCar reads the same key.
	/// </summary>
	public void soundOnButton()
	{
		AudioListener.volume = 0;
		PlayerPrefs.SetInt("volume",0);
		soundOn.SetActive(false);
		soundOff.SetActive(true);
	}
	
	public void soundOffButton()
	{
		AudioListener.volume = 1;
		PlayerPrefs.SetInt("volume",1);
		soundOn.SetActive(true);
		soundOff.SetActive(false);
	}
	
	public void yesButton()
	{
		Application.Quit();
	}
	
	/// <summary>
	/// Resets every panel and every submenu flag, so that Update's Escape logic next sees the
	/// main-menu state.
	/// </summary>
	public void gotoMainPage()
	{
		//set all submenu space field false
		menuBtns.SetActive(true);
		settingDg.SetActive(false);
		levelSelectionDg.SetActive(false);
		helpDg.SetActive(false);
		quitDg.SetActive(false);
		modeSelectionDg.SetActive(false);
		//set all button false
		isQuit = false;
		isHelp = false;
		isSetting = false;
		isLevelSelection = false;
		modeSelection = false;
		
		AdsManager.Instance.HideBanner ();
	}
		

	/// <summary>
	/// Runs only when a rewarded ad is ready. It records the current car index as "rewarded" right
	/// after the show call and before the next ad is requested. It then rechecks the lock, which
	/// now passes for this car. Only one car index can be held at a time.
	/// </summary>
	public void rewardVideoButton()
	{
            if (AppLovin.IsIncentInterstitialReady())
                {
                    AppLovin.ShowRewardedInterstitial();
                  PlayerPrefs.SetInt("rewarded", carArrayIndex);
                    AppLovin.LoadRewardedInterstitial();
		             checkCarUnlock();
                }
     
	}
	
    void disable()
        {
                noVideoText.enabled = false;
                     
        }
    
/// <summary>
/// Car 1 needs levelComplete ≥ 5, car 2 needs ≥ 10 and car 3 needs ≥ 13, unless "rewarded" equals
/// that index. Example: a stored 5 unlocks car 1. Index 0 and indexes 4 and above always reach the
/// final branch, which re-enables Play.
/// </summary>
void checkCarUnlock()
{
    if (carArrayIndex == 1 && PlayerPrefs.GetInt("levelComplete", 0) < 5 && PlayerPrefs.GetInt("rewarded", 0) != 1)
    {

        lockText.enabled = true;
        lockText.text = "Clear Level 3 Or Watch Video ";
        playBtn.SetActive(false);
    }
    else
        if (PlayerPrefs.GetInt("levelComplete", 0) < 10 && carArrayIndex == 2 && PlayerPrefs.GetInt("rewarded", 0) != 2)
        {
                lockText.enabled = true;
                lockText.text = "Clear Level 8 Or Watch Video";
                
                playBtn.SetActive(false);

        }
        else
        if (PlayerPrefs.GetInt("levelComplete", 0) < 13 && carArrayIndex == 3 && PlayerPrefs.GetInt("rewarded", 0) != 3)
        {

            lockText.enabled = true;
            lockText.text = "Clear Level 11 Or Watch Video";
            playBtn.SetActive(false);
        }
    else
    {
        lockText.enabled = false;
                playBtn.SetActive(true);
    }
}
	
	public void leftButton()
	{
		// The index wraps from the first car to the last. With 4 cars, 0 becomes -1 and then 3.
		// Every car is deactivated first so that only the chosen one is shown.
		carArrayIndex--;
		foreach(GameObject car in cars)
		{
			car.SetActive(false);
		}
		if(carArrayIndex>=0)
		{
			cars[carArrayIndex].SetActive(true);
		}
		else
		{
			carArrayIndex = cars.Length-1;
			cars[carArrayIndex].SetActive(true);
		}
       
		
		checkCarUnlock();
		
		// Car 0 hides the video button. For other cars the button is shown only when an ad is
		// ready, and it is not hidden here otherwise.
		if(carArrayIndex==0)
		{
			videoButton.SetActive(false);
		}
		else 
		{
			if(AppLovin.IsIncentInterstitialReady())
			{
						
				videoButton.SetActive(true);
				
			}
		}
	}
	public void rightButton()
	{
		carArrayIndex++;
		foreach(GameObject car in cars)
		{
			car.SetActive(false);
		}
		// The index wraps past the end. With 4 cars, 3 becomes 4 and then 0. checkCarUnlock
		// repeats the lockText and playBtn reset for index 0.
		if(carArrayIndex < cars.Length)
		{
			cars[carArrayIndex].SetActive(true);
		}
		else
		{
			carArrayIndex = 0;
			cars[0].SetActive(true);
            lockText.enabled= false;
            playBtn.SetActive(true);
		}
		//calling method to check if the car is locked
		checkCarUnlock();
		
		if(carArrayIndex==0)
		{
			videoButton.SetActive(false);
		}
		else 
		{
			if(AppLovin.IsIncentInterstitialReady())
			{
				videoButton.SetActive(true);
			}
		}
	}
	
	public void level1_Button()
	{
		// Level N loads build index N+2. Only level 1 uses the asynchronous load.
		loadingImage.SetActive(true);

        SceneManager.LoadSceneAsync(3);
        AdsManager.Instance.admobApplovinUnityStartapp ();
	}
	public void level2_Button()
	{
		loadingImage.SetActive(true);
        SceneManager.LoadScene(4);
        AdsManager.Instance.admobApplovinUnityStartapp();
	}
	public void level3_Button()
	{
		loadingImage.SetActive(true);
        SceneManager.LoadScene(5);
        AdsManager.Instance.admobApplovinUnityStartapp();
	}
	public void level4_Button()
	{
		loadingImage.SetActive(true);
        SceneManager.LoadScene(6);
        AdsManager.Instance.admobApplovinUnityStartapp();
	}
	public void level5_Button()
	{
		loadingImage.SetActive(true);
        SceneManager.LoadScene(7);
        AdsManager.Instance.admobApplovinUnityStartapp();
	}
	public void level6_Button()
	{
		loadingImage.SetActive(true);
        SceneManager.LoadScene(8);
        AdsManager.Instance.admobApplovinUnityStartapp();
	}
	public void level7_Button()
	{
		loadingImage.SetActive(true);
        SceneManager.LoadScene(9);
        AdsManager.Instance.admobApplovinUnityStartapp();
	}
	public void level8_Button()
	{
		loadingImage.SetActive(true);
        SceneManager.LoadScene(10);
        AdsManager.Instance.admobApplovinUnityStartapp();
	}
	public void level9_Button()
	{
		loadingImage.SetActive(true);
        SceneManager.LoadScene(11);
        AdsManager.Instance.admobApplovinUnityStartapp();
	}
	public void level10_Button()
	{
		loadingImage.SetActive(true);
        SceneManager.LoadScene(12);
        AdsManager.Instance.admobApplovinUnityStartapp();
	}
	public void level11_Button()
	{
		loadingImage.SetActive(true);
        SceneManager.LoadScene(13);
        AdsManager.Instance.admobApplovinUnityStartapp();
	}
	public void level12_Button()
	{
		loadingImage.SetActive(true);
        SceneManager.LoadScene(14);
        AdsManager.Instance.admobApplovinUnityStartapp();
	}
	
	public void level13_Button()
	{
		loadingImage.SetActive(true);
        SceneManager.LoadScene(15);
        AdsManager.Instance.admobApplovinUnityStartapp();
	}
	public void level14_Button()
	{
		loadingImage.SetActive(true);
        SceneManager.LoadScene(16);
        AdsManager.Instance.admobApplovinUnityStartapp();
	}
	public void level15_Button()
	{
		loadingImage.SetActive(true);
        SceneManager.LoadScene(17);
        AdsManager.Instance.admobApplovinUnityStartapp();
	}
	public void level16_Button()
	{
		loadingImage.SetActive(true);
        SceneManager.LoadScene(18);
        AdsManager.Instance.admobApplovinUnityStartapp();
	}
	public void level17_Button()
	{
		loadingImage.SetActive(true);
        SceneManager.LoadScene(19);
        AdsManager.Instance.admobApplovinUnityStartapp();
	}
	public void level18_Button()
	{
		loadingImage.SetActive(true);
        SceneManager.LoadScene(20);
        AdsManager.Instance.admobApplovinUnityStartapp();
	}
	public void level19_Button()
	{
		loadingImage.SetActive(true);
        SceneManager.LoadScene(21);
        AdsManager.Instance.admobApplovinUnityStartapp();
	}
	public void level20_Button()
	{
		loadingImage.SetActive(true);
        SceneManager.LoadScene(22);
        AdsManager.Instance.admobApplovinUnityStartapp();
	}

	public void carLink()
	{
		// These three methods open store listings through Application.OpenURL.
		Application.OpenURL("https://store.example/apps/details?id=com.example.car");
	}
	
	public void bikeLink()
	{
		Application.OpenURL("https://store.example/apps/details?id="+"com.example.bike");
	}
	
	public void busLink()
	{
		Application.OpenURL("https://store.example/apps/details?id="+"com.example.bus");
	}
	

}
