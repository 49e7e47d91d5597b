/*
 * Runs the in-level HUD and the end-of-level flow. Start resets time, starts the ball's music and
 * picks touch controls from saved settings, and Update counts the run time and gold while InGame
 * is shown. The finish and pause handlers stop time, move the touch controls off-screen and swap
 * panels. ShowNextLevelPanel also merges this run into the level's saved record and unlocks the
 * next level.
 */
using System;
using UnityEngine;

using UnityEngine.UI;

public class UI : MonoBehaviour
{
    private AudioSource sound;
    private GameObject tmp;
    public GameObject InGame;
    public GameObject Pause;
    public GameObject Repeat;
    public GameObject NextLevel;
    public GameObject DualTouchControls;
    public GameObject TurnAndLookTouchpad;
    public GameObject MobileSingleStickControl;
    public GameObject MobileJoystick;
    public GameObject MobileTiltControlRig;
    public GameObject AdMobPlugin;
    public GameObject NLB;
    public Text CurrentLevel;
    public Text CTime;
    public Text CGold;
    public Text WScore;
    public Text WTime;
    
    LocalizationLvls LocalizationScript;
    /// <summary>
    /// pause decides which branch PauseOnOff takes next; tx and jx keep the controls' starting x so
    /// that unpausing can move them back from -2000.
    /// </summary>
    bool pause=false;
    float tx;
    float jx;
	 int CountOfLVLs =10;
	float timer;
    void Start()
    {
        LocalizationScript = GetComponent<LocalizationLvls>();
        // timeScale persists across scene loads, so a 0 left by a finish or pause panel would
        // freeze this level.
        if (Time.timeScale == 0)
            Time.timeScale = 1;
        tmp = GameObject.Find("RollerBall");
        sound = tmp.GetComponent<AudioSource>();
        
        if (PlayerPrefs.GetInt("sound") == 1)
            sound.Play();        
        tx = TurnAndLookTouchpad.transform.position.x;
        jx = MobileJoystick.transform.position.x;
        Pause.SetActive(false);
        Repeat.SetActive(false);
        NextLevel.SetActive(false);        
        InGame.SetActive(true);

        // control 0 selects the single stick and any other value selects the tilt rig;
        // DualTouchControls stays on in both cases.
        if (PlayerPrefs.GetInt("control") == 0)
        {
            DualTouchControls.SetActive(true);
            MobileSingleStickControl.SetActive(true);
            MobileTiltControlRig.SetActive(false);
        }
        else
        {
            DualTouchControls.SetActive(true);
            MobileSingleStickControl.SetActive(false);
            MobileTiltControlRig.SetActive(true);
        }
        // Star pickups add to this count, so it starts at 0 each time the level loads.
        PlayerPrefs.SetInt("CountOfStars", 0);
    }
	void Update(){
		if(InGame.activeInHierarchy){
			timer+=Time.deltaTime;
			// Splits the seconds into minutes and leftover seconds, e.g. 125.7 gives "02:05".
			CTime.text=((int)(timer/60)).ToString("00")+":"+((int)(timer-(int)(timer/60)*60)).ToString("00");
            CGold.text = PlayerPrefs.GetInt("gold").ToString();
            // Runs only while the label reads exactly "Level"; after the first write it holds e.g.
            // "Level 3", so the string is built once.
            if (CurrentLevel.text == "Level")
                CurrentLevel.text = LocalizationScript.Level + " " + Application.loadedLevel;
		}
        // Pause is checked before InGame, because pausing turns Pause on; in the reverse order one
        // key press would pause and then return to the menu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(Pause.activeInHierarchy)
            ReturnToMenu();
            if (InGame.activeInHierarchy)
            PauseOnOff(); 
        }

           
	}
    public void ShowRepeatPanel()
    {
        AdMobPlugin.SetActive(false);
         if (PlayerPrefs.GetInt("sound") == 1)
            sound.Stop();
        Time.timeScale = 0;
        // An x of -2000 puts the touch controls off-screen; only PauseOnOff moves them back, since
        // the other exits load a scene.
        TurnAndLookTouchpad.transform.position = new Vector3(-2000, TurnAndLookTouchpad.transform.position.y, TurnAndLookTouchpad.transform.position.z);
        MobileJoystick.transform.position = new Vector3(-2000, MobileJoystick.transform.position.y, MobileJoystick.transform.position.z);
        InGame.SetActive(false);
        Repeat.SetActive(true);
    }
    public void ShowNextLevelPanel()
    {
        AdMobPlugin.SetActive(false);
         if (PlayerPrefs.GetInt("sound") == 1)
            sound.Stop();
        Time.timeScale = 0;
        TurnAndLookTouchpad.transform.position = new Vector3(-2000, TurnAndLookTouchpad.transform.position.y, TurnAndLookTouchpad.transform.position.z);
        MobileJoystick.transform.position = new Vector3(-2000, MobileJoystick.transform.position.y, MobileJoystick.transform.position.z);
        // lvl holds the highest unlocked scene index; finishing that level unlocks the next one
        // and seeds its record as "00:0".
        if (PlayerPrefs.GetInt("lvl") == Application.loadedLevel)
        {
            PlayerPrefs.SetInt("lvl", Application.loadedLevel + 1);
            PlayerPrefs.SetString("lvl" + System.Convert.ToString(Application.loadedLevel + 1), "00:0");
        }
        // A record has the form <star digit><score>:<seconds>, and each part is kept or replaced
        // on its own.
        string Current = PlayerPrefs.GetString("lvl" + System.Convert.ToString(Application.loadedLevel));

        string New = Current.Substring(0, 1);

        // смотрим на звездочки
        if (System.Convert.ToInt32(Current.Substring(0, 1)) < PlayerPrefs.GetInt("CountOfStars"))
            New = System.Convert.ToString(PlayerPrefs.GetInt("CountOfStars"));

        // The score loses 50 points per second and reaches the floor of 0 at 300 s, then gains
        // 1000 per star; e.g. 100.4 s with 2 stars gives 9980 + 2000 = 11980.
        int curscore = 15000 - (int)(timer * 50);
        if (curscore < 0) curscore = 0;
        curscore = curscore + PlayerPrefs.GetInt("CountOfStars") * 1000;
        // смотрим очки
        if (System.Convert.ToInt32(Current.Substring(1, Current.IndexOf(':') - 1)) <= curscore)
            New = New + System.Convert.ToString(curscore);
        else
            New = New + Current.Substring(1, Current.IndexOf(':') - 1);

        // смотрим время; a seeded record's time of 0 means no time is saved yet
        if (Current.EndsWith(":0") || System.Convert.ToInt32(Current.Substring(Current.IndexOf(':') + 1)) > (int)timer)
            New = New + ":" + System.Convert.ToString((int)timer);
        else
            New = New + Current.Substring(Current.IndexOf(':'));


        // E.g. a seeded "00:0" with 2 stars and 100.4 s becomes "211980:100".
        PlayerPrefs.SetString("lvl" + System.Convert.ToString(Application.loadedLevel), New);
        InGame.SetActive(false);
        NextLevel.SetActive(true);
        //Характеристики последнего лвла
        
        if (Application.loadedLevel == CountOfLVLs)
        {
            NLB.SetActive(false);  
        }

        WScore.text = System.Convert.ToString(curscore);
        WTime.text = ((int)(timer / 60)).ToString("00") + ":" + ((int)(timer - (int)(timer / 60) * 60)).ToString("00");


        // Recolours the results images named WA1 up to WA<count>, one for each star collected in
        // this run.
        for (int i = 1; i <= PlayerPrefs.GetInt("CountOfStars"); i++)
        {
            GameObject iStar = GameObject.Find("WA" + System.Convert.ToString(i));
            Image starImage = iStar.GetComponent<Image>();

            Color starColor;

            Color.TryParseHexString("#00D4FFFF", out starColor);

            starImage.color = starColor;
        }
        // Deleted so the count does not carry into later loads; LoadNextLevel, RepeatLevel and
        // ReturnToMenu delete it as well.
        PlayerPrefs.DeleteKey("CountOfStars");

        
        
    }
    public void LoadNextLevel()
    {
        PlayerPrefs.DeleteKey("CountOfStars");
        Time.timeScale = 1;        
        Application.LoadLevel(Application.loadedLevel + 1);
    }
    public void RepeatLevel()
    {
        PlayerPrefs.DeleteKey("CountOfStars");
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel);
    }
    public void ReturnToMenu()
    {
        PlayerPrefs.DeleteKey("CountOfStars");
        PlayerPrefs.SetInt("ReturnToSubmenu", 1);
        Time.timeScale = 1;
        Application.LoadLevel(0);
    }
    /// <summary>
    /// Toggles between play and pause, and both branches flip pause at the end; only unpausing
    /// turns the ad object back on and restores the control positions saved in Start.
    /// </summary>
    public void PauseOnOff()
    {
        if (pause == false)
        {
            AdMobPlugin.SetActive(false);
            if (PlayerPrefs.GetInt("sound") == 1)
                sound.Pause();
            Time.timeScale = 0;          
            TurnAndLookTouchpad.transform.position = new Vector3(-2000, TurnAndLookTouchpad.transform.position.y, TurnAndLookTouchpad.transform.position.z);
            MobileJoystick.transform.position = new Vector3(-2000, MobileJoystick.transform.position.y, MobileJoystick.transform.position.z);
            InGame.SetActive(false);          
            Pause.SetActive(true);
            pause = !pause;
        } else
        {
            AdMobPlugin.SetActive(true);
            if (PlayerPrefs.GetInt("sound") == 1)
                sound.Play();
            TurnAndLookTouchpad.transform.position = new Vector3(tx, TurnAndLookTouchpad.transform.position.y, TurnAndLookTouchpad.transform.position.z);
            MobileJoystick.transform.position = new Vector3(jx, MobileJoystick.transform.position.y, MobileJoystick.transform.position.z);
            Pause.SetActive(false);
            InGame.SetActive(true);            
            Time.timeScale = 1;
            pause = !pause;
        }
    }
}
