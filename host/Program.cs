using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Project.Entity.Level;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Starts the game headless against the stand-in server and reads typed taps from standard input:
///   views                      the active views and the public methods a button on each can call
///   tap VIEW METHOD [ARG]      call one (VIEW: a view's type, or its object's name where one type stands more than once)
///   type VIEW FIELD TEXT       set the text of the view's input field (VIEW as for tap)
///   objects                    the active objects with a collider and a tag: what a finger can touch in the 3D scene
///   touch OBJECT               the finger down on one frame and up on the next over the named object
///   touch X Z                  the same at the point (X, 0, Z) of the ground, as the main camera shows it
///   drag FROM X Z | drag FROM TO   press on FROM (a HUD slot or a touchable object), move the finger over frames to
///                              the ground point or the object TO, hold there a moment, release
///   joystick NAME X Y          hold the named on-screen stick at (X, Y) (each -1..1; 0 0 lets it go)
///   key NAME                   the key (a KeyCode name, e.g. Escape: the back key) down for one frame
///   frames N | idle | quit
/// After each command the game runs until idle; in a level (where the squad's sensors never let it go idle) it runs at
/// most LevelSeconds of game time; `frames N` runs more. With no more input it runs until idle and exits. Debug.Log
/// goes to standard output. The tests give the same input through TouchObject, TouchGround, Drag, HoldJoystick,
/// PressKey and Settle.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Console.WriteLine("game server: " + GameBoot.StartServer());
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => Debug.Log("Scene loaded: " + scene.name);
        GameBoot.Boot();
        EngineLoop.RunUntilIdle();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var parts = line.Trim().Split(new[] {' '}, 4, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) continue;
            var words = line.Trim().Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (parts[0])
                {
                    case "views":
                        ListViews();
                        break;
                    case "tap":
                        Tap(parts[1], parts[2], parts.Length > 3 ? parts[3] : null);
                        Settle();
                        break;
                    case "type":
                        TypeText(parts[1], parts[2], parts.Length > 3 ? parts[3] : "");
                        Settle();
                        break;
                    case "objects":
                        foreach (var c in Touchable()) Console.WriteLine(c.gameObject.name + " [" + c.tag + "]");
                        break;
                    case "touch":
                        if (words.Length > 2) TouchGround(Number(words[1]), Number(words[2]));
                        else TouchObject(FindTouchable(words[1]).gameObject);
                        Settle();
                        break;
                    case "drag":
                        if (words.Length > 3) Drag(FindObject(words[1]), new Vector3(Number(words[2]), 0f, Number(words[3])));
                        else Drag(FindObject(words[1]), FindTouchable(words[2]));
                        Settle();
                        break;
                    case "joystick":
                        HoldJoystick(words[1], Number(words[2]), Number(words[3]));
                        Settle();
                        break;
                    case "key":
                        PressKey((KeyCode) Enum.Parse(typeof(KeyCode), parts[1], true));
                        Settle();
                        break;
                    case "frames":
                        EngineLoop.RunFrames(int.Parse(parts[1]));
                        break;
                    case "idle":
                        EngineLoop.RunUntilIdle();
                        break;
                    case "quit":
                        return;
                    default:
                        Console.WriteLine("commands: views | tap VIEW METHOD [ARG] | type VIEW FIELD TEXT | objects | touch OBJECT | touch X Z | drag FROM X Z | drag FROM TO | joystick NAME X Y | key NAME | frames N | idle | quit");
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
        EngineLoop.RunUntilIdle();
    }

    private static IEnumerable<View> ActiveViews()
    {
        return UnityEngine.Object.FindObjectsOfType<View>().Where(v => v.isActiveAndEnabled);
    }

    private static View FindView(string name)
    {
        var view = ActiveViews().FirstOrDefault(v => string.Equals(v.GetType().Name, name, StringComparison.OrdinalIgnoreCase))
                   ?? ActiveViews().FirstOrDefault(v => string.Equals(v.gameObject.name, name, StringComparison.OrdinalIgnoreCase));
        if (view == null) throw new ArgumentException("no active view " + name);
        return view;
    }

    /// <summary>
    /// Public void methods of the view's own classes taking no argument or one plain value: what a
    /// button's onClick can be wired to.
    /// </summary>
    private static IEnumerable<MethodInfo> ButtonMethods(Type type)
    {
        return type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .Where(m => !m.IsSpecialName && m.ReturnType == typeof(void)
                        && typeof(View).IsAssignableFrom(m.DeclaringType) && m.DeclaringType != typeof(View) && m.DeclaringType != typeof(EventView)
                        && m.GetParameters().Length <= 1 && m.GetParameters().All(p => IsPlain(p.ParameterType)));
    }

    private static bool IsPlain(Type t)
    {
        return t.IsPrimitive || t.IsEnum || t == typeof(string);
    }

    private static IEnumerable<Collider> Touchable()
    {
        return UnityEngine.Object.FindObjectsOfType<Collider>().Where(c => c.enabled && !c.CompareTag("Untagged"));
    }

    /// <summary>Game time that a command runs at most in a level, where the squad's sensors never let the game go idle.</summary>
    public static float LevelSeconds = 3f;

    /// <summary>Frames in which a dragging finger travels, and then rests on its target before it lifts.</summary>
    public const int DragFrames = 10, DragRestFrames = 6;

    private static bool InLevel()
    {
        return LevelCamera.main != null && LevelCamera.main.isActiveAndEnabled;
    }

    /// <summary>
    /// Runs frames until nothing waits; in a level at most LevelSeconds of game time, and then on until no request is in
    /// flight, so that a request the command sent is answered before the next command (as a device gets it in a frame).
    /// </summary>
    public static bool Settle()
    {
        var idle = EngineLoop.RunUntilIdle(InLevel() ? (int) Math.Ceiling(LevelSeconds / EngineLoop.FrameTime) : 3000);
        while (!idle && EngineLoop.RequestInFlight()) EngineLoop.RunFrame();
        return idle;
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    private static Collider FindTouchable(string name)
    {
        var target = Touchable().FirstOrDefault(c => string.Equals(c.gameObject.name, name, StringComparison.OrdinalIgnoreCase));
        if (target == null) throw new ArgumentException("no touchable object " + name);
        return target;
    }

    /// <summary>A touchable object, or an active object that takes pointer events (a HUD slot), by name.</summary>
    private static GameObject FindObject(string name)
    {
        var touchable = Touchable().FirstOrDefault(c => string.Equals(c.gameObject.name, name, StringComparison.OrdinalIgnoreCase));
        if (touchable != null) return touchable.gameObject;
        var handler = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()
            .FirstOrDefault(b => b is IEventSystemHandler && b.isActiveAndEnabled && string.Equals(b.gameObject.name, name, StringComparison.OrdinalIgnoreCase));
        if (handler == null) throw new ArgumentException("no object " + name + " to press");
        return handler.gameObject;
    }

    /// <summary>Where the main camera shows a point of the world on the screen.</summary>
    private static Vector3 ScreenPoint(Vector3 world)
    {
        var camera = Camera.main;
        if (camera == null) throw new InvalidOperationException("no camera shows the world");
        var p = camera.WorldToScreenPoint(world);
        return new Vector3(p.x, p.y, 0f);
    }

    /// <summary>The finger down on one frame and up on the next at the current pointer position.</summary>
    private static void QuickTap()
    {
        try
        {
            Input.MouseDown = true;
            EngineLoop.RunFrame();
            Input.MouseDown = false;
            Input.MouseUp = true;
            EngineLoop.RunFrame();
        }
        finally
        {
            Input.MouseDown = Input.MouseUp = false;
        }
    }

    /// <summary>
    /// A quick tap of the finger with the object (its collider) under it: the mouse button goes down on one frame and
    /// comes up on the next, and a camera ray through the finger in those frames hits it. In a level the finger is
    /// where the camera shows the object; elsewhere at the middle of the screen.
    /// </summary>
    public static void TouchObject(GameObject target)
    {
        var collider = target.GetComponent<Collider>();
        Input.mousePosition = InLevel() ? ScreenPoint(collider.bounds.center) : new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        Physics.UnderPointer = collider;
        try { QuickTap(); }
        finally { Physics.UnderPointer = null; }
    }

    /// <summary>A quick tap of the finger where the main camera shows the ground point (x, 0, z).</summary>
    public static void TouchGround(float x, float z)
    {
        Input.mousePosition = ScreenPoint(new Vector3(x, 0f, z));
        QuickTap();
    }

    /// <summary>A drag from the object onto the ground point (x, 0, z).</summary>
    public static void Drag(GameObject from, Vector3 groundPoint)
    {
        DragTo(from, ScreenPoint(groundPoint));
    }

    /// <summary>A drag from the object onto where the main camera shows another object now.</summary>
    public static void Drag(GameObject from, Collider to)
    {
        DragTo(from, ScreenPoint(to.bounds.center));
    }

    /// <summary>
    /// The finger presses on the object, travels over DragFrames frames to the end point, rests there DragRestFrames
    /// frames and lifts. A HUD slot is under the finger as it goes down and takes the pointer events the event system
    /// would send it (down, begin drag, drag, end drag, up); a 3D object is pressed where the main camera shows it.
    /// Otherwise what is under the finger is what the camera's ray meets.
    /// </summary>
    private static void DragTo(GameObject from, Vector3 end)
    {
        var handlers = from.GetComponents<MonoBehaviour>().OfType<IEventSystemHandler>().ToArray();
        var ui = handlers.Length > 0;
        var start = ui ? new Vector3(from.transform.position.x, from.transform.position.y, 0f) : ScreenPoint(from.GetComponent<Collider>().bounds.center);
        var data = new PointerEventData(EventSystem.current)
        {
            position = start, pressPosition = start, button = PointerEventData.InputButton.Left, pointerPress = from, pointerDrag = from
        };
        try
        {
            Input.mousePosition = start;
            EventSystem.UnderPointer = ui ? from : null;
            Input.MouseDown = true;
            Send<IPointerDownHandler>(handlers, h => h.OnPointerDown(data));
            var pressed = Time.unscaledTime;
            var clock = System.Diagnostics.Stopwatch.StartNew();
            EngineLoop.RunFrame();
            Input.MouseDown = false;
            Input.MouseHeld = true;
            EventSystem.UnderPointer = null;
            for (var i = 1; i <= DragFrames + DragRestFrames; i++)
            {
                var position = Vector3.Lerp(start, end, Math.Min(1f, i / (float) DragFrames));
                data.delta = position - Input.mousePosition;
                data.position = Input.mousePosition = position;
                if (i == 1)
                {
                    data.dragging = true;
                    Send<IBeginDragHandler>(handlers, h => h.OnBeginDrag(data));
                }
                Send<IDragHandler>(handlers, h => h.OnDrag(data));
                EngineLoop.RunFrame();
            }
            // A HUD slot times the press on the wall clock (a short one is a tap): the finger stays down as long in real
            // time as it did in game time.
            var wait = TimeSpan.FromSeconds(Time.unscaledTime - pressed) - clock.Elapsed;
            if (wait > TimeSpan.Zero) System.Threading.Thread.Sleep(wait);
            Input.MouseHeld = false;
            Input.MouseUp = true;
            data.dragging = false;
            Send<IEndDragHandler>(handlers, h => h.OnEndDrag(data));
            Send<IPointerUpHandler>(handlers, h => h.OnPointerUp(data));
            EngineLoop.RunFrame();
        }
        finally
        {
            Input.MouseDown = Input.MouseHeld = Input.MouseUp = false;
            EventSystem.UnderPointer = null;
        }
    }

    /// <summary>An event to each handler of its kind, as the event system sends it: an exception is logged.</summary>
    private static void Send<T>(IEnumerable<IEventSystemHandler> handlers, Action<T> call) where T : IEventSystemHandler
    {
        foreach (var handler in handlers.OfType<T>())
        {
            try { call(handler); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    /// <summary>Holds the on-screen stick (by its object's name or one of its axis names) at (x, y); 0, 0 lets it go.</summary>
    public static void HoldJoystick(string name, float x, float y)
    {
        var stick = UnityEngine.Object.FindObjectsOfType<ETCJoystick>().FirstOrDefault(j => j.isActiveAndEnabled &&
            (string.Equals(j.gameObject.name, name, StringComparison.OrdinalIgnoreCase) || j.axisNameX == name || j.axisNameY == name));
        if (stick == null) throw new ArgumentException("no joystick " + name);
        stick.axisValue = new Vector2(x, y);
    }

    /// <summary>The key (Escape: the Android back key) down for one frame.</summary>
    public static void PressKey(KeyCode key)
    {
        Input.KeyPressed = key;
        try { EngineLoop.RunFrame(); }
        finally { Input.KeyPressed = KeyCode.None; }
    }

    private static void ListViews()
    {
        foreach (var view in ActiveViews())
        {
            var methods = ButtonMethods(view.GetType())
                .Select(m => m.Name + (m.GetParameters().Length == 1 ? "(" + m.GetParameters()[0].ParameterType.Name + ")" : ""));
            Console.WriteLine(view.GetType().Name + " [" + view.gameObject.name + "]: " + string.Join(", ", methods));
        }
    }

    private static void Tap(string viewName, string methodName, string arg)
    {
        var view = FindView(viewName);
        var method = ButtonMethods(view.GetType()).FirstOrDefault(m => string.Equals(m.Name, methodName, StringComparison.OrdinalIgnoreCase)
                                                                      && m.GetParameters().Length == (arg == null ? 0 : 1));
        if (method == null) throw new ArgumentException("no method " + methodName + " on " + viewName);
        var args = arg == null ? null : new[] {Convert(arg, method.GetParameters()[0].ParameterType)};
        method.Invoke(view, args);
    }

    private static object Convert(string text, Type type)
    {
        if (type.IsEnum) return Enum.Parse(type, text, true);
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Sets the text of the view's field (an input field, or a string field).
    /// </summary>
    private static void TypeText(string viewName, string fieldName, string text)
    {
        var view = FindView(viewName);
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase;
        var field = view.GetType().GetField(fieldName, flags);
        var property = field == null ? view.GetType().GetProperty(fieldName, flags) : null;
        if (field == null && property == null) throw new ArgumentException("no field " + fieldName + " on " + viewName);
        var type = field != null ? field.FieldType : property.PropertyType;
        if (type == typeof(string))
        {
            if (field != null) field.SetValue(view, text);
            else property.SetValue(view, text);
            return;
        }
        var input = field != null ? field.GetValue(view) : property.GetValue(view);
        var textProperty = input == null ? null : input.GetType().GetProperty("text");
        if (textProperty == null) throw new ArgumentException(fieldName + " on " + viewName + " has no text");
        textProperty.SetValue(input, text);
    }
}
