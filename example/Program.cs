// The example: plays Unity's part for the game's scripts. It sets up the scenes in code as the
// game's Unity scenes hold them, runs the stand-in engine's frame loop (stubs/) and takes the
// player's input as typed commands, one a line, one frame after each (60 frames a second).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Run(Console.In, args.Length > 0 ? args[0] : null);
    }

    /// <summary>Plays the commands read from input; prefsFile keeps the PlayerPrefs, if given.</summary>
    public static void Run(TextReader input, string prefsFile)
    {
        Engine.BuildScene = index => { if (index == 0) Menu(); else Level(); };
        Engine.Boot(prefsFile);
        string line;
        while (!Engine.quit && (line = input.ReadLine()) != null)
            Command(line.Trim());
    }

    private static void Command(string line)
    {
        // Split with a count of 2 keeps everything after the first space as one argument, so "type
        // my name" sets the text to "my name"; an empty line gives an empty command word, which
        // falls to the unknown-command case.
        string[] words = line.Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        // Every command, unknown ones included, advances one frame unless wait changes the count.
        int frames = 1;
        KeyCode? key = null;
        switch (words[0])
        {
            case "click": Click(arg.Split(' ')); break;
            case "type": Active<InputField>()?.text = arg; break;
            // The invariant culture makes "0.5" parse as one half whatever the system locale; a
            // non-number makes float.Parse throw, and nothing here catches it.
            case "slide": Active<Slider>()?.value = float.Parse(arg, CultureInfo.InvariantCulture); break;
            case "switch":
                // A switch press is modelled by flipping isOn; for an unknown name, Named prints a
                // message and returns null, so nothing is flipped.
                Switch switcher = Named(arg)?.GetComponent<Switch>();
                if (switcher != null) switcher.isOn = !switcher.isOn;
                break;
            // The key reaches only the first frame, because the loop's increment step sets key
            // back to null.
            case "escape": key = KeyCode.Escape; break;
            // Seconds become frames at 60 a second: "wait 0.5" gives 30 frames, while "wait 0" or
            // a negative time gives none, so that command advances nothing.
            case "wait": frames = (int)Math.Round(double.Parse(arg, CultureInfo.InvariantCulture) * 60); break;
            case "touch":
                GameObject trigger = Named(arg);
                // The ball is looked up by its name RollerBall on every touch, so the name given
                // to it in Level must stay the same.
                if (trigger != null) Engine.Touch(GameObject.Find("RollerBall"), trigger);
                break;
            case "show": Show(); break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
        // The loop stops as soon as a frame sets Engine.quit, so no frames run after quitting.
        for (int i = 0; i < frames && !Engine.quit; i++, key = null)
            Engine.Frame(key);
    }

    /// <summary>Presses the button whose handler is the public method words[0], with its int argument.</summary>
    private static void Click(string[] words)
    {
        // Scripts are tried in Engine.Scripts order and the first match wins, so when two scripts
        // declare the same handler, the earlier one is pressed.
        foreach (MonoBehaviour script in Engine.Scripts())
        {
            // DeclaredOnly limits the search to methods the script's own class declares, not
            // inherited ones; GetMethod throws if that class has several overloads of the name.
            MethodInfo handler = script.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            // A handler matches only if it takes exactly as many parameters as words follow its
            // name, all of them int: "click Open 3" needs Open(int).
            if (handler == null || handler.GetParameters().Length != words.Length - 1
                || handler.GetParameters().Any(p => p.ParameterType != typeof(int)))
                continue;
            // Each word after the name is parsed with int.Parse, which throws on a word that is
            // not an integer.
            handler.Invoke(script, words.Skip(1).Select(w => (object)int.Parse(w)).ToArray());
            return;
        }
        Console.WriteLine("no button " + words[0]);
    }

    private static GameObject Named(string name)
    {
        GameObject found = GameObject.Find(name);
        if (found == null) Console.WriteLine("nothing named " + name);
        return found;
    }

    private static T Active<T>() where T : Component
    {
        // The first active object in Engine.Objects order that has a T is used; activeInHierarchy
        // also needs every parent to be active, so a control inside a hidden panel is skipped.
        T shown = Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
        if (shown == null) Console.WriteLine("no " + typeof(T).Name + " shown");
        return shown;
    }

    private static void Show()
    {
        Console.WriteLine("level " + Application.loadedLevel + " timeScale " + Time.timeScale.ToString(CultureInfo.InvariantCulture)
                          + " quality " + QualitySettings.GetQualityLevel());
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            string line = o.name;
            foreach (Component c in o.components)
                line += c switch
                {
                    Text t => " text \"" + t.text + "\"",
                    Image i => " color #" + string.Concat(new[] { i.color.r, i.color.g, i.color.b, i.color.a }
                                   .Select(v => ((int)Math.Round(v * 255)).ToString("X2"))),
                    Slider s => " slider " + s.value.ToString(CultureInfo.InvariantCulture),
                    Switch w => w.isOn ? " on" : " off",
                    InputField f => " input \"" + f.text + "\"",
                    AudioSource a => " audio " + a.state,
                    _ => ""
                };
            // Only a nonzero x is printed; in a level this shows the touchpad at 600 and the
            // joystick at 150 unless a script moves them.
            if (o.transform.position.x != 0)
                line += " x " + o.transform.position.x.ToString(CultureInfo.InvariantCulture);
            Console.WriteLine(line);
        }
        foreach (var pref in PlayerPrefs.All)
            Console.WriteLine("pref " + pref.Key + "=" + pref.Value);
    }

    private static GameObject Add(string name, GameObject parent = null)
    {
        var o = new GameObject(name);
        if (parent != null) o.transform.parent = parent.transform;
        return o;
    }

    private static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        return Add(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// As the scene's inspector does: makes an object under parent for each named public field of
    /// script and sets the field to it, or to its component of the field's type.
    /// </summary>
    private static void Fields(object script, GameObject parent, params string[] names)
    {
        foreach (string name in names)
        {
            // Only public fields are found; a name with no such field leaves field null, and the
            // SetValue line then throws.
            FieldInfo field = script.GetType().GetField(name);
            GameObject o = Add(name, parent);
            // A GameObject field gets the new object itself, and any other field type gets a new
            // component of that type on it; for example, a Text field gets the object's Text.
            field.SetValue(script, field.FieldType == typeof(GameObject) ? o : o.AddComponent(field.FieldType));
        }
    }

    /// <summary>Build index 0: the main menu.</summary>
    private static void Menu()
    {
        GameObject manager = Add("MainMenu");
        var menu = manager.AddComponent<mainMenuScript>();
        var texts = manager.AddComponent<Localization>();
        menu.SoundButtonClick = new AudioClip { name = "SoundButtonClick" };
        menu.SwitchSound = new AudioClip { name = "SwitchSound" };
        menu.Sound = Add<AudioSource>("Sky");

        GameObject main = Add("MainPanel");
        Fields(menu, main, "PlayBut", "ExitBut");
        Fields(texts, main, "Play", "Customization", "SurvivalMode", "Options0", "Exit");

        GameObject themes = Add("ThemesPanel");
        Fields(menu, themes, "T0");
        // T0 is made by the Fields call above and is then hidden, so the themes panel starts
        // without it.
        menu.T0.SetActive(false);
        Add<NextTheme>("Next", themes);
        Add<PrevTheme>("Prev", themes);
        Fields(texts, themes, "ReturnToMenu1");

        GameObject submenu = Add("SubmenuPanel");
        // Ten level entries: each has an "Nachivement" holder with star Images "N.1" to "N.3" and
        // an "Nlvl" button; levels 2 to 10 also get an "Nblocked" child under the button.
        for (int i = 1; i <= 10; i++)
        {
            GameObject stars = Add(i + "achivement", submenu), button = Add(i + "lvl", submenu);
            for (int star = 1; star <= 3; star++)
                Add<Image>(i + "." + star, stars);
            if (i > 1)
                Add(i + "blocked", button);
        }

        GameObject options = Add("OptionsPanel");
        var slider = Add<Slider>("Slider", options);
        // The listener ignores the new value and passes the slider itself, so GraphicsChanged must
        // read the value from the slider.
        slider.onValueChanged.AddListener(value => menu.GraphicsChanged(slider));
        Add<Switch>("SoundSwitcher", options).onValueChanged.AddListener(on => menu.SoundSwitch());
        Add<Switch>("ControlSwitcher", options).onValueChanged.AddListener(on => menu.ControlSwitch());
        Fields(texts, options, "Options1", "Username", "Player", "Graphics", "Sound", "On", "Off", "Control", "ReturnToMenu0");

        Fields(texts, Add("ExitPanel"), "AreYouSure", "Yes", "No");
        GameObject name = Add("InputUserNamePanel");
        Add<InputField>("InputField", name);
        Fields(texts, name, "WhatsYourName", "YourName", "Apply");
        Fields(texts, Add("InputSettingsPanel"), "ChooseControl", "Touch", "Gsensor");
    }

    /// <summary>Build indexes 1 to 10: a level.</summary>
    private static void Level()
    {
        GameObject manager = Add("UI");
        var ui = manager.AddComponent<UI>();
        var texts = manager.AddComponent<LocalizationLvls>();
        // The top-level panels come first because the calls below use ui.InGame, ui.Pause,
        // ui.NextLevel and the control panels as parents.
        Fields(ui, null, "InGame", "Pause", "Repeat", "NextLevel", "DualTouchControls", "MobileSingleStickControl",
            "MobileTiltControlRig", "AdMobPlugin");
        Fields(ui, ui.InGame, "CurrentLevel", "CTime", "CGold");
        ui.CurrentLevel.text = "Level";
        Fields(texts, ui.InGame, "Pause0");
        Fields(texts, ui.Pause, "Pause1", "Pause2", "Continue", "Repeat0", "Return0");
        Fields(texts, ui.Repeat, "Wasted", "Repeat1", "Return1");
        Fields(texts, ui.NextLevel, "YouWin", "Return2");
        Fields(ui, ui.NextLevel, "WScore", "WTime", "NLB");
        // NLB exists only after the Fields call above, which is why its Next text is added after
        // it.
        Fields(texts, ui.NLB, "Next");
        Fields(ui, ui.DualTouchControls, "TurnAndLookTouchpad");
        Fields(ui, ui.MobileSingleStickControl, "MobileJoystick");
        ui.TurnAndLookTouchpad.transform.position = new Vector3(600, 100, 0);
        ui.MobileJoystick.transform.position = new Vector3(150, 100, 0);

        GameObject ball = Add("RollerBall");
        ball.tag = "Player";
        ball.AddComponent<AudioSource>();
        ball.AddComponent<Collider>();
        for (int i = 1; i <= 3; i++)
        {
            Add<Image>("Achivement" + i, ui.InGame);
            Add<Image>("WA" + i, ui.NextLevel);
            // Each star gets its number, from 1 to 3, in StarIndex, matching the Achivement and WA
            // images made with the same number.
            Add<GetStar>("Star" + i).StarIndex = i;
            Add<GetMoney>("Coin" + i);
        }
        Add<Finish>("Finish").WinSound = new AudioClip { name = "WinSound" };
        Add<DeadZone>("DeadZone");
    }
}
