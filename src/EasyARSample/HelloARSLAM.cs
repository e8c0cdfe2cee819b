/*
 * Toggles EasyAR scene tracking from a UI button, swapping the button sprite and, when tracking
 * stops, showing an interstitial ad and removing tagged scene objects. Awake initializes the
 * EasyARBehaviour found in the scene and creates a child holder object. OnSwitch then adds or
 * destroys an ARSceneTrackerBehaviour on that holder, so whether the component exists is the
 * on/off state. Ads loads an interstitial in Start and runs an endless coroutine that shows it
 * when loaded, with ShowAd also called on the stop path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace EasyARSample
{
    public class HelloARSLAM : MonoBehaviour
    {
        const string CLASS_NAME = "ru.talvinex.testplugin.ToastPlugin";
        private static AndroidJavaClass javaClass;

        const string title = "Please enter KEY first!";
        const string keyMessage = "Steps to create the key for this sample:\n  1. login www.easyar.com\n  2. create app with\n      Name: HelloARSLAM (Unity)\n      Bundle ID: cn.easyar.samples.unity.helloarslam\n  3. find the created item in the list and show key\n  4. replace all text in TextArea with your key";
        const string boxtitle = "===PLEASE ENTER YOUR KEY HERE===";

        GameObject arSceneTracker;
        EasyAR.ARSceneTrackerBehaviour arSceneBaseBehaviour;
        public GameObject buttonRec;
        UnityEngine.UI.Image image;
        private GameObject go;
        private Ads ad;
        private bool isRecording;
        private bool isShowing;
        string scan;

        public Sprite cameraOn;
        public Sprite cameraOff;


        void Start()
        {
            go = GameObject.FindGameObjectWithTag("Ads");
            // Start needs a GameObject tagged "Ads" that carries the Ads component, because
            // OnSwitch later calls ShowAd on it.
            ad = go.GetComponent("Ads") as Ads;
            image = buttonRec.GetComponent<UnityEngine.UI.Image>();
            javaClass = new AndroidJavaClass(CLASS_NAME);
        }
		
        void Awake()
        {
            EasyAR.EasyARBehaviour easyar_behaviour = UnityEngine.Object.FindObjectOfType<EasyAR.EasyARBehaviour>();
            // A key still holding the placeholder text only logs an error, and initialization goes
            // ahead anyway.
            if (easyar_behaviour.Key.Contains(boxtitle))
            {
                Debug.LogError(title + " " + keyMessage);
            }
            easyar_behaviour.Initialize();

            // The tracker component is added here later; parenting it ties its lifetime to this
            // object.
            this.arSceneTracker = new GameObject("ARSceneTracker");
            this.arSceneTracker.transform.parent = this.transform;

            if (Application.platform == RuntimePlatform.Android)
            {
                DirectoryInfo d = new DirectoryInfo("/sdcard/Movies/");
                if (!d.Exists)
                {
                    System.IO.Directory.CreateDirectory("/sdcard/Movies/");
                }
            }
        }

        public void StartSLAM()
        {
            // Each call adds a new tracker, which is bound to the first camera device before
            // tracking starts, so at least one camera device must exist.
            this.arSceneBaseBehaviour = this.arSceneTracker.AddComponent<EasyAR.ARSceneTrackerBehaviour>();
            this.arSceneBaseBehaviour.Bind(EasyAR.ARBuilder.Instance.CameraDeviceBehaviours[0]);
            this.arSceneBaseBehaviour.StartTrack();
        }
        public void StopSLAM()
        {
            this.arSceneBaseBehaviour.StopTrack();
            // The destroy is immediate rather than deferred, so the check in OnSwitch sees
            // tracking as off within the same frame.
            UnityEngine.Object.DestroyImmediate(this.arSceneBaseBehaviour);

        }


        public void OnSwitch()
        {
            // Unity's bool conversion is false both before the first start and after StopSLAM
            // destroyed the component.
            if (!arSceneBaseBehaviour)
            {
                //Запускаемся
                this.StartSLAM();
                //Перключаем картинку кнопки
                image.sprite = cameraOn;
            }
            else
            {
                //переключаемся
                this.StopSLAM();

                ad.ShowAd();

                image.sprite = cameraOff;
                
                // Only the first active object found for each tag is destroyed per switch-off.
                Destroy(GameObject.FindGameObjectWithTag("Ball"));
                Destroy(GameObject.FindGameObjectWithTag("Sleep"));
                Destroy(GameObject.FindGameObjectWithTag("Respawn"));
            }
        }
    }
}

public class Ads : MonoBehaviour
{
    private string adUnitId;
    private GoogleMobileAds.Api.InterstitialAd interstitial;

    /// <summary>
    /// Ad unit id set in the Inspector and copied to adUnitId in Start.
    /// </summary>
    public string android;

    private GoogleMobileAds.Api.AdRequest request;
    // Use this for initialization
    void Start()
    {
        adUnitId = android;

        // Create an InterstitialAd object
        interstitial = new GoogleMobileAds.Api.InterstitialAd(adUnitId);

        // Create a new AdRequest
        request = new GoogleMobileAds.Api.AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID").Build();

        // Load the AdRequest
        interstitial.LoadAd(request);

        // The first show check runs at once, then every 35 seconds, e.g. at 0, 35 and 70 seconds.
        StartCoroutine(Co_WaitForSeconds(35));
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ShowAd()
    {
        Debug.Log("1");
        // If the ad is not loaded, nothing is shown, but a new load is still requested below.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            Debug.Log("2");
        }

        // Load the AdRequest
        interstitial.LoadAd(request);
        Debug.Log("3");
    }

    IEnumerator Co_WaitForSeconds(float value)
    {
        while (true)
        {
            Debug.Log("5sec");
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
            }
            yield return new WaitForSeconds(value);
            // Load the AdRequest
            if (!interstitial.IsLoaded())
            {
                // A new load is requested only when no ad is loaded, so an ad that is still
                // waiting to be shown is kept.
                interstitial.LoadAd(request);
            }
        }
    }

}
