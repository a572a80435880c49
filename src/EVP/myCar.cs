/*
 * Drives the player vehicle. At start it clears the shared race flag and applies the saved volume.
 * Each frame it forces that flag while a speed boost is held, and it fires a bullet from the
 * object named "muzzle" when LeftControl is pressed after the cooldown. Triggers report the
 * finish, collect speedUp pickups and switch on flight instructions.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EVP {
	public class myCar : MonoBehaviour {
	
		public GameObject bullet;
		
		public AudioClip fireSound;
		AudioSource audio;

        
		
		public float fireRate = 0.5F;
		float nextFire;
		
		private bool isAd;
		
		
		private bool racePressedSpeed; // added for controller
		
		// Use this for initialization
		void Start () {
			racePressedSpeed = false; //added for controller
			EngineScript.racePressed = false; // added for controller 
			// Any saved volume other than 1, including a missing key (GetInt returns 0), mutes the
			// listener.
			if(PlayerPrefs.GetInt("volume") == 1)
			{
				AudioListener.volume = 1;
			}
			else 
			{
				AudioListener.volume = 0;
			}
			audio = GetComponent <AudioSource> ();
		}
		
		void Update()
		{
			// After a speedUp pickup, racePressedSpeed stays true, so the shared race flag is
			// forced on every frame from then on.
			if(racePressedSpeed) EngineScript.racePressed = true;
			// With fireRate 0.5, a shot at Time.time 3.0 sets nextFire to 3.5, so presses until
			// after 3.5 are ignored.
			if(Input.GetKeyDown(KeyCode.LeftControl) && Time.time > nextFire)
			{ 
				nextFire = Time.time + fireRate; 
				fire (); 
			}
		} //end of update
		
		public void fire()
		{
			// Bullets spawn only while myPlayController.isCar is true, so nothing fires in the
			// flying form.
			if(myPlayController.isCar) {
			Instantiate(bullet, GameObject.Find("muzzle").transform.position, transform.rotation );
			audio.PlayOneShot(fireSound, 1F);
				}
		}
	
		void OnTriggerStay(Collider other) {
		}
	 

		void OnCollisionEnter(Collision other)
		{
		}
		
		void OnTriggerEnter(Collider other)
		{
			if(other.gameObject.name == "finish"){ myPlayController.isLevelComplete = true;}
			if(other.gameObject.CompareTag("speedUp") ) { racePressedSpeed = true; Destroy(other.gameObject);}
			if(other.gameObject.CompareTag("fly") ) { other.gameObject.GetComponent<flyInstructions>().enabled = true;}
		}

		void levelFail()
		{
			if(isAd)
			{
				myPlayController.isGameOver = true;
				isAd = false;
			}
		}
	}
	
}
