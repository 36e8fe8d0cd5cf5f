// The one shared helper: builds a level's objects as its scene would and drives the frames as the engine would.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    public static void Level(string name)
    {
        Engine.Reset();
        Engine.BuildLevel = null;
        PlayerPrefs.DeleteAll();
        Application.loadedLevelName = name;
        Soundmanager.useSound = true;
        newshot.leben = 100;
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

    public static void Seconds(float seconds) => Frames((int)Math.Round(seconds / Time.deltaTime));

    // Held for one frame.
    public static void Press(string button)
    {
        Input.SetButton(button, true);
        Engine.Frame();
        Input.SetButton(button, false);
    }

    public static void Click()
    {
        Input.SetMouseButton(true);
        Engine.Frame();
        Input.SetMouseButton(false);
    }

    public static Drawn Shown(string text) => GUI.drawn.LastOrDefault(d => d.text == text);

    // Clicks the middle of what the last frame drew with that text.
    public static void Tap(string text)
    {
        Rect r = Shown(text).rect;
        Mouse(r.x + r.width / 2, Screen.height - r.y - r.height / 2);
        Click();
    }
}

// Stands where a scene's other scripts would, keeping the messages they get.
public class Target : MonoBehaviour
{
    [System.NonSerialized]
    public List<(string, object)> got = new List<(string, object)>();

    public object Last(string message) => got.FindLast(g => g.Item1 == message).Item2;

    void Add(string message, object value) => got.Add((message, value));
    void Applydmg(float dmg) => Add("Applydmg", dmg);
    void Applyexplo(bool ko) => Add("Applyexplo", ko);
    void Applydamage() => Add("Applydamage", null);
    void getnr(int nr) => Add("getnr", nr);
    void Applyid(int id) => Add("Applyid", id);
    void Applycam(Camera cam) => Add("Applycam", cam);
    void Applymybase(Transform mine) => Add("Applymybase", mine);
    void Applyguinr(int nr) => Add("Applyguinr", nr);
    void Onlyselect(bool only) => Add("Onlyselect", only);
    void NoSelect(bool no) => Add("NoSelect", no);
    void GetPalla(int n) => Add("GetPalla", n);
    void GetHolz(int n) => Add("GetHolz", n);
    void GetStein(int n) => Add("GetStein", n);
    void GetEisen(int n) => Add("GetEisen", n);
    void GetNahrung(int n) => Add("GetNahrung", n);
    void GetRohlinge(int n) => Add("GetRohlinge", n);
    void GetBarrack(bool b) => Add("GetBarrack", b);
    void GetForge(bool b) => Add("GetForge", b);
    void GetStud(bool b) => Add("GetStud", b);
    void GetSiege(bool b) => Add("GetSiege", b);
    void GetAcademy(bool b) => Add("GetAcademy", b);
}
