/*
 * Controls a level. Start picks the car models from "selectedCar", shows controls for the saved
 * mode, resets the static flags that other scripts share, and starts a one-second countdown except
 * in freeFlyMode. Update turns those flags into game-over, pause and level-complete dialogs,
 * records progress in "levelComplete", and lets the G key swap between car and plane. firstTimeAd
 * is a latch that lets each dialog and its ad open once until the game resumes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

using System.Timers;
using UnityEngine.SceneManagement;



public class myPlayController : MonoBehaviour {

	public GameObject Controls;
	public GameObject steeringControls;
	public GameObject buttonControls;
	
	//controls
    public static bool isBrakeBtn;
    public static bool isReverseBtn;
	public static bool isLeftBtn;
	public static bool isRightBtn;
	public static bool isRaceBtn = false; 
		
	public GameObject pauseDg;
	public GameObject controllerDg;
	public GameObject levelCompleteDg;
	
	//pause button boolean
	private bool isPause;
		
	public int levelTime;
	public Text timerText;
		
	/// <summary>
	/// The game-over, pause and level-complete paths clear this latch when their dialog opens.
	/// resumeButton and rewardVideoButton set it again.
	/// </summary>
	bool firstTimeAd;
		
	public GameObject gameOverDg;
	
	public GameObject playercar;
	public GameObject airPlane;
	public static bool isCar;
	public static bool isLevelComplete;
	public static bool isGameOver;
	
	/// <summary>
	/// Copied from carToBeDestroy in Start. When it reaches zero outside freeFlyMode, Update marks
	/// the level complete.
	/// </summary>
	public static int no_of_cars;
	public int carToBeDestroy;
	public Text noOfCarsText;
	
	GameObject flight;
	public GameObject levelCompBtn;
	GameObject instruction;
	bool stopInst;
	public GameObject simpleCar0;
	public GameObject flyingCar0;
	public GameObject simpleCar1;
	public GameObject flyingCar1;
	
	
	public GameObject simpleCar2;
	public GameObject flyingCar2;
	public GameObject simpleCar3;
	public GameObject flyingCar3;
	
	public GameObject rewardButton;
	
	GameObject race ;
	GameObject brake;
	
	int freeFlyMode_position;
	public Transform position0;
	public Transform position1;
	public Transform position2;
	 
		
		static int adCounter;
		public Image foreGround;
		static float time;
		static Timer timer;
		bool isStarted;
		float progInt = 10f;
		void Start () 
		{
		isStarted = true;
		time = 5000f;

         // freeFlyMode runs at a time scale just under 1, and pausing there uses 0.000009 rather
         // than 0.
         if (SceneManager.GetActiveScene().name == "freeFlyMode") {
			Time.timeScale = 0.999999f;
		}else{
			Time.timeScale=1;
		}
		race = GameObject.Find("race");
		brake = GameObject.Find("brake");
	
			// "selectedCar" values 1 to 3 pick their pair of models. Any other value, including a
			// missing key (0), picks car 0.
			if(PlayerPrefs.GetInt("selectedCar")==1)
			{
				simpleCar1.SetActive(true);
				flyingCar1.SetActive(true);
			}
			else if(PlayerPrefs.GetInt("selectedCar")==2)
			{
				simpleCar2.SetActive(true);
				flyingCar2.SetActive(true);
			}
			else if(PlayerPrefs.GetInt("selectedCar")==3)
			{
				simpleCar3.SetActive(true);
				flyingCar3.SetActive(true);
			}
			else 
			{
			
				simpleCar0.SetActive(true);
				flyingCar0.SetActive(true);
			}
		

			// Outside the tutorial scene and build indexes 11 and 22, GameObject.Find must return
			// both objects, because SetActive is called on them straight away.
			if(SceneManager.GetActiveScene().name !="new Level 1 tutorial" && SceneManager.GetActiveScene().buildIndex!=11 && SceneManager.GetActiveScene().buildIndex!=22)
			{
				flight = GameObject.Find("Flight");
				instruction = GameObject.Find("instruction");
				flight.SetActive(true);
				instruction.SetActive(false);
			}

		rewardButton.SetActive(false);
		levelCompBtn.SetActive(false);
			
		// These statics persist across scene loads, so they are reset for every level.
		no_of_cars = carToBeDestroy; 
		isLevelComplete = false;
		isGameOver = false;
		playercar.SetActive(true);
		airPlane.SetActive(false);
		isCar = true;
		
		gameOverDg.SetActive(false);
		
		firstTimeAd = true;
		

		
		if (SceneManager.GetActiveScene().name != "freeFlyMode") {
			// dec runs once per second after a one-second delay. Because it uses scaled time, a
			// time scale of 0 halts it.
			InvokeRepeating ("dec", 1f, 1f);
	} 
		
		
		levelCompleteDg.SetActive(false);
		
		isPause = false; 
		controllerDg.SetActive(true);
		
		// "steering" shows the wheel. "buttons", or a missing key, shows the buttons except in
		// build index 3. "tilt" hides both. Any other value keeps the scene's setup.
		if(PlayerPrefs.GetString("mode")=="steering")
		{
			steeringControls.SetActive(true);
			buttonControls.SetActive(false);
		}
		if(PlayerPrefs.GetString("mode","buttons")=="buttons")
		{
			steeringControls.SetActive(false);
			if(SceneManager.GetActiveScene().buildIndex!=3)
			{
				buttonControls.SetActive(true);
			}
		}
		if(PlayerPrefs.GetString("mode")=="tilt")
		{
			steeringControls.SetActive(false);
			buttonControls.SetActive(false);
		}
		
		isRaceBtn = false;
		isBrakeBtn = false;
		isReverseBtn = false;
		isLeftBtn = false;
		isRightBtn = false;
		AdsManager.Instance.HideBanner();
		
		
	}
	
	void Update()
	{
		// The game-over dialog opens once per latch. It hides the controls, freezes time and calls
		// for an ad.
		if(isGameOver && firstTimeAd ) 
		{
			Controls.SetActive(false);
			gameOverDg.SetActive(true);
			firstTimeAd = false;
			
				if(SceneManager.GetActiveScene().name == "freeFlyMode")
				{
					Time.timeScale=0.000009f;
				}else{
					Time.timeScale=0;
				}
			
			 AdsManager.Instance.ShowHeyzappApplovinStartApp();
			
		}
		timerText.text = ""+levelTime;
		
		if(Input.GetKeyDown(KeyCode.Escape) && !isLevelComplete && !isGameOver)
		{
			
			
			isPause=!isPause;
			// If the pause latch is already cleared, the toggle falls through to resumeButton even
			// when isPause is true.
			if(isPause && firstTimeAd)
			{
				
				//pause popup open and controller diabble
				controllerDg.SetActive(false);
				Controls.SetActive(false);
				pauseDg.SetActive(true);
				firstTimeAd = false;
				
				if(SceneManager.GetActiveScene().name == "freeFlyMode")
				{
					Time.timeScale=0.000009f;
				}else{
					Time.timeScale=0;
				}
				
				AdsManager.Instance.ShowHeyzappApplovinStartApp();
				
			}
			else
			{
				resumeButton();
				//continue game
				
			}
	
		}
		noOfCarsText.text = no_of_cars + "";
        if (no_of_cars <= 0 && SceneManager.GetActiveScene().name != "freeFlyMode")
        {
            isLevelComplete = true;
            // Progress only rises. Clearing build index 5 with 4 stored writes 6, while a stored 9
            // is left alone.
            if (PlayerPrefs.GetInt("levelComplete") <= SceneManager.GetActiveScene().buildIndex)
            {
                PlayerPrefs.SetInt("levelComplete", SceneManager.GetActiveScene().buildIndex + 1);

            }
			// Stopping dec freezes the timer once the level is cleared.
			CancelInvoke("dec");
			if(SceneManager.GetActiveScene().buildIndex == 1 && !stopInst)
				{
				flight.SetActive(true);
				levelCompBtn.SetActive(false);
				instruction.SetActive(true);
				stopInst = true;
				}
		}

		
		if(isLevelComplete && firstTimeAd)
		{
			// Invoke uses scaled time, so GameComplete runs one game second later.
			Invoke ("GameComplete",1);
			firstTimeAd = false;
		}
		
		if(Input.GetKeyDown(KeyCode.G))
		{
			changeMode();
		}

	}
	 
	void GameComplete()
	{
		Time.timeScale = 0;
			Controls.SetActive(false);
			levelCompleteDg.SetActive(true);
                             // show ads
		 AdsManager.Instance.ShowHeyzappApplovinStartApp();
	}
	
	public void loadeNextLevel()
	{
        
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
           
		
	}
	
	/// <summary>
	/// Swaps the active vehicle. The newcomer is placed at the other vehicle's position, offset by
	/// 0.627 on y and 0.55 on z, and given its rotation. race and brake are looked up again if
	/// their references are null. The map's playerTransform then follows whichever object is tagged
	/// Player.
	/// </summary>
	public void changeMode()
	{
		
		if(race == null)
		{
			race = GameObject.Find("race");
		}
		if(brake == null)
		{
			brake = GameObject.Find("brake");
		}
		
		isCar = !isCar;
		
		if(isCar)
		{
			playercar.transform.position= new Vector3(airPlane.transform.position.x,airPlane.transform.position.y-0.627f,airPlane.transform.position.z-0.55f);
			playercar.transform.rotation = airPlane.transform.rotation;
			
			airPlane.SetActive(false);
			playercar.SetActive(true);
			race.SetActive(true);
			brake.SetActive(true);
		}
		else
		{
			

			airPlane.transform.position= new Vector3(playercar.transform.position.x,playercar.transform.position.y+0.627f,playercar.transform.position.z+0.55f);
			airPlane.transform.rotation = playercar.transform.rotation;
			
			playercar.SetActive(false);
			airPlane.SetActive(true);
			race.SetActive(false);
			brake.SetActive(false);
			
		}
        MapCanvasController.playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
		
	}
	
	public void raceBtnUp()
	{
		isRaceBtn = false;	
	}
	public void raceBtnDown()
	{
		isRaceBtn = true;	
	}
	public void reverseBtnUp()
	{
		isReverseBtn = false;	
	}
	public void reverseBtnDown()
	{
		isReverseBtn = true;	
	}
	public void brakeBtnUp()
	{
		 
		isBrakeBtn = false;	
	}
	public void brakeBtnDown()
	{
		 
		isBrakeBtn = true;	
	}
	public void leftSteerBtnUp()
	{
		isLeftBtn = false;	
	}
	public void leftSteerBtnDown()
	{
		isLeftBtn = true;	
	}
	public void rightSteerBtnUp()
	{
		isRightBtn = false;	
	}
	public void rightSteerDown()
	{
		isRightBtn = true;	
	}

	/// <summary>
	/// Unlike the Escape path, this sets the time scale to 0 even in freeFlyMode and leaves
	/// firstTimeAd unchanged.
	/// </summary>
	public void pauseButton()
	{
		if(!isLevelComplete && !isGameOver)
		{
			Time.timeScale = 0;
			isPause = true;
			
			controllerDg.SetActive(false);
			Controls.SetActive(false);
			pauseDg.SetActive(true);
			AdsManager.Instance.ShowHeyzappApplovinStartApp();
		}
	}

	/// <summary>
	/// Continues a lost level. It re-arms the latch, clears isGameOver and restores time. It adds
	/// 50 seconds only when 20 or fewer remain: 0 becomes 50, while 25 stays 25.
	/// </summary>
	public void rewardVideoButton()
	{
		firstTimeAd = true;
		isGameOver = false;
			
		Controls.SetActive(true);
		gameOverDg.SetActive(false);
		
		if(timer != null)
		{
		timer.Enabled = false;
		}
		if(levelTime <= 20)
		{
		levelTime += 50;
		}
		Time.timeScale = 1;
	}

	void RewardedVideoFinished()
	{
		Time.timeScale = 1;
		
	}
	
	void RewardedVideoSkipped()
	{
	}
	
	
	void RewardedVideoFailed()
	{
	}
	 

	public void homeButton()
	{
		// Build index 0 is loaded for the menu. restartButton reloads the current index.
		Application.LoadLevel(0);
	}

	public void restartButton()
	{
		Application.LoadLevel(SceneManager.GetActiveScene().buildIndex);
    }
	
	public void resumeButton()
	{
		Time.timeScale = 1;
		firstTimeAd = true;
		
		controllerDg.SetActive(true);
		Controls.SetActive(true);
		
		pauseDg.SetActive(false);
		isPause = false;
		
		AdsManager.Instance.HideBanner();
	}
	
	/// <summary>
	/// Works the same as loadeNextLevel: it loads the next build index.
	/// </summary>
	public void nextButtonMethod()
	{
        
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        
    }

	/// <summary>
	/// Ticks once per second. At zero or below, a level with cars remaining becomes game over.
	/// Otherwise it is marked complete.
	/// </summary>
	void dec()
	{
		levelTime -- ;
		if(levelTime <= 0)
		{
			if(no_of_cars >0)
			{
			  isGameOver = true;
				
			}
			else
			{
			isLevelComplete = true;	
			}
		}
	}
	public void carLink()
	{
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
