// The start: plays Unity's part for the game's scripts. It builds the scene that Unity would load,
// registers the prefabs whose scripts the game needs, runs the first frame, then plays the player's
// input from standard input, a line at a time (README.md lists the lines).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Example
{
    /// <summary>
    /// Set once by build and read by play; the hit command takes its ball from m_menu's game view.
    /// </summary>
    public static MainMenuView m_menu;
    public static PublicView m_public;

    /// <summary>
    /// Builds the scene once, then plays each line until standard input ends; play catches a
    /// failing line, so one bad line does not stop the loop.
    /// </summary>
    public static void Main()
    {
        build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            play(line);
        }
    }

    /// <summary>
    /// The scene (objects named after the fields that hold them, without m_), the prefabs, and the
    /// first frame. What the game opens itself starts hidden.
    /// </summary>
    public static void build()
    {
        // The menu is made by hand so that its m_MainGameView can be set before fill runs; fill
        // then makes only the component fields that are still null.
        m_menu = new GameObject("MainMenuView").AddComponent<MainMenuView>();
        m_menu.m_MainGameView = (MainGameView)part(typeof(MainGameView), "MainGameView", null);
        fill(m_menu);
        m_public = (PublicView)part(typeof(PublicView), "PublicView", null);
        // fill makes only components of a field's declared type, so other scripts the game needs
        // are added by hand, here and for the plant below.
        m_public.m_sysView.gameObject.AddComponent<SysView>();
        MainGameView game = m_menu.m_MainGameView;
        game.m_trapBg.localPosition = new Vector3(0, 0, 20);
        game.m_Plant.gameObject.AddComponent<PlantView>();
        // Six images under m_missBg, missValImg1 to missValImg6, in that order in the array.
        game.m_missValImgs = Enumerable.Range(1, 6).Select(i => (Image)part(typeof(Image), "missValImg" + i, game.m_missBg)).ToArray();
        foreach (BoxView box in new[] { game.m_ballBox, game.m_ballErBox })
        {
            // Each box gets five transforms named after the box with 1 to 5 added, so a box that
            // fill named ballBox holds ballBox1 to ballBox5.
            box.m_ballObjs = Enumerable.Range(1, 5).Select(i => part(typeof(Transform), box.gameObject.name + i, box.transform).transform).ToArray();
        }

        // Hidden before the first frame, so GameObject.Find does not see them and their scripts do
        // not start until the game shows them.
        foreach (Component hidden in new Component[] { game.m_FailView, game.m_WinView, m_public.m_sysView, m_public.m_shopView, m_menu.m_sharkBtn })
        {
            hidden.gameObject.SetActive(false);
        }

        // The tiers and the endless list share ids (101 is in both A and the endless list), so a
        // path can be registered twice; register overwrites it with the same recipe.
        foreach (TrapGroupData data in AppConst.m_trapGroupIdA.Concat(AppConst.m_trapGroupIdB).Concat(AppConst.m_trapGroupIdC).Concat(AppConst.m_trapGroupRandId))
        {
            // The colour level is the id's first digit less '1', so "101" gives 0 and "302" gives
            // 2.
            int colorLv = data.m_id[0] - '1';
            // colorLv is a new local on each pass, so each recipe keeps its own level.
            Resources.register("Prefab/MainGame/TrapGroup_" + data.m_id, () => trapGroup(colorLv));
        }

        foreach (string ball in new[] { "ball_01", "ball_02" })
        {
            Resources.register("Mesh_Object/Mesh_Prefab/" + ball, () => body("ball", "Untagged", null, 0).AddComponent<BallView>().gameObject);
        }

        foreach (string trail in new[] { "Ball_Trail_Effect_01", "Explosion_Trail_01" })
        {
            Resources.register("Effect_Prefab/Prefab/" + trail, () => new GameObject().AddComponent<TrailRenderer>().gameObject);
        }

        // The tip's m_txt is made by fill inside part.
        Resources.register("Prefab/Tips", () => part(typeof(TipsDialogView), "Tips", null).gameObject);
        // run(0) still runs one frame, which starts every active script before any input arrives.
        Engine.run(0);
    }

    /// <summary>
    /// Plays one line of the player's input, then a frame; a line it can't take says so.
    /// </summary>
    public static void play(string line)
    {
        // Splitting skips repeated spaces; an empty line gives no words and falls to the default
        // case.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.Length > 0 ? words[0] : "")
            {
                case "click":
                    // "click NAME METHOD": a missing word throws, and the catch below reports it
                    // like any other failure.
                    find(words[1]).SendMessage(words[2]);
                    break;
                case "touch":
                    // "touch X Y" sets the touch point, then fires the game view's shot as a tap
                    // would.
                    Input.mousePosition = new Vector3(number(words[1]), number(words[2]), 0);
                    find("MainGameView").SendMessage("clickShot");
                    break;
                case "hit":
                    Transform balls = m_menu.m_MainGameView.m_ballBg;
                    if (balls.childCount == 0)
                    {
                        throw new InvalidOperationException("no ball in play");
                    }

                    // The last child of m_ballBg is the ball parented there most recently, so the
                    // newest ball takes the collision.
                    balls.GetChild(balls.childCount - 1).gameObject.SendMessage("OnCollisionEnter", new Collision(find(words[1]).GetComponent<Collider>()));
                    break;
                case "fall":
                    find("Plant").SendMessage("OnTriggerEnter", find(words[1]).GetComponent<Collider>());
                    break;
                // Escape is the only key taken. It is held for one frame, so GetKeyDown sees it
                // exactly once, and is then released.
                case "key" when words[1] == "escape":
                    Input.m_keys.Add(KeyCode.Escape);
                    Engine.run(0);
                    Input.m_keys.Clear();
                    break;
                case "wait":
                    // "wait SECONDS" runs its own frames and returns, so no extra frame follows.
                    Engine.run(number(words[1]));
                    return;
                case "show":
                    foreach (Component root in new Component[] { m_menu, m_menu.m_MainGameView, m_public })
                    {
                        show(root.transform, "");
                    }

                    return;
                default:
                    throw new ArgumentException("unknown input");
            }

            // Every other command ends with one frame, so whatever it started (new scripts,
            // invokes, tweens) takes a step.
            Engine.run(0);
        }
        catch (Exception e)
        {
            Console.WriteLine("can't " + line + ": " + e.Message);
        }
    }

    /// <summary>
    /// The invariant culture reads "0.5" the same whatever the machine's locale.
    /// </summary>
    private static float number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>
    /// Only active objects are found, so a button on a hidden panel can't be clicked.
    /// </summary>
    private static GameObject find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active " + name);

    /// <summary>
    /// Prints the active objects under t, each with its text, or its image's sprite and fill.
    /// </summary>
    private static void show(Transform t, string indent)
    {
        // An inactive object hides its whole subtree.
        if (!t.gameObject.activeSelf)
        {
            return;
        }

        Text text = t.GetComponent<Text>();
        Image image = t.GetComponent<Image>();
        Console.WriteLine(indent + t.gameObject.name
            + (text != null ? " \"" + text.text.Replace("\n", " ") + "\"" : "")
            + (image != null ? " [" + image.sprite?.name + "] fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : ""));
        for (int i = 0; i < t.childCount; i++)
        {
            show(t.GetChild(i), indent + "  ");
        }
    }

    /// <summary>
    /// A child object named NAME under parent with a component of the type, whose unset fields are
    /// filled the same way.
    /// </summary>
    private static Component part(Type type, string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        // Every GameObject already has its Transform, so that component is taken rather than
        // added.
        Component component = type == typeof(Transform) ? go.transform : go.AddComponent(type);
        fill(component);
        return component;
    }

    /// <summary>
    /// Fills only public instance fields of a Component type that are still null. Each new part is
    /// named after its field without m_ (m_txt becomes txt) and is filled the same way in turn.
    /// </summary>
    private static void fill(Component component)
    {
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (typeof(Component).IsAssignableFrom(field.FieldType) && field.GetValue(component) == null)
            {
                field.SetValue(component, part(field.FieldType, field.Name.Replace("m_", ""), component.transform));
            }
        }
    }

    /// <summary>
    /// A trap group: bubbles (one static), a pin bubble, a group of two bars with two pieces, a splint.
    /// </summary>
    private static GameObject trapGroup(int colorLv)
    {
        GameObject group = new GameObject();
        group.AddComponent<TrapGroupView>();
        group.AddComponent<ColorTrapView>().m_colorLv = colorLv;
        // trap1 sits to the left at x -4 and trap2 to the right at 4, held in place as static.
        body("trap1", "trap", group.transform, -4).AddComponent<TrapView>();
        body("trap2", "trap", group.transform, 4).AddComponent<TrapView>().m_isStatic = true;
        body("bump", "bump", group.transform, 0).AddComponent<TrapView>();
        // Made through part, so the bar group's own component fields are filled too.
        STrapGroupView bars = (STrapGroupView)part(typeof(STrapGroupView), "bars", group.transform);
        bars.m_trapObjs = new[] { "strap1", "strap2" }.Select(name => body(name, "strap", bars.transform, 2).AddComponent<STrapView>()).ToArray();
        // The pieces use the Rigidbody that body added, and they start hidden.
        bars.m_bodys = new[] { "piece1", "piece2" }.Select(name => body(name, "Untagged", bars.transform, 2).GetComponent<Rigidbody>()).ToArray();
        foreach (Rigidbody piece in bars.m_bodys)
        {
            piece.gameObject.SetActive(false);
        }

        foreach (STrapView bar in bars.m_trapObjs)
        {
            // Each bar points back at its group.
            bar.m_STrapGroupView = bars;
        }

        body("splint", "Untagged", group.transform, 0).AddComponent<SplintView>();
        return group;
    }

    /// <summary>
    /// Every body gets a Rigidbody, a Collider and a MeshRenderer, the components the scripts fetch
    /// with GetComponent; x is its local offset from the parent.
    /// </summary>
    private static GameObject body(string name, string tag, Transform parent, float x)
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, 0, 0);
        go.AddComponent<Rigidbody>();
        go.AddComponent<Collider>();
        go.AddComponent<MeshRenderer>();
        return go;
    }
}
