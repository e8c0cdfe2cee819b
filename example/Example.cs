// The start: builds the scene as Unity's would hold it, runs frames as the engine does, and
// turns taps typed on standard input, one a line, into the calls the buttons make.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using static UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager;

// Every object is made before the first frame, so each behaviour's Awake runs inside AddComponent
// and its Start runs in the first Frames(1); the help panel's state is printed right after that.
// Each input line is then matched on its first word. The for loop's step runs one more frame after
// every line, whether the tap is known or not. When input ends, Engine.Quit sends
// OnApplicationQuit to the behaviours.
Directory.CreateDirectory("/storage/emulated/0/DCIM/Camera/");
new GameObject("EasyAR").AddComponent<EasyAR.EasyARBehaviour>().Key = "===PLEASE ENTER YOUR KEY HERE===";
new GameObject("Ads") { tag = "Ads" }.AddComponent<Ads>().android = "ca-app-pub-3940256099942544/1033173712";
var image = new GameObject("ButtonRec").AddComponent<UnityEngine.UI.Image>();
var slam = new GameObject("HelloARSLAM").AddComponent<EasyARSample.HelloARSLAM>();
slam.buttonRec = image.gameObject;
slam.cameraOn = new Sprite { name = "cameraOn" };
slam.cameraOff = new Sprite { name = "cameraOff" };
var howTo = new GameObject("HowTo").AddComponent<HowTo>();
howTo.go = new GameObject("HelpPanel");
var saveScreen = new GameObject("SaveScreen").AddComponent<SaveScreen>();
var body = new GameObject("Car").AddComponent<Rigidbody>();
var car = body.gameObject.AddComponent<Car_tracker>();
string[] tags = { "Ball", "Sleep", "Respawn" };
// These three tagged objects are the ones the switch command lists, for as long as they can still
// be found by tag.
foreach (var tag in tags) new GameObject(tag) { tag = tag };

void Frames(float count) { for (var i = 0; i < count; i++) Engine.Frame(); }
void Say(string what) => Console.WriteLine(what);

Frames(1);
Say("help panel shown: " + howTo.go.activeInHierarchy);
for (string line; (line = Console.ReadLine()) != null; Frames(1))
{
    // An empty word is appended so that w[0] exists even on a blank line; with it, "drive 0 1 50"
    // has five words and "wait 2" has three, which is what the length checks below require.
    var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
    if (w[0] == "switch")
    {
        slam.OnSwitch();
        Say($"button {image.sprite.name}; tagged left: {string.Join(" ", tags.Where(t => GameObject.FindGameObjectWithTag(t)))}");
    }
    else if (w[0] == "shot")
    {
        saveScreen.CaptureShot();
        saveScreen.ShowToast();
    }
    else if (w[0] == "help")
    {
        howTo.showPanel();
        Say("help panel shown: " + howTo.go.activeInHierarchy);
    }
    else if (w[0] == "drive" && w.Length == 5 && float.TryParse(w[1], out var h) && float.TryParse(w[2], out var v) && int.TryParse(w[3], out var n))
    {
        SetAxis("Horizontal", h);
        SetAxis("Vertical", v);
        Frames(n);
        // Zeroing the axes releases the joystick after the n frames, so the car is no longer
        // steered or driven during later commands.
        SetAxis("Horizontal", 0);
        SetAxis("Vertical", 0);
        Say($"car heading {car.transform.rotation.eulerAngles.y:F1}, speed {car.speed:F3}, velocity {body.velocity}");
    }
    else if (w[0] == "wait" && w.Length == 3 && float.TryParse(w[1], out var s))
        Frames(s / Engine.fixedDeltaTime);
    else
        Say("unknown tap: " + line);
}
Engine.Quit();
