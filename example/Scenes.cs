// Scene builders: the host's stand-in for the engine's scene files. Each makes just the objects,
// tags, components and inspector values that the scene's scripts use; art is left blank.
using System;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Host.Start loads "intro" first, so it must be registered here; the three Register calls add
    /// the online, race and result scenes.
    /// </summary>
    public static void RegisterAll()
    {
        Engine.RegisterScene("intro", Intro);
        Engine.RegisterScene("menuscene", Menu);
        Engine.RegisterScene("upgrade", Upgrade);
        Engine.RegisterScene("loadingscene", Loading);
        Engine.RegisterScene("garage", Garage);
        Engine.RegisterScene("settings", Settings);
        RegisterOnline();
        RegisterRace();
        RegisterResults();
    }

    /// <summary>
    /// A null tag leaves the object untagged, and a null parent leaves it at the root of the scene.
    /// </summary>
    static GameObject Make(string name, string tag = null, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>
    /// Each call makes a new object that carries just this one component.
    /// </summary>
    static T Add<T>(string name, string tag = null, GameObject parent = null) where T : Component
    {
        return Make(name, tag, parent).AddComponent<T>();
    }

    static UILabel Label(string name, string tag = null, GameObject parent = null)
    {
        return Add<UILabel>(name, tag, parent);
    }

    /// <summary>A button: NGUI sends its events to UIPlaySound, which plays the button's clip.</summary>
    static GameObject Button(string name, GameObject parent = null, string tag = null)
    {
        // The tag is the third parameter, after parent, and the click clip is named after the
        // button.
        UIPlaySound sound = Add<UIPlaySound>(name, tag, parent);
        sound.audioClip = new AudioClip(name + " click");
        return sound.gameObject;
    }

    static void Buttons(params string[] names)
    {
        foreach (string name in names) Button(name);
    }

    static AudioSource Music(string name, string tag)
    {
        AudioSource source = Add<AudioSource>(name, tag);
        // The clip is named after its object, for example "intro music".
        source.clip = new AudioClip(name);
        return source;
    }

    static void Intro()
    {
        // AdManagerOld's Awake sets AdManagerOld.instance and keeps the object across scene loads,
        // so scenes built later can call LoadScene on it.
        Add<AdManagerOld>("admanager");
        Music("intro music", "musiccontroller");
        GameObject popup = Make("aliaspopup");
        Add<UIInput>("aliasinput", "aliasname", popup);
        Label("aliaserror", "aliaserror", popup);
        Button("createalias", popup);
        Add<IntroController>("introcontroller").aliaspopup = popup;
    }

    static void Menu()
    {
        // The online button is tagged "onlinebutton" and carries the ErrorHandler, which is given
        // the error popup.
        GameObject online = Button("online", null, "onlinebutton");
        GameObject popup = Make("errorpopup");
        Label("errortext", null, popup).text = "Please check your internet connection";
        Button("okerror", popup);
        online.AddComponent<ErrorHandler>().errorpop = popup;
        Buttons("offline", "garage", "settings", "rateus", "shareapp", "exitgame");
    }

    static void Upgrade()
    {
        Buttons("race", "back");
    }

    static void Loading()
    {
        Add<LoadingScript>("loading");
        Add<LoadingRotate>("loadingspinner");
    }

    static void Garage()
    {
        GarageController garage = Add<GarageController>("garagecontroller", "garagecontroller");
        // There are three bikes, and prices has one entry per bike: bike 0 costs 0, and
        // GarageController always counts it as owned.
        garage.bikes = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            garage.bikes[i] = Add<BikerGarageRotate>("bike" + i, "sprite").gameObject;
        }
        garage.prices = new[] { 0, 5000, 20000 };
        garage.infolabel = Label("garageinfo");
        Buttons("nextbike", "previousbike", "buybike", "back");
    }

    static void Settings()
    {
        Add<SettingsController>("settingscontroller", "settingscontroller");
        foreach (string code in new[] { "en", "es" })
        {
            LanguageItem item = Add<LanguageItem>("language_" + code);
            // The name labels are children of the item and are assigned before InitialData runs.
            item.name = Label("language_" + code + " name", null, item.gameObject);
            item.englishName = Label("language_" + code + " englishname", null, item.gameObject);
            item.InitialData(code);
        }
        Buttons("resetsettings", "back");
    }
}
