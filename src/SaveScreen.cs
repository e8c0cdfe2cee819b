using System;
using System.IO;
using UnityEngine;

public class SaveScreen : MonoBehaviour
{
    private const string CLASS_NAME = "ru.talvinex.testplugin.ToastPlugin";
    private static AndroidJavaClass javaClass;

	// Use this for initialization
	void Start () {
        javaClass = new AndroidJavaClass(CLASS_NAME);
    }

    public void CaptureShot()
    {
        Texture2D img = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        img.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        img.Apply();
        DateTime date = DateTime.Now;
        // A capture at 14:05:09 on 7 March gives "AR_SCREEN_3-7-14-5-9": no year, no zero padding
        // and no extension, so ".png" is appended. Two captures in the same second overwrite each
        // other.
        string fileName = "AR_SCREEN_" + date.Month.ToString() + "-" + date.Day.ToString() + "-" + date.Hour.ToString() + "-" + date.Minute.ToString() + "-" + date.Second.ToString();
        SaveToGallery(img, "/storage/emulated/0/DCIM/Camera/", fileName);
        // The encoded bytes are already on disk, so the texture can be freed here.
        Destroy(img);
    }

    /**
	* Saves the specified media bytes to the native gallery.
	*
	* @param[in] mediaBytes Media bytes to be saved ("\*.jpeg", "\*.jpg", "\*.png").
	* @param[in] directoryName Directory name within the native gallery (e.g. "MyApp/Pictures/").
	* @param[in] filenameFormatted Filename in a formatted form (e.g. "MyImage.jpg").
	*/
    public static void SaveToGallery(byte[] mediaBytes, string directoryName, string filenameFormatted)
    {
        if (mediaBytes == null || mediaBytes.Length == 0)
            throw new ArgumentException("Parameter 'mediaBytes' is null or empty!");

        if (directoryName == null || directoryName.Length == 0)
            throw new ArgumentException("Parameter 'directoryName' is null or empty!");

        if (filenameFormatted == null || filenameFormatted.Length == 0)
            throw new ArgumentException("Parameter 'filenameFormatted' is null or empty!");

        // The path is plain concatenation, so directoryName must end with a separator.
        File.WriteAllBytes(directoryName + filenameFormatted, mediaBytes);

        // javaClass is set only in Start; until then the file is written but not scanned.
        if (javaClass != null)
        {
            javaClass.CallStatic("scanfile", new object[] { directoryName + filenameFormatted });
        }
    }

	/**
	* Saves the specified image to the native gallery using the format specified in the @p filenameFormatted extension.
	* Unknown extensions are considered to be PNG.
	*
	* @param[in] image The image to be saved.
	* @param[in] directoryName Directory name within the native gallery (e.g. "MyApp/Pictures/").
	* @param[in] filenameFormatted Filename in a formatted form (e.g. "MyImage.jpg").
	*/
	public static void SaveToGallery(Texture2D image, string directoryName, string filenameFormatted)
	{
		if (image == null)
			throw new ArgumentException("Parameter 'image' is null!");

		// The extension match is case-sensitive, so "a.JPG" is saved as PNG under "a.JPG.png".
		if (filenameFormatted.EndsWith(".jpeg") || filenameFormatted.EndsWith(".jpg"))
			SaveToGallery(image.EncodeToJPG(100), directoryName, filenameFormatted);
		else if (filenameFormatted.EndsWith(".png"))
			SaveToGallery(image.EncodeToPNG(), directoryName, filenameFormatted);
		else
			SaveToGallery(image.EncodeToPNG(), directoryName, filenameFormatted + ".png");
	}

    public void ShowToast()
    {
        if (javaClass != null)
        {
            javaClass.CallStatic("show", new object[] { "Screenshot saved!" });
        }
    }
}
