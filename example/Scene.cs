// The engine's part: builds scene 0 as ../shared/scene.md lays it out, runs its frames and takes
// the typed commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs scene 0 without the engine. Build creates every object and wires the scripts' fields. Frame
/// calls the scripts' callbacks by name through reflection and resumes their coroutines. Command
/// turns typed lines into taps, frames, a wall hit or a printout. Build clears all of this state
/// except time; the static PlayerPrefs and AudioListener also outlive a reload.
/// </summary>
public class Scene
{
    /// <summary>
    /// Seconds added to time per frame, so a coroutine that yields WaitForSeconds(0.5) is resumed
    /// about 25 frames later.
    /// </summary>
    const double FrameTime = 0.02;

    /// <summary>
    /// One running coroutine: the behaviour that started it, its iterator, and the time from which
    /// Frame may resume it.
    /// </summary>
    class Routine
    {
        public MonoBehaviour Owner;
        public IEnumerator Steps;
        public double Until;
    }

    /// <summary>
    /// Every object made by Make, in creation order, which fixes the order of callbacks and of
    /// Show's lines; destroyed objects stay here until the end of the frame.
    /// </summary>
    public readonly List<GameObject> Objects = new List<GameObject>();
    /// <summary>
    /// Extra handlers that Tap runs after OnMouseDown; Build registers one, for Leaders.
    /// </summary>
    readonly Dictionary<GameObject, Action> clicks = new Dictionary<GameObject, Action>();
    /// <summary>
    /// Behaviours whose Start has run; only these get FixedUpdate and Update.
    /// </summary>
    readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
    readonly List<Routine> routines = new List<Routine>();
    /// <summary>
    /// Kept for Hit; the wall is not in Objects, so no callback, Find or Show ever reaches it.
    /// </summary>
    GameObject player, wall;
    /// <summary>
    /// Sum of FrameTime over all frames run, never reset by Build; coroutine deadlines are measured
    /// against it.
    /// </summary>
    double time;

    /// <summary>
    /// Set when a quit request is seen at the end of a frame; Frames and the console loop stop on
    /// it.
    /// </summary>
    public bool Ended { get; private set; }

    public Scene() => Build();

    /// <summary>
    /// Null when no object has that name; with duplicate names, the first one made wins.
    /// </summary>
    public GameObject Find(string name) => Objects.FirstOrDefault(o => o.name == name);

