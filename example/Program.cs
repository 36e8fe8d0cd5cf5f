// The start: no engine loads the scripts here, so this does the host's part and no more. It builds the
// "Highscorelvl" level as its scene would, clicks the builder's "Start" button and plays as a player would:
// turned toward the nearest enemy, closing in and firing at the crosshair. It prints what the screen shows now and then.
using System.Linq;
using UnityEngine;

/// <summary>
/// Creates each scene object as a GameObject with hand-set components and fields, then advances the
/// scene only through Engine.Frame. Before each frame it writes Input, and afterwards it reads the
/// results back from static state: GUI.drawn for the screen, objects tagged "Freund" and "Gegner"
/// for positions, and Application.loadedLevelName to know when to stop. The order of input matters:
/// the mouse goes down before the frame that should see the click and up after it, and later button
/// presses are toggled so that each one is new.
/// </summary>
static class Program
{
    static Transform Point(string name, float x, float z, string tag = "Untagged")
    {
        var point = new GameObject(name) { tag = tag };
        point.transform.position = new Vector3(x, 0, z);
        return point.transform;
    }

    static GameObject Prefab(string name, string tag = "Untagged")
    {
        GameObject prefab = GameObject.Prefab(name);
        prefab.tag = tag;
        return prefab;
    }

    static void Show()
    {
        // Keeps entries with text plus buttons without text, and names those buttons by width, so
        // an empty button 200 wide prints as "bar 200".
        var shown = GUI.drawn.Where(d => d.text != "" || d.kind == "Button").Select(d => d.text != "" ? d.text : "bar " + d.rect.width);
        System.Console.WriteLine($"{Time.time,6:F1}s  enemies {GameObject.FindGameObjectsWithTag("Gegner").Length,2}  screen: " + string.Join(" | ", shown));
    }

    static void Main()
    {
        // A fixed seed makes Random.value give the same sequence on every run.
        Random.seed = 7;
        newlastscore.lastlvlname = "Highscorelvl";
        Application.loadedLevelName = "Highscorelvl";
        new GameObject("Sound").AddComponent<Soundmanager>();
        new GameObject("Score").AddComponent<newlastscore>();
        // Six points ring the origin, each tagged with its own name; this array becomes the
        // soldier's wps.
        Transform[] route = { Point("sp1", 0, 30, "sp1"), Point("sp2", 25, 15, "sp2"), Point("sp3", 25, -15, "sp3"), Point("sp4", 0, -30, "sp4"), Point("sp5", -25, -15, "sp5"), Point("sp6", -25, 15, "sp6") };
        Point("Placeholder", 0, 5000, "EditorOnly");

        GameObject effect = Prefab("Effect");
        effect.AddComponent<AudioSource>();
        effect.AddComponent<Destroytime>();

        GameObject soldier = Prefab("Soldier", "Gegner");
        soldier.AddComponent<Collider>();
        // This second, 30-wide trigger sphere reports OnTriggerEnter when another object's
        // collider comes within 30 plus that collider's radius, which is 30.5 for a 0.5 collider.
        Collider sight = soldier.AddComponent<Collider>();
        sight.radius = 30;
        sight.isTrigger = true;
        soldier.AddComponent<Rigidbody>();
        soldier.AddComponent<Animation>();
        soldier.AddComponent<AudioSource>();
        newKi ki = soldier.AddComponent<newKi>();
        ki.wps = route;
        ki.schleife = true;
        ki.shotcd = 1;
        ki.waffe = ki.spwaffe = ki.weg = Point("Rifle", 0, 0);
        ki.drop = Enumerable.Repeat(Prefab("Loot").transform, 5).ToArray();
        ki.dieexplo = effect.transform;

        newLeader leader = new GameObject("Spawner").AddComponent<newLeader>();
        leader.transform.position = new Vector3(0, 0, 45);
        leader.GosP = leader.GosG = leader.Heli = soldier.transform;
        leader.hp = Prefab("Health pack").transform;
        leader.sp = Point("Pack point", 0, 10);

        // Enemies target what is tagged "Freund".
        GameObject player = Prefab("Spieler", "Freund");
        player.AddComponent<CharacterController>();
        player.AddComponent<Camera>();
        player.AddComponent<AudioSource>();
        player.AddComponent<newMove>();
        newshot gun = player.AddComponent<newshot>();
        gun.sps = Enumerable.Range(0, 7).Select(i => Point("Weapon point", 0, -500)).ToArray();
        gun.Waffe = Enumerable.Range(0, 3).Select(i => Point("Weapon", 0, -500)).ToArray();
        foreach (Transform weapon in gun.Waffe)
        {
            weapon.gameObject.AddComponent<Animation>();
        }
        gun.explo = gun.blut = gun.spark = effect.transform;

        newBaumeister builder = new GameObject("Builder") { tag = "BM" }.AddComponent<newBaumeister>();
        builder.spieler = player.transform;
        builder.sp = Point("Start", 0, 0);

        Engine.Frame();
        Show();
        // Input y counts from the bottom and GUI y from the top, so (10, 758) on a 768-high screen
        // is GUI point (10, 10), the top-left corner.
        Input.mousePosition = new Vector3(10, Screen.height - 10, 0);
        // The button is pressed before this frame and released after it, so this one frame alone
        // sees mouseDown.
        Input.SetMouseButton(true);
        Engine.Frame();
        Input.SetMouseButton(false);
        // The screen centre makes ScreenPointToRay point straight along the player's facing.
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        for (int frame = 1; frame <= 30000 && Application.loadedLevelName == "Highscorelvl"; frame++)
        {
            Transform me = GameObject.FindWithTag("Freund").transform;
            GameObject enemy = GameObject.FindGameObjectsWithTag("Gegner").OrderBy(e => Vector3.Distance(e.transform.position, me.position)).FirstOrDefault();
            // With no enemy the distance is 0, so the player neither walks nor fires.
            float distance = enemy ? Vector3.Distance(enemy.transform.position, me.position) : 0;
            if (enemy)
            {
                me.LookAt(enemy.transform);
            }
            bool near = enemy && distance < 25;
            // The player walks beyond 20 and fires under 25, so at a distance of 22 it does both.
            Input.SetAxis("Vertical", distance > 20 ? 1 : 0);
            bool empty = GUI.drawn.Any(d => d.text == "Press r to reload");
            // The button is pressed only on a 50th frame and released on the next one, so each
            // press is a fresh GetButtonDown.
            Input.SetButton("r", empty && frame % 50 == 0);
            // Alternating true and false makes each even frame a new press for GetButtonDown.
            Input.SetButton("Fire1", near && frame % 2 == 0);
            Engine.Frame();
            if (frame % 250 == 0)
            {
                Show();
            }
        }
        Engine.Frame();
        Show();
    }
}
