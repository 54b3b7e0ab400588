/*
 * Captures screen images to PNG files under persistentDataPath and copies a bundled video there.
 * TakeScreenshot renders the main camera off-screen, and the captureScreenshot coroutine copies
 * the finished frame and logs an analytics event.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ShareHandler : MonoBehaviour {
    private static readonly string FILE_PROVIDER_NAME = "com.example.aquawatersliderushracing.nativeshare.fileprovider";
    private static readonly string TITLE = "Aqua Waterslide Rush Racing!";
    private static readonly string TEXT = "Join the fun! ";

    public RenderTexture tex;
    public Texture2D tex2d;

    /// <summary>
    /// Returns the path of screenshot.png, overwritten on each call.
    /// </summary>
    string TakeScreenshot() {
        RenderTexture renderTexture = new RenderTexture(Screen.width, Screen.height, 16, RenderTextureFormat.ARGB32);

        renderTexture.Create();

        int width = renderTexture.width;
        int height = renderTexture.height;

        // The camera must target the texture before Render, and the texture must be active before
        // ReadPixels, or the wrong buffer is read.
        Camera.main.targetTexture = renderTexture;
        Texture2D screenshot = new Texture2D(width, height, TextureFormat.RGB24, false);

        Camera.main.Render();

        RenderTexture.active = renderTexture;

        screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0);

        // Both targets are reset so later frames render to the screen again.
        Camera.main.targetTexture = null;
        RenderTexture.active = null; 
        renderTexture.Release();

        byte[] png = screenshot.EncodeToPNG();

        string path = Application.persistentDataPath + "/screenshot.png";
        File.WriteAllBytes(path, png);

        return path;
    }

    public void ShareText() {        
    }

    public void ShareTextAndImage() {

        StartCoroutine(captureScreenshot());
    }

    public void ShareTextAndVIdeo() {
        StartCoroutine(DoShareTextAndVideo());
    }

    /// <summary>
    /// WWW is used rather than File because the streaming assets path is not a plain file path on
    /// every platform; the copy is written only if loading reported no error.
    /// </summary>
    public IEnumerator DoShareTextAndVideo() {
        string videoPath = Application.streamingAssetsPath + "/small_1_1.mp4";
        WWW data = new WWW(videoPath);

        while (!data.isDone) {
            yield return null;
        }

        if (!string.IsNullOrEmpty(data.error)) {
            Debug.LogError(data.error);
            yield break;
        }

        string filename = Application.persistentDataPath + "/small_1_1.mp4";
        File.WriteAllBytes(filename, data.bytes);

        Debug.Log("videoPath: " + filename);
    }

    private IEnumerator captureScreenshot() {
        // Waiting for the end of frame makes ReadPixels read a fully rendered frame.
        yield return new WaitForEndOfFrame();
        tex = new RenderTexture(Screen.width, Screen.height, 16, RenderTextureFormat.ARGB32);
        // Names come from a saved counter, e.g. counter 3 gives "screenshot+3.png" and the counter
        // becomes 4; a file with that name is replaced.
        string name = Application.persistentDataPath + "/screenshot+" + PlayerPrefs.GetInt("ScreenshotsTaken") + ".png";
        if (File.Exists(name)) {
            File.Delete(name);
        }

        PlayerPrefs.SetInt("ScreenshotsTaken", PlayerPrefs.GetInt("ScreenshotsTaken") + 1);

        Texture2D screenImage = new Texture2D(Screen.width, Screen.height);
        screenImage.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenImage.Apply();
        // The screen copy is blitted into the render texture and read back into tex2d, which is
        // the one encoded to PNG.
        Graphics.Blit(screenImage, tex);
        RenderTexture.active = tex;
        // Take screenshot.
        tex2d = new Texture2D(tex.width, tex.height);
        tex2d.ReadPixels(new Rect(0, 0, tex.width, tex.height), 0, 0);
        tex2d.Apply();
        RenderTexture.active = null;

        byte[] imageBytes = tex2d.EncodeToPNG();
        File.WriteAllBytes(name, imageBytes);
        tex.Release();
        Destroy(screenImage);
        Destroy(tex2d);

        Firebase.Analytics.FirebaseAnalytics.LogEvent("Social", new Firebase.Analytics.Parameter[] {
                new Firebase.Analytics.Parameter("Share", "Present with screenshot")
            });
    }
}
