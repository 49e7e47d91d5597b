/*
 * Sets in-level captions from the system language, with Russian or an English fallback. It also
 * holds four plain strings (Level, Time, Money, Score) that other scripts read to build their own
 * text, as UI does with Level.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationLvls : MonoBehaviour
{
    public Text Pause0;
    public Text Pause1;
    public Text Pause2;
    public Text Continue;
    public Text Repeat0;
    public Text Repeat1;    
    public Text Return0;
    public Text Return1;
    public Text Return2;
    public Text Next;
    public Text YouWin;
    public Text Wasted;
    /// <summary>
    /// The strings start in English, so readers get a value even before Start runs; inside this
    /// class the name Time means this field, not UnityEngine.Time.
    /// </summary>
    public string Level = "Level";
    public string Time = "Time";
    public string Money = "Money";
    public string Score = "Score";
	void Start()
	{
        SetLanguage();
	}
    public void SetLanguage()
    {
        switch (Application.systemLanguage)
        {
            // The Russian Next caption uses the same word as Continue, while English uses
            // different words.
            case SystemLanguage.Russian:
                Pause0.text = "Пауза";
                Pause1.text = "Пауза";
                Pause2.text = "Пауза";
                Continue.text = "Продолжить";
                Repeat0.text = "Повторить"; 
                Repeat1.text = "Повторить";                
                Return0.text = "Вернуться в меню";
                Return1.text = "Вернуться в меню";
                Return2.text = "Вернуться в меню";
                Next.text = "Продолжить";
                YouWin.text = "Победа!";
                Wasted.text = "Потрачено";
                // UI joins Level with the scene index, giving e.g. "Уровень 3".
                Level = "Уровень";
                Time = "Время";
                Money = "Алмазы";
                Score = "Очки";
                break;
            // In English only Pause2 is upper case; Pause0 and Pause1 are not.
            default:
                Pause0.text = "Pause";
                Pause1.text = "Pause";
                Pause2.text = "PAUSE";
                Continue.text = "Continue";
                Repeat0.text = "Repeat";
                Repeat1.text = "Repeat";
                Return0.text = "Return";
                Return1.text = "Return";
                Return2.text = "Return";
                Next.text = "Next";
                YouWin.text = "You Win!";
                Wasted.text = "Wasted";
                Level = "Level";
                Time = "Time";
                Money = "Money";
                Score = "Score";
                break;
        }
    }
}
