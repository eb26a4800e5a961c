using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using strange.extensions.mediation.impl;
using UnityEngine;

/// <summary>
/// Starts the game headless against the stand-in server and reads typed taps from standard input:
///   views                      the active views and the public methods a button on each can call
///   tap VIEW METHOD [ARG]      call one, then run frames until idle
///   type VIEW FIELD TEXT       set the text of the view's input field, then run frames until idle
///   objects                    the active objects with a collider and a tag: what a finger can touch in the 3D scene
///   touch OBJECT               the finger down on one frame and up on the next over the named object, then until idle
///   key NAME                   the key (a KeyCode name, e.g. Escape: the back key) down for one frame, then until idle
///   frames N | idle | quit
/// With no more input it runs until idle and exits. Debug.Log goes to standard output. The tests touch and press keys
/// through TouchObject and PressKey.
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
            try
            {
                switch (parts[0])
                {
                    case "views":
                        ListViews();
                        break;
                    case "tap":
                        Tap(parts[1], parts[2], parts.Length > 3 ? parts[3] : null);
                        EngineLoop.RunUntilIdle();
                        break;
                    case "type":
                        TypeText(parts[1], parts[2], parts.Length > 3 ? parts[3] : "");
                        EngineLoop.RunUntilIdle();
                        break;
                    case "objects":
                        foreach (var c in Touchable()) Console.WriteLine(c.gameObject.name + " [" + c.tag + "]");
                        break;
                    case "touch":
                        var target = Touchable().FirstOrDefault(c => string.Equals(c.gameObject.name, parts[1], StringComparison.OrdinalIgnoreCase));
                        if (target == null) throw new ArgumentException("no touchable object " + parts[1]);
                        TouchObject(target.gameObject);
                        EngineLoop.RunUntilIdle();
                        break;
                    case "key":
                        PressKey((KeyCode) Enum.Parse(typeof(KeyCode), parts[1], true));
                        EngineLoop.RunUntilIdle();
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
                        Console.WriteLine("commands: views | tap VIEW METHOD [ARG] | type VIEW FIELD TEXT | objects | touch OBJECT | key NAME | frames N | idle | quit");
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
        var view = ActiveViews().FirstOrDefault(v => string.Equals(v.GetType().Name, name, StringComparison.OrdinalIgnoreCase));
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

    /// <summary>
    /// A quick tap of the finger at the middle of the screen with the object (its collider) under it: the mouse button
    /// goes down on one frame and comes up on the next, and a camera ray through the finger in those frames hits it.
    /// </summary>
    public static void TouchObject(GameObject target)
    {
        Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        Physics.UnderPointer = target.GetComponent<Collider>();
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
            Physics.UnderPointer = null;
        }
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
