/*
 * Sets the main-menu captions from the device's system language: Russian gets Russian text, and
 * every other language falls back to English. All 24 public Text fields are written in both
 * branches, so each one has to be assigned before Start calls SetLanguage, or setting its text
 * throws.
 */
using UnityEngine;
using UnityEngine.UI;

public class Localization : MonoBehaviour
{
    /// <summary>
    /// Options0/Options1 and ReturnToMenu0/ReturnToMenu1 are separate labels that show the same
    /// caption, except that the English Options1 is upper case.
    /// </summary>
    public Text Play;
    public Text Customization;
    public Text SurvivalMode;
    public Text Options0;
    public Text Options1;
    public Text Exit;
    public Text ReturnToMenu0;
    public Text ReturnToMenu1;
    public Text Username;
    public Text Graphics;
    public Text Sound;
    public Text Control;
    public Text Player;
    public Text On;
    public Text Off;
    public Text Touch;
    public Text Gsensor;
    public Text AreYouSure;
    public Text Yes;
    public Text No;
    public Text ChooseControl;
    public Text WhatsYourName;
    public Text YourName;
    public Text Apply;
		
    void Start()
    {
        SetLanguage();
    }
    /// <summary>
    /// Public, so captions can be applied again after Start; it reads Application.systemLanguage on
    /// every call and keeps no state of its own.
    /// </summary>
    public void SetLanguage()
    {
        switch (Application.systemLanguage)
        {
            // Only SystemLanguage.Russian is matched here; every other language, related ones
            // included, goes to the default branch.
            case SystemLanguage.Russian:
                 Play.text = "Играть" ;
                 Customization.text =  "Темы" ;
                 SurvivalMode.text =  "Выживание" ;
                 Options0.text =  "Настройки" ;
                 Options1.text =  "Настройки" ;
                 Exit.text =  "Выход" ;
                 ReturnToMenu0.text =  "Вернуться в меню" ;
                 ReturnToMenu1.text =  "Вернуться в меню" ;
                 // The Username, Graphics, Sound and Control captions end in a colon in both
                 // languages.
                 Username.text =  "Ник:" ;
                 Graphics.text =  "Графика:" ;
                 Sound.text =  "Звук:" ;
                 Control.text =  "Управление:";
                 Player.text =  "Игрок" ;
                 On.text =  "ВКЛ" ;
                 Off.text =  "ВЫКЛ";
                 Touch.text =  "Джойстик" ;
                 Gsensor.text =  "G-сенсор" ;
                 AreYouSure.text =  "Вы уверены?" ;
                 Yes.text =  "Да";
                 No.text =  "Нет" ;
                 ChooseControl.text =  "Выберите управление" ;
                 WhatsYourName.text =  "Введите ник" ;
                 YourName.text =  "Ваш ник ..." ;
                 Apply.text =  "Принять" ;
                break;
            // English is the fallback for any language without its own case, so adding a language
            // means a full case block that sets all 24 fields.
            default:
               Play.text = "Play" ;
                 Customization.text =  "Themes" ;
                 SurvivalMode.text =  "Survival mode" ;
                 Options0.text =  "Options" ;
                 Options1.text =  "OPTIONS" ;
                 Exit.text =  "Exit" ;
                 ReturnToMenu0.text =  "Return to menu" ;
                 ReturnToMenu1.text =  "Return to menu" ;
                 Username.text =  "Username:" ;
                 Graphics.text =  "Graphics:" ;
                 Sound.text =  "Sound:" ;
                 Control.text =  "Control:";
                 Player.text =  "Player" ;
                 On.text =  "ON" ;
                 Off.text =  "OFF";
                 Touch.text =  "Touch" ;
                 Gsensor.text =  "G-sensor" ;
                 AreYouSure.text =  "Are you sure?" ;
                 Yes.text =  "Yes";
                 No.text =  "No" ;
                 ChooseControl.text =  "Choose Control" ;
                 WhatsYourName.text =  "What's your name?" ;
                 YourName.text =  "Your name ..." ;
                 Apply.text =   "Apply" ;
                break;
        }
    }
}
