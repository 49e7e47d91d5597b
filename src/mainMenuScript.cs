/*
 * Runs the game's main menu. On start it migrates and seeds saved settings in PlayerPrefs, syncs
 * the quality slider and the sound and control switchers, hides every panel, then shows either the
 * main panel or the level submenu. Button handlers play a click clip when "sound" is 1 and start
 * ButClick, which waits one second before swapping panels or loading a scene. Escape in Update
 * calls the same handlers based on which panel is active. PlayerPrefs keys "sound", "control",
 * "quality", "lvl" and "username" are the state shared by all methods.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// Шаблон главного меню игры

public class mainMenuScript : MonoBehaviour {

	public AudioClip SoundButtonClick;					//Звук нажатия кнопки
	public AudioClip SwitchSound;						//Звук переключения настроек

	/// <summary>
	/// Background audio; played in Start and SoundSwitch when sound is on, stopped when it is
	/// switched off.
	/// </summary>
	public AudioSource Sound; 							//звук неба

	public Button PlayBut, ExitBut;						//кнопки

	public GameObject T0;								//превью темы

    /// <summary>
    /// Holds the last level record read by SetStarsForLVL.
    /// </summary>
    private string tmpStr = string.Empty;				//хранение значения
    private int AvailableLvls = 1;						//доступные уровни
    /// <summary>
    /// Stays true until Start finishes. SoundSwitch and ControlSwitch return early while it is
    /// true, so calls made before then, including any that setting the switchers in Start might
    /// trigger, leave the saved prefs unchanged.
    /// </summary>
    private bool loading = true;						//флаг для загрузки настроек главно экрана

    private GameObject MainPanel, ThemesPanel,
    				   SubmenuPanel, OptionsPanel,
    				   ExitPanel, InputUserNamePanel,
    				   InputSettingsPanel;				// игровые панели

    /// <summary>
    /// Scratch slot for GameObject.Find results, reused by many methods.
    /// </summary>
    private GameObject tmp;								//для переменных

    /// <summary>
    /// Upper bound for the level loops in SubMenu.
    /// </summary>
    private int CountOfLVLs = 10;						//количество уровней
    private int CountOfThemes = 1;						// количество тем
    /// <summary>
    /// Compared with the saved "version"; raising it makes Start reset some keys once.
    /// </summary>
    private int version = 103;							// версия игры

    private void Start()
    {   
    	// обновление
    	if( PlayerPrefs.GetInt("version") < version ){
    		// A missing key reads as 0, so a fresh install also enters this block. On an existing
    		// save, the deleted "sound" and "control" then read back as 0, which leaves sound off
    		// and control at 0.
    		PlayerPrefs.DeleteKey("ReturnToSubmenu");
    		PlayerPrefs.SetInt("CountOfThemes", CountOfThemes);
    		PlayerPrefs.DeleteKey("sound");
    		PlayerPrefs.DeleteKey("control");
    		PlayerPrefs.SetInt("version", version);
    	}

    	// установка начальных значений
        if (PlayerPrefs.GetInt("lvl") == 0)
        {
            // "lvl" reading 0 means no progress is saved, so defaults are written. The first
            // character of "lvl1" is the star count read by SetStarsForLVL, so level 1 starts with
            // 0 stars.
            PlayerPrefs.SetInt("lvl", 1);
            PlayerPrefs.SetInt("sound", 1);
            PlayerPrefs.SetInt("quality", 3);
            PlayerPrefs.SetInt("control", 0);
            PlayerPrefs.SetInt("gold", 0);
            PlayerPrefs.SetInt("tilt_angle", 0);
            PlayerPrefs.SetInt("BallThemeId", 0);
            PlayerPrefs.SetString("BallThemeName", "SQU");
            PlayerPrefs.SetString("username", string.Empty);
            PlayerPrefs.SetString("lvl1", "00:0");
        }
        PlayerPrefs.DeleteKey("CountOfStars");

        // Find only returns active objects, so the slider, panels and switchers must be active in
        // the scene when Start runs.
        tmp = GameObject.Find("Slider");
        Slider qualitySlider = tmp.GetComponent<Slider>();
        qualitySlider.value = PlayerPrefs.GetInt("quality");
        
        // WaitForSeconds counts scaled time, so a timeScale of 0 left over from a paused level
        // would stop every ButClick and LevelLoad delay from finishing.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1.0f;
        }

        PlayBut = this.PlayBut.GetComponent<Button>();
        ExitBut = this.ExitBut.GetComponent<Button>();

        // The panels are looked up while still active and only hidden below; reversing this order
        // would make Find return null.
        MainPanel = GameObject.Find("MainPanel");
        ThemesPanel = GameObject.Find("ThemesPanel");
        SubmenuPanel = GameObject.Find("SubmenuPanel");
        OptionsPanel = GameObject.Find("OptionsPanel");
        ExitPanel = GameObject.Find("ExitPanel");
        InputUserNamePanel = GameObject.Find("InputUserNamePanel");
        InputSettingsPanel = GameObject.Find("InputSettingsPanel");

        // Any non-zero value counts as on here, while the click handlers only play sounds for
        // exactly 1.
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            tmp = GameObject.Find("SoundSwitcher");
            Switch soundSwitcher = tmp.GetComponent<Switch>();
            soundSwitcher.isOn = false;
        }
        else
        {
            Sound.Play();
            tmp = GameObject.Find("SoundSwitcher");
            Switch soundSwitcher = tmp.GetComponent<Switch>();
            soundSwitcher.isOn = true;
        }

        // The mapping is inverted: stored control 0 shows the switcher as on.
        if (PlayerPrefs.GetInt("control") == 0)
        {
            tmp = GameObject.Find("ControlSwitcher");
            Switch controlSwitcher = tmp.GetComponent<Switch>();
            controlSwitcher.isOn = true;
        }
        else
        {
            tmp = GameObject.Find("ControlSwitcher");
            Switch controlSwitcher = tmp.GetComponent<Switch>();
            controlSwitcher.isOn = false;
        }

        InputUserNamePanel.SetActive(false);
        InputSettingsPanel.SetActive(false);
        ExitPanel.SetActive(false);
        OptionsPanel.SetActive(false);
        SubmenuPanel.SetActive(false);
        ThemesPanel.SetActive(false);
        MainPanel.SetActive(false);

        // A stored 1 opens the submenu directly; deleting the key first makes this apply to one
        // start only.
        if (PlayerPrefs.GetInt("ReturnToSubmenu") == 1)
        {
            PlayerPrefs.DeleteKey("ReturnToSubmenu");
            SubMenu();
        }
        else
        {
            MainPanel.SetActive(true);
        }
        loading = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Several ifs can fire in one press, but each action is delayed one second by ButClick, so
        // the panels checked here are those active at the moment of the key press.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (ExitPanel.activeInHierarchy == true){
                ExitGame();
            }
            if (ThemesPanel.activeInHierarchy == true){
                CloseThemesPanel();
            }
            if (SubmenuPanel.activeInHierarchy == true){
                CloseSubMenu();
            }
            if (OptionsPanel.activeInHierarchy == true){
                CloseOptions();
            }
            if (MainPanel.activeInHierarchy == true){
                ExitMenu();
            }
        }
    }

    // установка колличества звёзд на сабменю
    void SetStarsForLVL(int lvl)
    {
        // The first character of the level's record is its star count. For example, level 2 with
        // record "3..." lights "2.1", "2.2" and "2.3". A missing key yields an empty string, and
        // Substring then throws; SubMenu catches this only for levels 2 and up.
        tmpStr = PlayerPrefs.GetString("lvl" + Convert.ToString(lvl));
        for (int i = 1; i <= Convert.ToInt32( tmpStr.Substring(0, 1)); i++ )
        {
            SetStarOn(Convert.ToString(lvl) + "." + Convert.ToString(i));
        }
    }

    void SetStarOn(string starIndex)
    {
        // Star objects are named "<level>.<star>"; the image is tinted with the colour parsed from
        // the hex string.
        tmp = GameObject.Find(starIndex);
        Image img = tmp.GetComponent<Image>();
        Color starColor;
        Color.TryParseHexString("#00D4FFFF", out starColor);
        img.color = starColor;
    }

    // корутины для панелей и загрузки уровней    
    IEnumerator LevelLoad(int index)
    {
        // Waits one second of scaled time, then loads the scene by build index.
        yield return new WaitForSeconds(1.0f);
        Application.LoadLevel(index);
    }

    /// <summary>
    /// Maps an action name to panel changes after a one-second delay; unknown names do nothing.
    /// </summary>
    IEnumerator ButClick (string name)
    {
        yield return new WaitForSeconds(1.0f);
        switch (name){
            case "SubMenu":
                SubMenu();
            break;
            case "ShowInputUserNamePanel":
                SubmenuPanel.SetActive(false);
                InputUserNamePanel.SetActive(true);
            break;
            case "CloseInputUserNamePanel":
                InputUserNamePanel.SetActive(false);
                InputSettingsPanel.SetActive(true);
            break;
            case "CloseInputSettingsPanel":
                InputSettingsPanel.SetActive(false);
                // After Start's seeding "lvl" is at least 1, so this loads scene 1.
                if (PlayerPrefs.GetInt("lvl") >= 1){
                    StartCoroutine(LevelLoad(1));
                }
            break;
            case "CloseSubMenu":
                SubmenuPanel.SetActive(false);
                MainPanel.SetActive(true);
            break;
            case "ThemesPanel":
                ThemesMenu();
            break;
            case "CloseThemesPanel":
                ThemesPanel.SetActive(false);
                // The theme preview is shown and hidden together with the themes panel.
                T0.SetActive(false);
                MainPanel.SetActive(true);
            break;
            case "OptionsMenu":
                MainPanel.SetActive(false);
                OptionsPanel.SetActive(true);
            break;
            case "CloseOptions":
                OptionsPanel.SetActive(false);
                MainPanel.SetActive(true);
            break;
            case "ExitMenu":
                MainPanel.SetActive(false);
                ExitPanel.SetActive(true);
            break;
            case "ExitCancel":
                ExitPanel.SetActive(false);
                MainPanel.SetActive(true);
            break;
            case "Exit":
                ExitPanel.SetActive(false);
                Application.Quit();
                break;  
        }
    }

    // -------------- BUTTONS --------------
    public void StartGame()
    {
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            AudioSource.PlayClipAtPoint(SoundButtonClick, transform.position);
        }
        StartCoroutine(ButClick("SubMenu"));
    }
    public void ShowThemes()
    {
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            AudioSource.PlayClipAtPoint(SoundButtonClick, transform.position);
        }
        StartCoroutine(ButClick("ThemesPanel"));
    }
    public void OptionsMenu()
    {
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            AudioSource.PlayClipAtPoint(SoundButtonClick, transform.position);
        }
        StartCoroutine(ButClick("OptionsMenu"));
    }
    public void ExitMenu()
    {
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            AudioSource.PlayClipAtPoint(SoundButtonClick, transform.position);
        }
        StartCoroutine(ButClick("ExitMenu"));
    }

    // -------------- SubMenu --------------

    private void ThemesMenu()
    {
        MainPanel.SetActive(false);
        ThemesPanel.SetActive(true);
        T0.SetActive(true);
    }

    public void CloseThemesPanel()
    {
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            AudioSource.PlayClipAtPoint(SoundButtonClick, transform.position);
        }
        StartCoroutine(ButClick("CloseThemesPanel"));
    }

    private void SubMenu()
    {
        MainPanel.SetActive(false);
        SubmenuPanel.SetActive(true);
        // Saved "lvl" is the highest unlocked level.
        AvailableLvls = PlayerPrefs.GetInt("lvl");
        SetStarsForLVL(1);
        // For example, with lvl 3 this hides the achievement and level objects for levels 4 to 10.
        // If "<n>achivement" is missing, the null reference throws and is swallowed, so "<n>lvl"
        // stays visible for that level.
        for (int i = AvailableLvls + 1; i <= CountOfLVLs; i++ )
        {
            try
            {
                tmp = GameObject.Find(i + "achivement");
                tmp.SetActive(false);
                tmp = GameObject.Find(i + "lvl");
                tmp.SetActive(false);
            }
            catch (Exception) { }
            
        }

        if (AvailableLvls > 1)
        {
            // Hides the "blocked" overlay and lights the stars for levels 2 up to the unlocked
            // count, capped at CountOfLVLs. With lvl 3 this covers levels 2 and 3.
            for (int i = 2; i <= AvailableLvls && i <= CountOfLVLs; i++)
            {
                try
                {
                    tmp = GameObject.Find(i + "blocked");
                    tmp.SetActive(false);
                    SetStarsForLVL(i);
                }
                catch (Exception) { }
            }
        }
    }

    public void StartLevel(int index)
    {
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            AudioSource.PlayClipAtPoint(SoundButtonClick, transform.position);
        }
        // With no name saved, the chosen index is ignored: the flow runs name entry, then input
        // settings, and then loads scene 1.
        if (PlayerPrefs.GetString("username") == string.Empty){
            StartCoroutine(ButClick("ShowInputUserNamePanel"));
        }
        else if (PlayerPrefs.GetInt("lvl") >= index){
            StartCoroutine(LevelLoad(index));
        }
    }

    public void ApplyUserName()
    {
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            AudioSource.PlayClipAtPoint(SoundButtonClick, transform.position);
        }
        tmp = GameObject.Find("InputField");
        InputField usernameInput = tmp.GetComponent<InputField>();
        // Empty input saves nothing and leaves the name panel open.
        if (usernameInput.text != string.Empty)
        {
            PlayerPrefs.SetString("username", usernameInput.text);
            StartCoroutine(ButClick("CloseInputUserNamePanel"));
        }
    }

    public void TInputAccept()
    {
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            AudioSource.PlayClipAtPoint(SoundButtonClick, transform.position);
        }
        // Control 0 is saved here and 1 by AInputAccept; both then load scene 1 through
        // CloseInputSettingsPanel.
        PlayerPrefs.SetInt("control", 0);
        StartCoroutine(ButClick("CloseInputSettingsPanel"));
    }

    public void AInputAccept()
    {
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            AudioSource.PlayClipAtPoint(SoundButtonClick, transform.position);
        }
        PlayerPrefs.SetInt("control", 1);
        StartCoroutine(ButClick("CloseInputSettingsPanel"));
    }

    public void CloseSubMenu()
    {
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            AudioSource.PlayClipAtPoint(SoundButtonClick, transform.position);
        }
        StartCoroutine(ButClick("CloseSubMenu"));
    }

    // -------------- OPTIONS --------------
    // Обработчики тумблеров

    public void SoundSwitch()
    {
        if (loading == true) return;
        // The switch clip plays even when turning sound on from off. The stored value is toggled,
        // not read from the switcher.
        AudioSource.PlayClipAtPoint(SwitchSound, transform.position);
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            PlayerPrefs.SetInt("sound", 1);
            Sound.Play();
        }
        else
        {
            PlayerPrefs.SetInt("sound", 0);
            Sound.Stop();
        }
    }

    public void ControlSwitch()
    {
        if (loading == true) return;
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            AudioSource.PlayClipAtPoint(SwitchSound, transform.position);
        }
        // Flips the stored value without reading the switcher, so the two stay in step only while
        // every switcher change reaches this method after loading.
        if (PlayerPrefs.GetInt("control") == 0)
        {
            PlayerPrefs.SetInt("control", 1);
        }
        else
        {
            PlayerPrefs.SetInt("control", 0);
        }
    }

    public void GraphicsChanged(Slider s)
    {
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            AudioSource.PlayClipAtPoint(SwitchSound, transform.position);
        }
        // The slider value is truncated to an int, saved, and applied as the quality level.
        PlayerPrefs.SetInt("quality", (int)s.value);
        QualitySettings.SetQualityLevel((int)s.value);
    }

    public void CloseOptions()
    {
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            AudioSource.PlayClipAtPoint(SoundButtonClick, transform.position);
        }
        StartCoroutine(ButClick("CloseOptions"));
    }

    // -------------- EXIT --------------
    public void ExitGame()
    {
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            AudioSource.PlayClipAtPoint(SoundButtonClick, transform.position);
        }
        // Hides the exit panel and quits after the one-second delay.
        StartCoroutine(ButClick("Exit"));
    }

    public void ExitCancel()
    {
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            AudioSource.PlayClipAtPoint(SoundButtonClick, transform.position);
        }
        // Returns from the exit panel to the main panel after the delay.
        StartCoroutine(ButClick("ExitCancel"));
    }
}