    public void Command(string line)
    {
        // Splits into at most two parts, so everything after the first word is one name; a blank
        // line gives no parts and is ignored.
        var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "tap" when words.Length == 2: Tap(words[1]); break;
            // A count that does not parse as an int falls through to the usage line; a zero or
            // negative count runs no frame.
            case "frames" when words.Length == 2 && int.TryParse(words[1], out var n): Frames(n); break;
            case "hit": Hit(); break;
            case "show": Show(); break;
            default: Console.WriteLine("commands: tap NAME, frames N, hit, show"); break;
        }
    }

    public void Tap(string name)
    {
        var target = Find(name);
        // A missing or inactive object takes no tap.
        if (target == null || !target.activeInHierarchy) return;
        // Every behaviour on the object gets OnMouseDown, whether it is enabled or not, before any
        // handler from clicks runs.
        foreach (var behaviour in target.GetComponents<MonoBehaviour>())
            Call(behaviour, "OnMouseDown");
        if (clicks.TryGetValue(target, out var click)) Catch(click);
    }

    // The player touches a wall: the engine's physics hands its collider to the player's behaviours.
    public void Hit()
    {
        // Call passes the collider only to an OnTriggerEnter that takes a parameter.
        foreach (var behaviour in player.GetComponents<MonoBehaviour>())
            Call(behaviour, "OnTriggerEnter", wall.GetComponent<Collider>());
    }

    public void Frames(int count)
    {
        // Stops as soon as a quit has ended the scene, so the rest of the count is dropped.
        for (int i = 0; i < count && !Ended; i++) Frame();
    }

    void Frame()
    {
        // Start goes to each running behaviour not yet started, so one enabled during this frame's
        // Update is started at the next frame.
        foreach (var behaviour in Running())
            if (started.Add(behaviour)) Call(behaviour, "Start");
        // A behaviour switched on during these loops is skipped until a later frame has started
        // it.
        foreach (var behaviour in Running()) if (started.Contains(behaviour)) Call(behaviour, "FixedUpdate");
        foreach (var behaviour in Running()) if (started.Contains(behaviour)) Call(behaviour, "Update");
        // Time advances before coroutines are checked, so one that yielded anything but
        // WaitForSeconds resumes in the very next frame.
        time += FrameTime;
        // Iterates over a copy, because Step and the removal below change the list; a coroutine
        // whose owner is inactive is dropped, not paused.
        foreach (var routine in routines.ToList())
        {
            if (!routine.Owner.gameObject.activeInHierarchy) routines.Remove(routine);
            else if (time >= routine.Until) Step(routine);
        }
        // Objects that are destroyed, or whose parent is, test false and leave the list here,
        // after all callbacks; from then on Find returns null for them.
        Objects.RemoveAll(o => !o);

        // Requests that scripts made during the frame are carried out only now, and a quit wins
        // over a level load.
        if (Application.quitRequested)
        {
            Ended = true;
            PlayerPrefs.Save();
            Console.WriteLine("quit");
        }
        else if (Application.levelRequested == 0)
        {
            // Only a request for level 0 rebuilds; Build clears the request so that it does not
            // repeat.
            Build();
            Console.WriteLine("scene 0 loaded");
        }
    }

    // Behaviours on objects active in the hierarchy, enabled, in the scene's order; each is checked
    // again as it is reached, since a script may switch another off in the same frame.
    IEnumerable<MonoBehaviour> Running()
    {
        // A destroyed object may still be listed but yields nothing, since activeInHierarchy is
        // false for it and for its children.
        foreach (var obj in Objects.ToList())
            foreach (var behaviour in obj.GetComponents<MonoBehaviour>())
                if (obj.activeInHierarchy && behaviour.enabled) yield return behaviour;
    }

    void Call(MonoBehaviour behaviour, string method, params object[] args)
    {
        // Looks the callback up by name on the behaviour's class, public or not; a class without
        // one is silently skipped.
        var callback = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (callback == null) return;
        Catch(() =>
        {
            // A parameterless callback gets null for its arguments. A callback that returns an
            // IEnumerator becomes a coroutine and runs to its first yield at once.
            if (callback.Invoke(behaviour, callback.GetParameters().Length == 0 ? null : args) is IEnumerator steps)
            {
                var routine = new Routine { Owner = behaviour, Steps = steps };
                routines.Add(routine);
                Step(routine);
            }
        });
    }

    /// <summary>
    /// Resumes the coroutine once. Until becomes the current time plus the seconds of a yielded
    /// WaitForSeconds, or the current time for any other value. Example: yielding
    /// WaitForSeconds(0.1) at time 1.00 sets Until to 1.10, which is reached about five frames
    /// later. A finished iterator is removed.
    /// </summary>
    void Step(Routine routine)
    {
        Catch(() =>
        {
            if (routine.Steps.MoveNext())
                routine.Until = time + ((routine.Steps.Current as WaitForSeconds)?.seconds ?? 0);
            else
                routines.Remove(routine);
        });
    }

    // As the engine does, an exception in a script is printed and the game goes on.
    static void Catch(Action action)
    {
        try { action(); }
        catch (Exception e)
        {
            // Reflection wraps a script's exception, so the inner one is printed instead. Only the
            // first stack line is kept, and a missing stack trace adds nothing.
            if (e is TargetInvocationException) e = e.InnerException;
            Console.WriteLine("exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
        }
    }

    /// <summary>
    /// Prints one line per active object, in scene order, naming only the components it has. Fill
    /// appears only when it is not 1, and position only when it is off the origin.
    /// </summary>
    public void Show()
    {
        foreach (var obj in Objects.Where(o => o.activeInHierarchy))
        {
            var parts = new List<string> { obj.name + ":" };
            var text = obj.GetComponent<Text>();
            if (text != null) parts.Add("text \"" + text.text + "\" " + Colour(text.color));
            var image = obj.GetComponent<Image>();
            if (image != null)
            {
                if (image.sprite != null) parts.Add("sprite " + image.sprite.name);
                parts.Add(Colour(image.color));
                if (image.fillAmount != 1) parts.Add("fill " + Number(image.fillAmount));
            }
            var renderer = obj.GetComponent<SpriteRenderer>();
            if (renderer != null) parts.Add(Colour(renderer.color));
            var light = obj.GetComponent<Light>();
            if (light != null) parts.Add("light " + Colour(light.color) + " intensity " + Number(light.intensity));
            var p = obj.transform.position;
            if (p.x != 0 || p.y != 0 || p.z != 0) parts.Add("position " + Number(p.x) + "," + Number(p.y) + "," + Number(p.z));
            Console.WriteLine(string.Join(" ", parts));
        }
    }

    /// <summary>
    /// Channels are scaled to 0..255 and rounded half to even, so r 0.5 gives 127.5, printed as
    /// 128. Alpha stays a number from 0 to 1.
    /// </summary>
    static string Colour(Color c) =>
        "colour " + (int)Math.Round(c.r * 255) + "," + (int)Math.Round(c.g * 255) + "," + (int)Math.Round(c.b * 255) + " a " + Number(c.a);

    /// <summary>
    /// Rounds to three places and prints with a dot in any culture; adding 0.0 turns a negative
    /// zero into 0. Example: 0.33333 prints 0.333.
    /// </summary>
    static string Number(float value) => (Math.Round(value, 3) + 0.0).ToString(CultureInfo.InvariantCulture);

    /// <summary>
    /// The parent is set on the first Transform; in the stub, a RectTransform added later keeps
    /// that parent.
    /// </summary>
    GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var obj = new GameObject(name);
        if (parent != null) obj.transform.parent = parent.transform;
        obj.SetActive(active);
        Objects.Add(obj);
        return obj;
    }

    // A UI object: a RectTransform, and an Image or a Text of that colour.
    GameObject Ui<T>(string name, GameObject parent, float alpha, bool active = true, float grey = 1, string words = "") where T : Component, new()
    {
        var obj = Make(name, parent, active);
        obj.AddComponent<RectTransform>();
        var graphic = obj.AddComponent<T>();
        // Grey sets r, g and b alike, so 0 gives black and the default 1 gives white; words is
        // used only by a Text.
        var colour = new Color(grey, grey, grey, alpha);
        if (graphic is Image image) image.color = colour;
        if (graphic is Text text) { text.color = colour; text.text = words; }
        return obj;
    }

    /// <summary>
    /// Throws for an object that still has a plain Transform, so it may only be given objects from
    /// Ui or objects that were given a RectTransform.
    /// </summary>
    static RectTransform Rect(GameObject obj) => (RectTransform)obj.transform;

    // Fills each field named prefix + 1 … count with a blank placeholder of that name.
    static void Placeholders<T>(object target, string prefix, int count) where T : UnityEngine.Object, new()
    {
        // The target needs public fields named prefix1 to prefixcount; a missing one makes
        // GetField return null and SetValue throw. Example: Lvl_ and 4 fill Lvl_1 to Lvl_4 with
        // sprites of the same names, which the tests read back.
        for (int i = 1; i <= count; i++)
            target.GetType().GetField(prefix + i).SetValue(target, new T { name = prefix + i });
    }

    void Build()
    {
        // Clearing first means a reload starts with fresh objects, no pending coroutines and every
        // Start still to run; the requests are reset so that this build does not reload or quit
        // again.
        Objects.Clear();
        clicks.Clear();
        started.Clear();
        routines.Clear();
        Application.levelRequested = -1;
        Application.quitRequested = false;

        // Menu
        var canvas = Make("CanvasStart");
        // The canvas has a RectTransform but no Image or Text, and every menu object is its child.
        canvas.AddComponent<RectTransform>();
        // An opaque black cover over the menu.
        var blackFon = Ui<Image>("BlackFon", canvas, 1, grey: 0);
        var playButton = Ui<Image>("Play", canvas, 1);
        var play = playButton.AddComponent<Play>();
        var title = Ui<Text>("Title", canvas, 1);
        var bestScore = Ui<Text>("BestScore", canvas, 1);
        var numberLevel = Ui<Image>("NumberLevel", canvas, 1);
        var lineNext = Ui<Image>("LineNext", canvas, 1);
        var levelNaw = Ui<Image>("LevelNaw", canvas, 1);
        var levels = levelNaw.AddComponent<LevelsOther>();
        // Starts fully transparent, unlike its neighbours.
        var levelNext = Ui<Image>("LevelNext", canvas, 0);
        var soundButton = Make("Sound", canvas);
        soundButton.AddComponent<RectTransform>();
        var sound = soundButton.AddComponent<MenuSound>();
        // The only difference between this MenuSound and the one on Exit.
        sound.ThisTapSound = true;
        var soundsYes = Ui<Image>("SoundsYes", canvas, 1);
        var soundsNo = Ui<Image>("SoundsNo", canvas, 1);
        var exitButton = Ui<Image>("Exit", canvas, 1);
        var exit = exitButton.AddComponent<MenuSound>();
        var leaders = Ui<Image>("Leaders", canvas, 1);
        var before = leaders.AddComponent<Before>();
        // Tapping Leaders runs TapLeaders as well as any OnMouseDown.
        clicks[leaders] = before.TapLeaders;
        var beforeText = Ui<Text>("BeforeText", canvas, 1, active: false);
        var bord = Ui<Image>("Bord", canvas, 1);
        var liders = bord.AddComponent<LidersSett>();

        // The run
        var add = Make("Add", active: false);
        var addScript = add.AddComponent<Add>();
        var addObject = Ui<Image>("AddObject", null, 1, active: false);
        var eventSystem = Make("EventSystem");
        var fon = Make("Fon").AddComponent<SpriteRenderer>();
        var lightL = Make("LightL").AddComponent<Light>();
        player = Make("Player");
        // The player starts one unit to the right of the origin.
        player.transform.position = new Vector3(1, 0, 0);
        var playerRenderer = player.AddComponent<SpriteRenderer>();
        player.AddComponent<AudioSource>();
        player.AddComponent<Collider>();
        var control = player.AddComponent<PlayerControl>();
        var doingObject = Make("PlayerDoing");
        var doing = doingObject.AddComponent<PlayerDoing>();
        // Disabled, so it gets no Start or Update until a script enables it; its Start then runs
        // at the next frame.
        doing.enabled = false;
        var rooms = Make("Rooms");
        // Four inactive level groups, each with five rooms numbered (level − 1) × 10 + i, so level
        // 3 gives Room_21 to Room_25; only the first room of each group starts active.
        for (int level = 1; level <= 4; level++)
        {
            var group = Make("Rooms_" + level, rooms, active: false);
            // Each group goes into the LevelsOther field of the same name, so LevelsOther must
            // have fields Rooms_1 to Rooms_4.
            typeof(LevelsOther).GetField(group.name).SetValue(levels, group);
            for (int i = 1; i <= 5; i++)
            {
                int number = (level - 1) * 10 + i;
                var room = Make("Room_" + number, group, active: i == 1);
                var variants = room.AddComponent<Rooms>();
                variants.Room_Naw_Save = number;
                // Three inactive variants per room, named like Room_21.1 to Room_21.3 and parented
                // to it.
                variants.Rooms_1 = Enumerable.Range(1, 3).Select(v => Make(room.name + "." + v, room, active: false)).ToArray();
                // PlayerDoing must have a public field for each of the twenty room names.
                typeof(PlayerDoing).GetField(room.name).SetValue(doing, room);
            }
        }
        // Score text, transparent at first and reading 0.
        var scoreGame = Ui<Text>("Text_ScoreGame", null, 0, words: "0");
        var black = Ui<Image>("Black", null, 0, active: false, grey: 0);

        // Game over panel
        var panelUp = Ui<Image>("PanelUp", null, 0, active: false);
        var up = Ui<Image>("Up", null, 0, active: false);
        var gameOver = Ui<Text>("GameOver", null, 0, active: false, words: "GAME OVER");
        var score = Ui<Text>("Score", null, 0, active: false, words: "SCORE");
        var scoreNum = Ui<Text>("Score_num", null, 0, active: false);
        var best = Ui<Text>("Best", null, 0, active: false, words: "BEST");
        var bestNum = Ui<Text>("Best_num", null, 0, active: false);
        var retry = Ui<Text>("Retry", null, 0, active: false, words: "RETRY");
        var rate = Ui<Text>("Rate", null, 0, active: false, words: "RATE");
        // Both buttons get a GameOverTap sharing the same Black cover; the two flags tell which
        // button is which.
        foreach (var button in new[] { retry, rate })
        {
            var tap = button.AddComponent<GameOverTap>();
            tap.Retry = button == retry;
            tap.RateGame = button == rate;
            tap.Black = black;
            tap.BlackFon = Rect(black);
        }

        // Made directly, not through Make, so it stays out of Objects.
        wall = new GameObject("Wall") { tag = "GameOver" };
        wall.AddComponent<Collider>();

        play.Add = add;
        play.BlackFon = Rect(blackFon);
        play.ObjectFon = blackFon;
        play.CanvasStart = canvas;
        play.ObjectOnPlayerDoing = doingObject;
        play.PlayUp = Rect(playButton);
        play.Text_Score = Rect(scoreGame);
        play.SoundYesRect = Rect(soundsYes);
        play.SoundNoRect = Rect(soundsNo);
        play.Exit = Rect(exitButton);
        play.BestScoreRect = Rect(bestScore);
        play.NumberLevel = Rect(numberLevel);
        play.LineNext = Rect(lineNext);
        play.LevelNaw = Rect(levelNaw);
        play.EventS = eventSystem;
        // The title Text field is the one RectTransform field of Play left to wire.
        typeof(Play).GetFields().Single(f => f.FieldType == typeof(RectTransform) && f.GetValue(play) == null).SetValue(play, Rect(title));
        Placeholders<Sprite>(play, "NumLevel_", 4);

        // Sound and Exit are wired identically.
        foreach (var menu in new[] { sound, exit })
        {
            menu.BlackFon = Rect(blackFon);
            menu.ObjectFon = blackFon;
            menu.SoundsYes = Rect(soundsYes);
            menu.SoundsNo = Rect(soundsNo);
            menu.Play = Rect(playButton);
            menu.Exit = Rect(exitButton);
            menu.BestScore = Rect(bestScore);
            menu.NumberLevel = Rect(numberLevel);
            menu.LineNext = Rect(lineNext);
            menu.LevelNaw = Rect(levelNaw);
            menu.LevelUp = Rect(levelNext);
            menu.Leaders = Rect(leaders);
        }

        levels.LevelNaw = Rect(levelNaw);
        levels.LevelNext = Rect(levelNext);
        levels.Black = Rect(black);
        levels.Fon = fon;
        levels.Player = playerRenderer;
        levels.LightL = lightL;
        Placeholders<Sprite>(levels, "Lvl_", 4);

        before.BeforeText = beforeText;
        liders.Bord = Rect(bord);
        Placeholders<Sprite>(liders, "Sprite_", 4);
        addScript.AddObject = addObject;

        control.ObjectOnPlayerDoing = doingObject;
        control.EventS = eventSystem;
        control.Text_ScoreGame = Rect(scoreGame);
        control.Obj_ScoreGame = scoreGame;
        control.PanelUp = Rect(panelUp);
        control.Obj_PanelUp = panelUp;
        control.Obj_Up = up;
        control.PanelGO = Rect(gameOver);
        control.Obj_GO = gameOver;
        control.Text_Score = Rect(score);
        control.Obj_Score = score;
        control.Text_Score_num = Rect(scoreNum);
        control.Obj_Score_num = scoreNum;
        control.Text_BestScore = Rect(best);
        control.Obj_BestScore = best;
        control.Text_BestScore_num = Rect(bestNum);
        control.Obj_BestScore_num = bestNum;
        control.Text_Retry = Rect(retry);
        control.Obj_Retry = retry;
        control.Text_Rate = Rect(rate);
        control.Obj_Rate = rate;
        // Five clips named S0 to S4; the AudioSource stub prints these names when they are played.
        control.S = Enumerable.Range(0, 5).Select(i => new AudioClip { name = "S" + i }).ToArray();

        doing.PlayerObj = player;
        doing.Rooms = rooms;
        doing.Text_ScoreGame = Rect(scoreGame);
    }
}
