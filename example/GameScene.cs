/*
 * Builds a test scene for the game's scripts out of new GameObjects and then drives it. The
 * constructor resets the engine with Engine.NewScene, creates the objects and fills private
 * serialized fields by name through Set. Run and Do load Input and advance Engine.Frame. Show
 * reads components and private fields back as text. In Orbit mode only Camera and Orbit are set
 * and every other public field stays null, so Show must test Orbit first. A field name passed to
 * Set or Get that the type lacks gives a null FieldInfo and a NullReferenceException.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// The engine's part: builds the scene in code, as a scene file would, runs frames on the input
/// held, presses inspector buttons and tells what the screen would show.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Static is included so Press also finds static button methods; NonPublic lets Set and Get
    /// reach private serialized fields.
    /// </summary>
    private const BindingFlags k_Flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
    /// <summary>
    /// The player's m_FloorLayer gets the mask 1 &lt;&lt; 8 = 256, which selects this layer alone.
    /// </summary>
    private const int k_FloorLayer = 8;

    public readonly PlayerController Player;
    public readonly Camera Camera;
    public readonly Door Door;
    public readonly ChargingStation Station;
    public readonly Mob Mob;
    public readonly GameObject GameOverPanel;
    public readonly GameObject WinPanel;
    public readonly GameObject Heart;
    public readonly GameObject Bob;
    public readonly GameObject Effect;
    public readonly OrbitalCamera Orbit;

    /// <summary>
    /// Mode: Keys, Mouse, Click, Composite or Controller for the game's scene; Orbit for the
    /// orbital camera's.
    /// </summary>
    public GameScene(string mode)
    {
        // Destroys any earlier scene's objects and resets input, cursor and game time, so each
        // GameScene starts from time zero.
        Engine.NewScene();
        // Orbit mode builds only UserInput and the camera and returns early.
        if (mode == "Orbit")
        {
            new GameObject("UserInput").AddComponent<UserInput>();
            GameObject camera = new GameObject("Main Camera");
            Camera = camera.AddComponent<Camera>();
            Orbit = camera.AddComponent<OrbitalCamera>();
            Orbit.desiredYAngle = Orbit.YAngle;
            Orbit.desiredXAngle = Orbit.XAngle;
            return;
        }
        // The floor has no components; only its layer is set.
        new GameObject("Floor").layer = k_FloorLayer;
        GameObject player = new GameObject("Player");
        Player = player.AddComponent<PlayerController>();
        player.AddComponent<NavMeshAgent>();
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        // The camera is a child of the player, so it moves and turns with it, offset 0.6 left, 2
        // up and 3 behind.
        Camera = Child(player, "Main Camera", new Vector3(-0.6f, 2f, -3f), true).AddComponent<Camera>();
        Camera.transform.localEulerAngles = new Vector3(20f, 10f, 0f);
        // Parses the mode into the field's own enum type; a name that is not one of its members
        // makes Enum.Parse throw ArgumentException.
        Set(Player, "m_ControlMode", Enum.Parse(Player.GetType().GetField("m_ControlMode", k_Flags).FieldType, mode));
        Set(Player, "m_FloorLayer", (LayerMask)(1 << k_FloorLayer));
        // Two grapple points, 0.3 to each side of the player.
        Set(Player, "m_GrapplePoints", new[] { Grapple(player, -0.3f), Grapple(player, 0.3f) });

        Door = Place("Door", new Vector3(0f, 0f, 4f)).AddComponent<Door>();
        Set(Door, "m_SlideDoor1Tween", Panel(Door.gameObject, -0.5f));
        Set(Door, "m_SlideDoor2Tween", Panel(Door.gameObject, 0.5f));

        Station = Place("Station", new Vector3(5f, 0f, 0f)).AddComponent<ChargingStation>();
        // Both indicators start inactive; Show reports "charging", "empty" or "off" from which one
        // is active.
        Set(Station, "m_Indicator", Child(Station.gameObject, "Indicator", Vector3.up, false));
        Set(Station, "m_EmptyIndicator", Child(Station.gameObject, "EmptyIndicator", Vector3.up, false));

        Mob = Place("Mob", new Vector3(-5f, 0f, 0f)).AddComponent<Mob>();
        Mob.gameObject.AddComponent<NavMeshAgent>();
        Mob.gameObject.AddComponent<Animator>();

        GameObject ui = new GameObject("UI");
        UIManager manager = ui.AddComponent<UIManager>();
        // The assignment inside the call stores the same child both in UIManager's private field
        // and in the public field that Show reads.
        Set(manager, "m_GameOverPanel", GameOverPanel = Child(ui, "GameOverPanel", Vector3.zero, false));
        Set(manager, "m_WinGamePanel", WinPanel = Child(ui, "WinGamePanel", Vector3.zero, false));
        Heart = Child(ui, "Heart", Vector3.zero, true);
        // m_HeartTweener is public, so it is set directly rather than through Set.
        manager.m_HeartTweener = Heart.AddComponent<TweenPosition>();
        UIInfoBox infoBox = ui.AddComponent<UIInfoBox>();
        // Each name is both a child object and an m_-prefixed UIInfoBox field; all start inactive,
        // so the box begins hidden.
        foreach (string part in new[] { "Box", "AttackIcons", "ActivateIcon", "ChargeIcon", "DrainIcon" })
        {
            Set(infoBox, "m_" + part, Child(ui, part, Vector3.zero, false));
        }

        Bob = Place("Bob", new Vector3(8f, 1f, 8f));
        FloatBob floatBob = Bob.AddComponent<FloatBob>();
        Set(floatBob, "m_Bounds", new Vector3(0f, 0.5f, 0f));
        Set(floatBob, "m_MinSpeed", 1f);
        Set(floatBob, "m_MaxSpeed", 3f);
        Set(Bob.AddComponent<Rotation>(), "m_Speed", new Vector3(0f, 2f, 0f));

        // In this engine a ParticleSystem is alive while game time is below its duration, so
        // Sparks lasts 1 s and Smoke 2 s.
        Effect = Place("Effect", new Vector3(-8f, 0f, 8f));
        Effect.AddComponent<DestroyParticles>();
        Child(Effect, "Sparks", Vector3.zero, true).AddComponent<ParticleSystem>().duration = 1f;
        Child(Effect, "Smoke", Vector3.zero, true).AddComponent<ParticleSystem>().duration = 2f;
    }

    /// <summary>
    /// Creates a root object; with no parent, position and localPosition are the same.
    /// </summary>
    private static GameObject Place(string name, Vector3 position)
    {
        GameObject obj = new GameObject(name);
        obj.transform.position = position;
        return obj;
    }

    /// <summary>
    /// The position is local, so the child follows the parent's position and rotation; an inactive
    /// child's scripts get no Update or LateUpdate from the frame loop.
    /// </summary>
    private static GameObject Child(GameObject parent, string name, Vector3 localPosition, bool active)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = localPosition;
        child.SetActive(active);
        return child;
    }

    /// <summary>
    /// A new active child at (x, 0.8, -0.2) relative to the player, wrapped with only its transform
    /// set.
    /// </summary>
    private static PlayerController.GrapplePoint Grapple(GameObject player, float x)
    {
        return new PlayerController.GrapplePoint { transform = Child(player, "GrapplePoint", new Vector3(x, 0.8f, -0.2f), true).transform };
    }

    /// <summary>
    /// m_To triples x, so the panel at -0.5 slides out to -1.5 and the one at 0.5 to 1.5, keeping y
    /// = 1.
    /// </summary>
    private static TweenPosition Panel(GameObject door, float x)
    {
        TweenPosition tween = Child(door, "Panel", new Vector3(x, 1f, 0f), true).AddComponent<TweenPosition>();
        Set(tween, "m_From", new Vector3(x, 1f, 0f));
        Set(tween, "m_To", new Vector3(x * 3f, 1f, 0f));
        return tween;
    }

    /// <summary>
    /// The field is looked up on the runtime type; private fields declared only on a base class are
    /// not found this way, and a value of the wrong type makes SetValue throw ArgumentException.
    /// </summary>
    private static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, k_Flags).SetValue(target, value);
    }

    /// <summary>
    /// The cast unboxes, so T must match the field's type exactly, as float does for m_Capacity.
    /// </summary>
    private static T Get<T>(object target, string field)
    {
        return (T)target.GetType().GetField(field, k_Flags).GetValue(target);
    }

    /// <summary>
    /// Runs frames holding the keys, mouse buttons (Mouse0..Mouse2) and buttons named, and the
    /// axes given as Name=value ('_' stands for a space in the name).
    /// </summary>
    public void Run(int frames, params string[] held)
    {
        // Held and Axes are replaced, not added to: a name held in the previous run but left out
        // here reads as released, and GetKeyUp fires for it in the first frame.
        Input.Held.Clear();
        Input.Axes.Clear();
        foreach (string token in held)
        {
            // "Mouse_X=1.5" sets axis "Mouse X" to 1.5; a token with no '=' or more than one is
            // taken as a held name.
            string[] axis = token.Split('=');
            if (axis.Length == 2)
            {
                Input.Axes[axis[0].Replace('_', ' ')] = float.Parse(axis[1], CultureInfo.InvariantCulture);
            }
            else
            {
                Input.Held.Add(token);
            }
        }
        // The held set is the same in every frame of the run, so Down is true only in the first of
        // them.
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// Presses a [RuntimeButton] or [EditorButton] method of the first script that has it, as the
    /// inspector's button would.
    /// </summary>
    public void Press(string method, params string[] args)
    {
        // Scripts are tried in the order FindObjectsOfType gives, and the first whose type has a
        // marked method of that name wins; overloads of that name make GetMethod throw
        // AmbiguousMatchException.
        foreach (MonoBehaviour script in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            MethodInfo button = script.GetType().GetMethod(method, k_Flags);
            if (button != null && (button.IsDefined(typeof(RuntimeButtonAttribute)) || button.IsDefined(typeof(EditorButtonAttribute))))
            {
                // Each parameter takes the string at its index, converted with invariant culture,
                // so "0.5" gives 0.5f for a float; too few strings throw IndexOutOfRangeException,
                // extra ones are ignored.
                button.Invoke(script, button.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
                return;
            }
        }
        throw new ArgumentException("No inspector button named " + method);
    }

    /// <summary>
    /// One typed line: "N [held...]" runs N frames, "mouse X Y" sets the mouse position,
    /// "press Method [argument]" presses an inspector button, "win" wins the game as the level's
    /// goal would.
    /// </summary>
    public void Do(string line)
    {
        // Empty entries are dropped, so repeated spaces are harmless and a blank line does
        // nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        if (words[0] == "mouse")
        {
            // Both numbers are required; no frame runs, so scripts first see the position in the
            // next run.
            Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0f);
        }
        else if (words[0] == "win")
        {
            // Wins at once, without running a frame.
            PlayerController.WinGame();
        }
        else if (words[0] == "press")
        {
            Press(words[1], words.Skip(2).ToArray());
        }
        else
        {
            // Any other first word must be a frame count: "30 W Mouse_X=2" runs 30 frames holding
            // W with axis "Mouse X" at 2; a non-number throws FormatException.
            Run(int.Parse(words[0]), words.Skip(1).ToArray());
        }
    }

    /// <summary>
    /// What the screen would show.
    /// </summary>
    public string Show()
    {
        // The Unity-style bool test is false while Orbit is null, which is every mode but Orbit.
        if (Orbit)
        {
            return FormattableString.Invariant($"camera {Camera.transform.position} angles X {Orbit.XAngle:F1} Y {Orbit.YAngle:F1} distance {Orbit.distance:F2}");
        }
        Transform player = Player.transform;
        Animator animator = Player.GetComponent<Animator>();
        Animator mobAnimator = Mob.GetComponent<Animator>();
        GameObject indicator = Get<GameObject>(Station, "m_Indicator");
        GameObject emptyIndicator = Get<GameObject>(Station, "m_EmptyIndicator");
        StringBuilder screen = new StringBuilder();
        screen.AppendLine(FormattableString.Invariant($"player {player.position} heading {player.rotation.eulerAngles.y:F1} power {PlayerController.CurrentPower:F2} walking {animator.GetBool("Walking")} footsteps {Player.GetComponent<AudioSource>().isPlaying} cursor {Cursor.lockState}"));
        screen.AppendLine(FormattableString.Invariant($"camera local {Camera.transform.localPosition} heading {Camera.transform.localEulerAngles.y:F1}"));
        if (UIInfoBox.Showing)
        {
            UIInfoBox infoBox = UnityEngine.Object.FindObjectOfType<UIInfoBox>();
            string[] icons = { "m_AttackIcons", "m_ActivateIcon", "m_ChargeIcon", "m_DrainIcon" };
            // Only icons active themselves are listed, by object name.
            screen.AppendLine($"info box \"{UIInfoBox.Text}\" icons {string.Join(' ', icons.Select(icon => Get<GameObject>(infoBox, icon)).Where(icon => icon.activeSelf).Select(icon => icon.name))}");
        }
        screen.AppendLine($"door open {Door.OpenState} panels {string.Join(' ', Door.GetComponentsInChildren<TweenPosition>().Select(panel => panel.transform.localPosition))}");
        // When both indicators are active, "charging" wins.
        screen.AppendLine(FormattableString.Invariant($"station capacity {Get<float>(Station, "m_Capacity"):F2} indicator {(indicator.activeSelf ? "charging" : emptyIndicator.activeSelf ? "empty" : "off")}"));
        screen.AppendLine($"mob {Mob.transform.position} feeding {mobAnimator.GetBool("Feeding")} walking {mobAnimator.GetBool("Walking")}");
        screen.AppendLine($"attacked {PlayerController.Attacked} game over {GameOverPanel.activeSelf} win {WinPanel.activeSelf} heart {Heart.activeSelf}");
        screen.AppendLine($"bob {Bob.transform.position} rotation {Bob.transform.rotation.eulerAngles}");
        // Once Effect is destroyed its bool test fails and the line reads "none"; the Where
        // likewise leaves out destroyed particle systems.
        screen.AppendLine($"particles {(Effect ? string.Join(' ', Effect.transform.GetComponentsInChildren<ParticleSystem>().Where(p => p).Select(p => p.gameObject.name)) : "none")}");
        // This engine's Animator only ever adds to firedTriggers, so the list holds every trigger
        // since the scene began.
        screen.Append($"triggers {string.Join(' ', animator.firedTriggers)}");
        return screen.ToString();
    }
}
