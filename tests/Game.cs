// The shared helper: builds a level's objects as its scene would and runs its frames as Unity would.
global using System.Linq;
global using UnityEngine;
global using Xunit;
using System;
using System.Collections.Generic;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    public static void Level(string name)
    {
        // Static fields of the game scripts outlive a test, so each level start resets them; tests
        // run one at a time because of the assembly attribute.
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        // Only the name is set; no BuildLevel runs, so the test places every object itself.
        Application.loadedLevelName = name;
        Soundmanager.useSound = true;
        newshot.leben = 100;
        newshot.pleftammo = 48;
        newshot.gleftammo = newshot.sleftammo = newshot.granatenanzahl = newshot.minenanzahl = 0;
        newshot.hatwaffe = 2;
        Player.numberofitems = 0;
        Player.showinventary = false;
        UnityEngine.Random.seed = 1;
    }

    public static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
    {
        var obj = new GameObject(name) { tag = tag };
        obj.transform.position = new Vector3(x, y, z);
        return obj;
    }

    // Adds a component, its fields set before its Awake, as the inspector does.
    public static T With<T>(this GameObject obj, Action<T> set = null) where T : Component, new()
    {
        // While the object is inactive, AddComponent does not call Awake, so set can fill fields
        // first; SetActive(true) then wakes only scripts not yet awoken.
        obj.SetActive(false);
        T component = obj.AddComponent<T>();
        set?.Invoke(component);
        obj.SetActive(true);
        return component;
    }

    public static Transform Prefab(string name) => GameObject.Prefab(name).transform;

    // A camera 10 units behind the origin, looking at it through the screen's centre.
    public static Camera Camera()
    {
        // With the mouse at the centre, the ray runs straight along +z from z -10, since the
        // camera keeps the identity rotation.
        Mouse(Screen.width / 2, Screen.height / 2);
        return Obj("Camera", 0, 0, -10).With<Camera>();
    }

    public static void Mouse(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);

    public static void Frames(int count = 1)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// Rounding rather than truncating keeps float error from losing a frame: 0.9 / 0.02 must give
    /// 45 frames, not 44.
    /// </summary>
    public static void Seconds(float seconds) => Frames((int)Math.Round(seconds / Time.deltaTime));

    /// <summary>
    /// The buttons stay down for exactly frames frames and are released afterwards.
    /// </summary>
    public static void Hold(int frames, params string[] buttons)
    {
        Array.ForEach(buttons, b => Input.SetButton(b, true));
        Frames(frames);
        Array.ForEach(buttons, b => Input.SetButton(b, false));
    }

    public static void Press(string button) => Hold(1, button);

    /// <summary>
    /// The mouse is down for this one frame only, so OnMouseDown reaches the hovered object once.
    /// </summary>
    public static void Click()
    {
        Input.SetMouseButton(true);
        Engine.Frame();
        Input.SetMouseButton(false);
    }

    public static void Send(Component to, string message, object value = null) => to.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);

    /// <summary>
    /// The latest draw with that text wins, which is the last frame's second GUI pass.
    /// </summary>
    public static Drawn Shown(string text) => GUI.drawn.LastOrDefault(d => d.text == text);

    public static void Shows(string text) => Assert.NotNull(Shown(text));

    public static void Loaded(string level) => Assert.Equal(level, Application.loadedLevelName);

    // Clicks the middle of what the last frame drew with that text, and draws the next frame.
    public static void Tap(string text)
    {
        Rect r = Shown(text).rect;
        // GUI rects count y from the top and the mouse counts from the bottom, so the centre is
        // flipped: y = Screen.height - r.y - r.height / 2.
        Mouse(r.x + r.width / 2, Screen.height - r.y - r.height / 2);
        Click();
        // One more frame, so what the click changed is drawn.
        Engine.Frame();
    }
}

// Stands where a scene's other scripts would, keeping the messages they get.
public class Target : MonoBehaviour
{
    /// <summary>
    /// Each message with its value, in the order received.
    /// </summary>
    public readonly List<(string, object)> got = new List<(string, object)>();

    /// <summary>
    /// With no such message, FindLast gives a default tuple, so the result is null.
    /// </summary>
    public object Last(string message) => got.FindLast(g => g.Item1 == message).Item2;

    /// <summary>
    /// CallerMemberName records each handler's own name: Applydmg(2) adds ("Applydmg", 2f), the int
    /// having become a float in Receive.
    /// </summary>
    void Got(object value, [System.Runtime.CompilerServices.CallerMemberName] string message = null) => got.Add((message, value));
    void Applydmg(float value) => Got(value);
    void Applyexplo(bool value) => Got(value);
    void Applydamage() => Got(null);
    void getnr(int value) => Got(value);
    void Applyid(int value) => Got(value);
    void Applycam(Camera value) => Got(value);
    void Applymybase(Transform value) => Got(value);
    void Applyguinr(int value) => Got(value);
    void Onlyselect(bool value) => Got(value);
    void NoSelect(bool value) => Got(value);
    void GetPalla(int value) => Got(value);
    void GetHolz(int value) => Got(value);
    void GetStein(int value) => Got(value);
    void GetEisen(int value) => Got(value);
    void GetNahrung(int value) => Got(value);
    void GetRohlinge(int value) => Got(value);
    void GetBarrack(bool value) => Got(value);
    void GetForge(bool value) => Got(value);
    void GetStud(bool value) => Got(value);
    void GetSiege(bool value) => Got(value);
    void GetAcademy(bool value) => Got(value);
}
