/*
 * Each test starts from an empty scene, no saved preferences and freshly captured console output,
 * then drives behaviours through Engine.Frame and checks their state or what they logged. The
 * engine clock, the scene list, the input axes and the preferences file are static or on disk and
 * so shared between tests, which is why the tests run one at a time. The input axes are not reset
 * here, so a test that reads them sets them itself.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using static UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job, each in a new scene run by the engine stand-in, with the log read back.
public class JobTests
{
    readonly StringWriter log = new();

    public JobTests()
    {
        Engine.Clear();
        // This keeps a preference saved by an earlier test or run from carrying over into this
        // one.
        PlayerPrefs.DeleteAll();
        Console.SetOut(log);
    }

    static T Add<T>() where T : Component, new() => new GameObject(typeof(T).Name).AddComponent<T>();

    static void Frames(int count)
    {
        for (var i = 0; i < count; i++) Engine.Frame();
    }

    static HowTo StartHowTo()
    {
        var howTo = Add<HowTo>();
        howTo.go = new GameObject("panel");
        Frames(1);
        return howTo;
    }

    /// <summary>
    /// Counts the "Interstitial ad shown" lines that the ad stub writes to the captured output.
    /// </summary>
    int AdsShown() => Regex.Matches(log.ToString(), "ad shown").Count;

    [Fact]
    public void HelpPanelShowsOnFirstStartOnly()
    {
        Assert.True(StartHowTo().go.activeInHierarchy);
        // Quit sends OnApplicationQuit, and Clear empties the scene but leaves the preferences
        // file, so the second StartHowTo behaves as a later start of the app.
        Engine.Quit();
        Engine.Clear();
        Assert.False(StartHowTo().go.activeInHierarchy);
    }

    [Fact]
    public void HelpButtonTogglesPanel()
    {
        var howTo = StartHowTo();
        howTo.showPanel();
        Assert.False(howTo.go.activeInHierarchy);
        howTo.showPanel();
        Assert.True(howTo.go.activeInHierarchy);
    }

    [Fact]
    public void ScreenshotIsSavedAsPngInGalleryAndScanned()
    {
        Directory.CreateDirectory("/storage/emulated/0/DCIM/Camera/");
        var saveScreen = Add<SaveScreen>();
        Frames(1);
        saveScreen.CaptureShot();
        // The saved path is taken from the scanfile call logged by the Java-class stub; the name
        // is AR_SCREEN_ followed by five runs of digits joined by hyphens, ending in .png.
        var path = Regex.Match(log.ToString(), @"scanfile\((/storage/emulated/0/DCIM/Camera/AR_SCREEN_(\d+-){4}\d+\.png)\)").Groups[1].Value;
        var bytes = File.ReadAllBytes(path);
        File.Delete(path);
        // A PNG file starts with byte 0x89 followed by the letters PNG, so bytes 1 to 3 are
        // checked.
        Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(bytes, 1, 3));
    }

    [Fact]
    public void ToastSaysScreenshotSaved()
    {
        var saveScreen = Add<SaveScreen>();
        Frames(1);
        saveScreen.ShowToast();
        Assert.Contains("ToastPlugin.show(Screenshot saved!)", log.ToString());
    }

    [Fact]
    public void SaveToGalleryEncodesByNameAndRejectsMissingArguments()
    {
        var dir = Directory.CreateTempSubdirectory().FullName + "/";
        var image = new Texture2D(4, 4, TextureFormat.RGB24, false);
        SaveScreen.SaveToGallery(image, dir, "a.jpg");
        SaveScreen.SaveToGallery(image, dir, "b");
        // A JPEG starts with 0xFF and a PNG with 0x89: a .jpg name gives a JPEG, and a name with
        // no extension is saved with .png appended.
        Assert.Equal(0xFF, File.ReadAllBytes(dir + "a.jpg")[0]);
        Assert.Equal(0x89, File.ReadAllBytes(dir + "b.png")[0]);
        Directory.Delete(dir, true);
        // These calls run after the folder is deleted, so each ArgumentException has to come from
        // an argument check and not from writing a file.
        Assert.Throws<ArgumentException>(() => SaveScreen.SaveToGallery((Texture2D)null, dir, "c"));
        Assert.Throws<ArgumentException>(() => SaveScreen.SaveToGallery(new byte[0], dir, "c"));
        Assert.Throws<ArgumentException>(() => SaveScreen.SaveToGallery(new byte[1], "", "c"));
        Assert.Throws<ArgumentException>(() => SaveScreen.SaveToGallery(new byte[1], dir, null));
    }

    [Fact]
    public void CarDrivesAlongHeadingTurnsByJoystickAndKeepsTopSpeed()
    {
        var car = Add<Car_tracker>();
        var body = car.gameObject.AddComponent<Rigidbody>();
        SetAxis("Horizontal", 0);
        SetAxis("Vertical", 1);
        Frames(400);
        // Full forward at heading 0 moves the car only along negative x; 400 frames are 8 s of
        // game time.
        Assert.True(body.velocity.x < 0 && body.velocity.y == 0 && body.velocity.z == 0);
        var topSpeedAlongX = car.speed;
        SetAxis("Horizontal", 1);
        Frames(90);
        // Ninety frames of full right turn reach 90 degrees, one degree per frame.
        Assert.Equal(90f, car.transform.rotation.eulerAngles.y, 3);
        SetAxis("Horizontal", 0);
        Frames(1000);
        // Turning keeps the speed: after 1000 more frames it equals the top speed reached before
        // the turn.
        Assert.Equal(topSpeedAlongX, car.speed, 3);
    }

    [Fact]
    public void ArSwitchStartsStopsAndRestartsTracking()
    {
        Add<EasyAR.EasyARBehaviour>().Key = "===PLEASE ENTER YOUR KEY HERE===";
        var ads = new GameObject("Ads") { tag = "Ads" }.AddComponent<Ads>();
        var image = Add<UnityEngine.UI.Image>();
        var slam = Add<EasyARSample.HelloARSLAM>();
        slam.buttonRec = image.gameObject;
        slam.cameraOn = new Sprite();
        slam.cameraOff = new Sprite();
        foreach (var tag in new[] { "Ball", "Sleep", "Respawn" }) new GameObject(tag) { tag = tag };
        Frames(1);
        slam.OnSwitch();
        Assert.Same(slam.cameraOn, image.sprite);
        ads.ShowAd(); // loads the next ad: the one loaded at Start is shown already
        slam.OnSwitch();
        Assert.Same(slam.cameraOff, image.sprite);
        // One ad comes from Start and one more has been shown by the time the AR view is switched
        // off.
        Assert.Equal(2, AdsShown());
        // Switching off leaves none of the three tagged objects findable.
        Assert.Null(GameObject.FindGameObjectWithTag("Ball") ?? GameObject.FindGameObjectWithTag("Sleep") ?? GameObject.FindGameObjectWithTag("Respawn"));
        slam.OnSwitch();
        Assert.Same(slam.cameraOn, image.sprite);
    }

    [Fact]
    public void AdsShowAtStartEveryThirtyFiveSecondsAndOnDemand()
    {
        var ads = Add<Ads>();
        Frames(1);
        Assert.Equal(1, AdsShown());
        // 1741 frames bring the clock to about 34.82 s, before the 35 s mark; 20 more bring it to
        // about 35.22 s.
        Frames(1740);
        Assert.Equal(1, AdsShown());
        Frames(20);
        Assert.Equal(2, AdsShown());
        // Three on-demand calls add only two ads, so not every call shows one.
        ads.ShowAd();
        ads.ShowAd();
        ads.ShowAd();
        Assert.Equal(4, AdsShown());
    }
}
