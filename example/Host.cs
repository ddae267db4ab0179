/*
 * Drives the game from text commands and prints what a player would see. The constructor resets
 * Engine, points the save path at the given folder, builds the Scene and steps thirty frames,
 * keeping everything printed meanwhile in Opening. Run parses one line, acts on it, steps one
 * frame and returns the captured output followed by a text picture of the screen. Screen walks the
 * top bar and every enabled window, flattening their texts, sprites and buttons, then adds a Field
 * line about the wood, stuck knives, apples and vulcans. Hit makes the contacts that physics would
 * otherwise make, by sending the knife in the air the matching message.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using SYSAZA.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part, which in Unity the player does: it steps the frames, passes the taps, keys and clicks
/// in, stands in for the physics' contacts, and prints the screen.
/// </summary>
public class Host
{
    public Scene scene;
    /// <summary>
    /// Set by the quit command or once Engine.quit turns on, and never cleared; Program stops
    /// reading lines when it is true.
    /// </summary>
    public bool quit;

    public Host(string saveFolder)
    {
        Engine.Reset();
        // Set before the Scene is built, so anything read or written during the start frames
        // already uses this folder.
        Application.persistentDataPath = saveFolder;
        TextWriter output = Console.Out;
        StringWriter start = new StringWriter();
        // The game prints to Console, so output is redirected here to gather the start-up text
        // into Opening; the real writer is put back afterwards.
        Console.SetOut(start);
        scene = new Scene();
        // The opening screen shows the state after these thirty frames, not the state right after
        // construction.
        for (int i = 0; i < 30; i++)
            Engine.Step();
        Console.SetOut(output);
        Opening = start.ToString() + Screen();
    }

    /// <summary>What the start printed, then the screen.</summary>
    public string Opening { get; }

    /// <summary>Runs one command and one frame; returns what the game printed, then the screen.</summary>
    public string Run(string line)
    {
        TextWriter output = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        // The finally puts the real writer back even when parsing throws, for example int.Parse on
        // "click Play x"; the exception still leaves Run.
        try
        {
            // Trim and RemoveEmptyEntries make "  click  Pack  2 " give the words click, Pack and
            // 2; an empty line gives no words and so the help text.
            Command(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
            // Each command gets exactly one frame after it; wait steps its other frames itself.
            Engine.Step();
        }
        finally
        {
            Console.SetOut(output);
        }
        quit = quit || Engine.quit;
        // Once the engine quits, no screen is drawn.
        if (Engine.quit)
            return printed + "The game quits.\n";
        return printed + Screen();
    }

    void Command(string[] words)
    {
        // Missing words become "" instead of throwing, so "key" alone reaches Enum.Parse with "".
        string verb = words.Length > 0 ? words[0] : "";
        string argument = words.Length > 1 ? words[1] : "";
        // The optional third word picks among buttons with the same name, counting from 0; for
        // example the Shop and Bank windows each have a Close button.
        if (verb == "click")
            Click(argument, words.Length > 2 ? int.Parse(words[2]) : 0);
        else if (verb == "tap")
            Engine.PressPointer();
        else if (verb == "key")
            Engine.PressKey(Enum.Parse<KeyCode>(argument));
        else if (verb == "hit")
            Hit(argument);
        else if (verb == "wait")
            Wait(double.Parse(argument, CultureInfo.InvariantCulture));
        else if (verb == "quit")
            quit = true;
        else
            Console.WriteLine("commands: click NAME [N], tap, key H, hit circle|knife|apple|vulcan, wait S, quit");
    }

    void Click(string name, int index)
    {
        // Buttons are gathered from the top bar first and then from each shown window, so the
        // index follows that order.
        List<Button> shown = new List<Button>();
        foreach (Transform part in ShownParts())
        {
            foreach (Button button in part.GetComponentsInChildren<Button>())
            {
                // "(Clone)" is removed so buttons of instantiated prefabs match their prefab
                // names, such as "Knife(Clone)" matching "Knife".
                if (button.gameObject.name.Replace("(Clone)", "") == name)
                    shown.Add(button);
            }
        }
        if (index >= shown.Count)
            Console.WriteLine("no button " + name + " " + index + " on the screen");
        else if (!shown[index].interactable)
            Console.WriteLine(name + " is off");
        else
            shown[index].onClick.Invoke();
    }

    /// <summary>The flying knife meets the wood, a stuck knife, an apple or a vulcan of the level.</summary>
    void Hit(string what)
    {
        // A flying knife is one in the buffer that is not stuck (events false) and has a
        // Rigidbody2D; if several match, the last one is used.
        Knife flying = null;
        foreach (GameObject thrown in scene.knifeControl.listKnifeBuffer)
        {
            if (thrown && !thrown.GetComponent<Knife>().events && thrown.GetComponent<Knife>().localRig)
                flying = thrown.GetComponent<Knife>();
        }
        GameObject level = scene.knifeControl.currentLevelObj;
        if (!flying || !level)
        {
            Console.WriteLine("no knife in the air");
            return;
        }
        Transform target = null;
        if (what == "circle")
            target = level.GetComponent<DataLevel>().mainLevel.transform;
        // For "knife", the last stuck knife found under the level becomes the target.
        foreach (Knife knife in level.GetComponentsInChildren<Knife>())
        {
            if (what == "knife" && knife.events)
                target = knife.transform;
        }
        foreach (Collider2D collider in level.GetComponentsInChildren<Collider2D>())
        {
            // && binds tighter than ||, so the test reads: the collider is enabled, and it is
            // either an apple asked for by tag Money or a vulcan asked for by tag Vulcan; the last
            // match wins.
            if (collider.enabled && (what == "apple" && collider.tag == "Money" || what == "vulcan" && collider.tag == "Vulcan"))
                target = collider.transform;
        }
        if (!target)
        {
            Console.WriteLine("no " + what + " to hit");
            return;
        }
        // Apples and vulcans are met as triggers, with the target's Collider2D as argument; the
        // wood and stuck knives are met as collisions.
        if (what == "apple" || what == "vulcan")
        {
            flying.gameObject.SendMessage("OnTriggerEnter2D", target.GetComponent<Collider2D>());
            return;
        }
        // A collision with a single contact, placed at the target's position, stands in for what
        // the physics would report.
        Collision2D collision = new Collision2D();
        collision.transform = target;
        collision.contacts = new ContactPoint2D[] { new ContactPoint2D() };
        collision.contacts[0].point = target.position;
        flying.gameObject.SendMessage("OnCollisionEnter2D", collision);
    }

    /// <summary>Frames for that many seconds of game time, in real time, as the timers run on the wall clock.</summary>
    void Wait(double seconds)
    {
        Stopwatch watch = Stopwatch.StartNew();
        // One frame fewer than seconds times 60, because Run steps one more afterwards; "wait 2"
        // gives 119 here plus 1, so 120 frames. For "wait 0" the bound is -1 and no frame runs.
        for (int i = 0; i < (int)Math.Round(seconds * 60) - 1; i++)
            Engine.Step();
        // The wall-clock timers only move with real time, so any time the frames did not use is
        // slept; for example, 2 seconds with 300 ms spent stepping sleeps 1700 ms.
        int left = (int)(seconds * 1000 - watch.ElapsedMilliseconds);
        if (left > 0)
            Thread.Sleep(left);
    }

    /// <summary>The top bar and each shown window.</summary>
    List<Transform> ShownParts()
    {
        // The top bar is always listed. A window counts only if it is active in the hierarchy and
        // its Animator's Enable bool is set, so an active window animated off is left out.
        List<Transform> parts = new List<Transform> { scene.topBar };
        foreach (WindowControl window in scene.coreMainMenu.ListWindow)
        {
            if (window && window.gameObject.activeInHierarchy && window.GetComponent<Animator>().GetBool("Enable"))
                parts.Add(window.transform);
        }
        return parts;
    }

    public string Screen()
    {
        // One line per shown part, "Name: items", followed by the Field line.
        string screen = "";
        foreach (Transform part in ShownParts())
        {
            List<string> items = new List<string>();
            for (int i = 0; i < part.childCount; i++)
                Describe(part.GetChild(i), items);
            screen += (part == scene.topBar ? "Top" : part.gameObject.name.Replace("(Clone)", "")) + ": " + Join(items) + "\n";
        }
        return screen + Field() + "\n";
    }

    /// <summary>
    /// Walks depth-first and adds an item for each text, sprite and button, in that order for a
    /// single object.
    /// </summary>
    void Describe(Transform part, List<string> items)
    {
        GameObject gameObject = part.gameObject;
        string name = gameObject.name.Replace("(Clone)", "");
        // activeSelf is checked before the recursion, so an inactive object hides its whole
        // subtree.
        if (!gameObject.activeSelf)
            return;
        TextMeshProUGUI text = gameObject.GetComponent<TextMeshProUGUI>();
        Image image = gameObject.GetComponent<Image>();
        Button button = gameObject.GetComponent<Button>();
        if (text && text.enabled)
            items.Add(name + ": " + text.text);
        // Images without a sprite add nothing. A colour other than white, such as the grey of an
        // unaffordable shop row, is shown as "dim".
        if (image && image.enabled && image.sprite)
            items.Add(name + "(" + image.sprite.name + (image.color.Equals(Color.white) ? "" : ", dim") + ")");
        if (button)
            items.Add("[" + name + (button.interactable ? "" : " off") + "]");
        for (int i = 0; i < part.childCount; i++)
            Describe(part.GetChild(i), items);
    }

    /// <summary>Items joined, a run of equal ones written once with its count.</summary>
    static string Join(List<string> items)
    {
        string joined = "";
        for (int i = 0; i < items.Count; i++)
        {
            int count = 1;
            while (i + 1 < items.Count && items[i + 1] == items[i])
            {
                count++;
                i++;
            }
            joined += (joined == "" ? "" : "  ") + items[i] + (count > 1 ? " x" + count : "");
        }
        return joined;
    }

    string Field()
    {
        KnifeControl knifeControl = scene.knifeControl;
        string knife = "skin " + knifeControl.currentSkin.GetComponent<SpriteRenderer>().sprite.name + (knifeControl.knifeObject.gameObject.activeSelf ? ", knife held" : "");
        GameObject level = knifeControl.currentLevelObj;
        // With no level loaded, only the skin and held state are shown.
        if (!level)
            return "Field: " + knife;
        int stuck = 0;
        // Stuck knives are the ones with events set, the same test Hit uses.
        foreach (Knife stuckKnife in level.GetComponentsInChildren<Knife>())
        {
            if (stuckKnife.events)
                stuck++;
        }
        foreach (GameObject thrown in knifeControl.listKnifeBuffer)
        {
            // Each flying knife appends its own ", one in the air".
            if (thrown && !thrown.GetComponent<Knife>().events && thrown.GetComponent<Knife>().localRig)
                knife += ", one in the air";
        }
        int apples = 0;
        int vulcans = 0;
        foreach (Collider2D collider in level.GetComponentsInChildren<Collider2D>())
        {
            // Apples count only while their collider is enabled, while vulcans are counted by tag
            // whatever their collider's state.
            if (collider.enabled && collider.tag == "Money")
                apples++;
            if (collider.tag == "Vulcan")
                vulcans++;
        }
        string name = level.name.Replace("(Clone)", "");
        // The wood being inactive is what marks the level as broken.
        if (!level.GetComponent<DataLevel>().mainLevel.activeSelf)
            name += " (broken)";
        // The angle is rounded before taking it mod 360, so 359.6 becomes 360 and is shown as 0.
        return "Field: " + name + " at " + Math.Round(knifeControl.circleObject.transform.eulerAngles.z) % 360 + " deg, "
            + stuck + " knives stuck" + (apples > 0 ? ", apples " + apples : "") + (vulcans > 0 ? ", vulcans " + vulcans : "") + "; " + knife;
    }
}
