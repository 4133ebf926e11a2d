// The host program: it does Unity's part and no more. It builds the scenes that Unity's scene
// files would hold, feeds frames and input, and reads commands from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Each simulated frame advances by this step, so Wait(1) runs 30 frames. Click, Key, Tap and
    /// Drag also step by it: one, one, two and seven frames respectively.
    /// </summary>
    public const float FrameTime = 1f / 30f;

    /// <summary>
    /// Recomputed on every read, so it follows the current screen size. Every pointer position sent
    /// by Tap and Drag is measured from this point, with z always 0.
    /// </summary>
    static Vector3 Center => new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

    /// <summary>Registers every scene and loads the first one.</summary>
    public static void Start(string scene = GameManger.MainScenceName)
    {
        // Each name is paired with a builder that UnityHost runs for that scene. Registration has
        // to finish before the LoadLevel call at the end of Start.
        UnityHost.Scene(GameManger.MainScenceName, BuildMainMenu);
        // Nothing is built here. GameManger.OnLevelWasLoaded sees this name and immediately loads
        // NextScenceName, so this scene is only passed through.
        UnityHost.Scene(GameManger.EmptyScenceName, () => { });
        UnityHost.Scene("Effects", BuildEffects);
        foreach (RegionData region in DataManager.GetRegionDataList())
        {
            // The day and night show scenes are registered with builders that create nothing.
            UnityHost.Scene(region.dayShowScenceName, () => { });
            UnityHost.Scene(region.nightShowScenceName, () => { });
            foreach (LevelData level in DataManager.GetLevelDataList(region.RegionName))
            {
                // Copied into a local so each closure keeps its own level. The lambda runs later,
                // when that scene loads, not during this loop.
                LevelData data = level;
                UnityHost.Scene(level.ScenceName, () => BuildLevel(data));
            }
        }
        // The scene comes from Main, which defaults to the main menu. The single frame after it
        // runs before Main reads any command.
        Application.LoadLevel(scene);
        UnityHost.Frame(FrameTime);
    }

    #region scenes

    /// <summary>The UI root that every scene with screens has, with the top bar under it. It
    /// stays inactive until the scene has set its fields, as Unity wakes a scene's objects.</summary>
    static GameObject BuildUIRoot()
    {
        GameObject root = new GameObject("UIRoot");
        // Components are added while inactive. The callers set fields such as BlackMaskObject and
        // only then call SetActive(true) as their last step.
        root.SetActive(false);
        root.AddComponent<UIRoot>();
        root.AddComponent<UICamera>();
        root.AddComponent<UIEventHandler>();
        root.AddComponent<UIOjectManager>();
        GameObject topMenu = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/UITopMenu"));
        // Renamed to exactly UITopMenu so lookups by name, such as Find and the click command,
        // match it.
        topMenu.name = "UITopMenu";
        topMenu.transform.parent = root.transform;
        return root;
    }

    static void BuildMainMenu()
    {
        GameObject root = BuildUIRoot();
        root.AddComponent<UILoadControl>().currentSceneName = GameManger.MainScenceName;
        GameObject mask = new GameObject("BlackMaskObject");
        mask.transform.parent = root.transform;
        UIMainMenuManager manager = root.AddComponent<UIMainMenuManager>();
        manager.BlackMaskObject = mask;
        root.SetActive(true);
    }

    /// <summary>A level: the hunter's camera looking along +z, the ground, a few animals of the
    /// level's target kind ahead, and the UI root with the in-game screens.</summary>
    static void BuildLevel(LevelData level)
    {
        GameManger gameManger = SingletonDontDestoryUnity<GameManger>.Instance;
        // The level is replaced only when none is set or its scene differs. A level already chosen
        // for this scene by StartHunt is kept; when started straight into a level scene, this data
        // fills it.
        if (gameManger.MyLevelManager.CurrentLevelData == null || gameManger.MyLevelManager.CurrentLevelData.ScenceName != level.ScenceName)
        {
            gameManger.MyLevelManager.CurrentLevelData = level;
        }
        GameObject cam = new GameObject("PlayerCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<PlayerCamera>();
        // The camera stands at height 1 at the origin. The animals below sit 30 to 50 units ahead
        // along +z, with x between -6 and 8.
        cam.transform.position = new Vector3(0, 1, 0);
        GameObject ground = new GameObject("Ground");
        ground.AddComponent<Collider>();
        Vector3[] places = { new Vector3(0, 0, 40), new Vector3(-6, 0, 30), new Vector3(8, 0, 50) };
        for (int i = 0; i < places.Length; i++)
        {
            // Names are the target's string form followed by 1, 2 and 3, one per position.
            GameObject animal = new GameObject(level.target + (i + 1).ToString());
            animal.transform.position = places[i];
            animal.AddComponent<Animal>().Init(level.target);
        }
        GameObject root = BuildUIRoot();
        root.AddComponent<UILoadControl>().currentSceneName = level.ScenceName;
        GameObject allTest = new GameObject("AllTest");
        allTest.transform.parent = root.transform;
        GameObject mask = new GameObject("BlackMaskObject");
        mask.transform.parent = root.transform;
        UIGameManager manager = root.AddComponent<UIGameManager>();
        manager.AllTest = allTest;
        manager.BlackMaskObject = mask;
        root.SetActive(true);
    }

    /// <summary>One object for each effect script, with the parts it needs.</summary>
    static void BuildEffects()
    {
        GameObject blood = new GameObject("BloodEffect");
        blood.AddComponent<UIWidget>();
        // The eight tweens are assigned by index below: 0–1 to the first stage, 2–4 to the second,
        // 5–6 to the third and 7 to the widget tween.
        UITweener[] tweeners = new UITweener[8];
        for (int i = 0; i < tweeners.Length; i++)
        {
            GameObject part = new GameObject("BloodTween" + i);
            part.AddComponent<UIWidget>();
            tweeners[i] = part.AddComponent<TweenAlpha>();
            part.transform.parent = blood.transform;
        }
        // The object is made inactive before BloodEffect is added, so the component wakes only
        // after its tween fields and SetTime are set, when the object is reactivated.
        blood.SetActive(false);
        BloodEffect effect = blood.AddComponent<BloodEffect>();
        effect.FirstTweener1 = tweeners[0];
        effect.FirstTweener2 = tweeners[1];
        effect.SecondTweener1 = tweeners[2];
        effect.SecondTweener2 = tweeners[3];
        effect.SecondTweener3 = tweeners[4];
        effect.ThirdTweener1 = tweeners[5];
        effect.ThirdTweener2 = tweeners[6];
        effect.UIWidgerTweener = tweeners[7];
        effect.SetTime(0.5f, 1f, 1.5f, 2f);
        blood.SetActive(true);

        GameObject shell = new GameObject("BulletsForces");
        shell.AddComponent<Rigidbody>();
        shell.AddComponent<BulletsForces>();

        GameObject fader = new GameObject("MaterialAlphaFader");
        fader.AddComponent<Renderer>();
        fader.AddComponent<MaterialAlphaFader>();

        GameObject clock = new GameObject("ClockParticle");
        clock.AddComponent<ParticleSystem>();
        ClockParticle clockParticle = clock.AddComponent<ClockParticle>();
        clockParticle.startTime = 1f;

        GameObject emitter = new GameObject("EmitParticle");
        emitter.AddComponent<ParticleEmitter>();
        emitter.AddComponent<EmitParticle>();

        GameObject layer = new GameObject("ChangeLayer");
        layer.layer = 5;
        layer.AddComponent<ChangeLayer>();
    }

    #endregion

    #region input

    /// <summary>Runs frames for the given seconds.</summary>
    public static void Wait(float seconds)
    {
        // The 1e-4 margin stops float drift in t from adding an extra frame. For example, without
        // it Wait(1) could run 31 frames instead of 30.
        for (float t = 0; t < seconds - 1e-4f; t += FrameTime)
        {
            UnityHost.Frame(FrameTime);
        }
    }

    /// <summary>The active object of that name that was made last.</summary>
    public static GameObject Find(string name)
    {
        // LastOrDefault returns the most recently created matching object. Inactive objects are
        // ignored, and null comes back when none matches.
        return UnityHost.Objects.LastOrDefault(o => o.activeInHierarchy && o.name == name);
    }

    /// <summary>Clicks the named object, then runs a frame; false when it is not there or takes no click.</summary>
    public static bool Click(string name)
    {
        GameObject go = Find(name);
        // This short-circuits, so UICamera.Click is never called with null. The frame still runs
        // when nothing was clicked, so time advances by one frame either way.
        bool clicked = go != null && UICamera.Click(go);
        UnityHost.Frame(FrameTime);
        return clicked;
    }

    public static void Key(KeyCode key)
    {
        UnityHost.SetInput(key, Center, false);
        UnityHost.Frame(FrameTime);
    }

    public static void Tap()
    {
        // The press is held for one frame and released on the next, so code that reads a press and
        // then a release sees both.
        UnityHost.SetInput(KeyCode.None, Center, true);
        UnityHost.Frame(FrameTime);
        UnityHost.SetInput(KeyCode.None, Center, false);
        UnityHost.Frame(FrameTime);
    }

    /// <summary>Presses at the centre, moves by (dx, dy) over five frames and lets go.</summary>
    public static void Drag(float dx, float dy)
    {
        // i runs from 0 to 5, giving six pressed frames at fifths of the offset. Drag(100, 0)
        // presses at x offsets 0, 20, 40, 60, 80 and 100, then releases at 100.
        for (int i = 0; i <= 5; i++)
        {
            UnityHost.SetInput(KeyCode.None, Center + new Vector3(dx * i / 5f, dy * i / 5f, 0), true);
            UnityHost.Frame(FrameTime);
        }
        UnityHost.SetInput(KeyCode.None, Center + new Vector3(dx, dy, 0), false);
        UnityHost.Frame(FrameTime);
    }

    #endregion

    /// <summary>What a player would see: each active object's path with its label text, sprite
    /// name and whether its button is off.</summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        // The screen part is left empty when no UIManager exists yet.
        sb.AppendLine("scene: " + Application.loadedLevelName + ", screen: " + (SingletonUnity<Dorvotra.UI.UIManager>.Exists ? SingletonUnity<Dorvotra.UI.UIManager>.Instance.currStateName : ""));
        // Only root objects are started here. ShowObject descends into children and skips inactive
        // subtrees.
        foreach (GameObject go in UnityHost.Objects.Where(o => o.transform.parent == null && o.activeInHierarchy))
        {
            ShowObject(go, "", sb);
        }
        return sb.ToString();
    }

    static void ShowObject(GameObject go, string path, StringBuilder sb)
    {
        // Paths join names with "/", for example "UIRoot/UITopMenu".
        path = path.Length == 0 ? go.name : path + "/" + go.name;
        UILabel label = go.GetComponent<UILabel>();
        UISprite sprite = go.GetComponent<UISprite>();
        UIButton button = go.GetComponent<UIButton>();
        StringBuilder line = new StringBuilder(path);
        // An empty label text or sprite name adds nothing to the line.
        if (label != null && label.text.Length > 0) line.Append(" \"" + label.text + "\"");
        if (sprite != null && sprite.spriteName.Length > 0) line.Append(" [" + sprite.spriteName + "]");
        if (button != null && !button.isEnabled) line.Append(" (disabled)");
        sb.AppendLine(line.ToString());
        foreach (Transform child in go.transform)
        {
            if (child.gameObject.activeInHierarchy) ShowObject(child.gameObject, path, sb);
        }
    }

    /// <summary>Runs one command line; false on quit.</summary>
    public static bool Command(string line)
    {
        // Runs of spaces count as one separator. Object names are rebuilt by joining the remaining
        // words with single spaces, so names containing spaces still match unless they contain
        // double spaces.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        switch (words[0])
        {
            case "wait":
                // Numbers are parsed with the invariant culture, so "0.5" works under any locale.
                // A missing argument makes words[1] throw, and Command does not catch it.
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "click":
                if (!Click(string.Join(" ", words.Skip(1)))) Console.WriteLine("no click: " + string.Join(" ", words.Skip(1)));
                break;
            case "key":
                // The key's enum name is case-sensitive, for example "key Escape".
                Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                break;
            case "tap":
                Tap();
                break;
            case "drag":
                Drag(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "show":
                Console.Write(Show());
                break;
            case "quit":
                return false;
            default:
                // Any unknown word prints the usage and keeps the loop going.
                Console.WriteLine("commands: wait <seconds>, click <object name>, key <KeyCode>, tap, drag <dx> <dy>, show, quit");
                break;
        }
        return true;
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start(args.Length > 0 ? args[0] : GameManger.MainScenceName);
        string line;
        // HasQuit is checked before each read. The loop ends on a host quit, at end of input
        // (ReadLine returns null), or when Command returns false for "quit".
        while (!UnityHost.HasQuit && (line = Console.ReadLine()) != null && Host.Command(line))
        {
        }
        // Saved once, after the loop ends, whichever way it ended.
        PlayerPrefs.Save();
    }
}
