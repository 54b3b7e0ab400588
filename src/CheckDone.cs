/*
 * Runs the end-of-ride sequence once, on the first frame the attached TrackCart has no current
 * track; done blocks any repeat. The sequence shows an interstitial ad behind a loading screen and
 * closes the build buttons. It then stops the BuildController timer and writes its value into each
 * finish-panel Text whose name contains "time". Finally it hides the sliding UI, detaches the
 * player camera and shows the finish panel.
 */
using System.Collections;
using UnityEngine;
using ZenFulcrum.Track;
using UnityEngine.UI;

public class CheckDone : MonoBehaviour
{
    TrackCart track;

    bool done;

    // Use this for initialization
    void Start()
    {
        done = false;
        track = GetComponent<TrackCart>();
    }

    // Update is called once per frame
    void Update()
    {
        if (track.CurrentTrack != null) return;
        if (!done)
        {
            done = true;
            StartCoroutine(ShowInterstitial());
            FindObjectOfType<BuildController>().CloseAllButtons();



            foreach (Text text in FindObjectOfType<BuildController>().Finish.GetComponentsInChildren<Text>(true))
            {
                if (text.gameObject.name.Contains("time"))
                {

                    // Adds the elapsed seconds to a base time that falls exactly on the hour, so
                    // mm and ss show only the elapsed time. For example, 65.5 seconds shows as
                    // "01: 05.5", since FFF drops trailing zeros.
                    System.DateTime Time_val = new System.DateTime(2011, 11, 11, 11, 0, 0).AddSeconds(FindObjectOfType<BuildController>().timer);
                    FindObjectOfType<BuildController>().timerOn = false;
                    text.text = Time_val.ToString("mm: ss.FFF");
                }

            }
            FindObjectOfType<BuildController>().Sliding.SetActive(false);
            FindObjectOfType<BuildController>().Player.GetComponentInChildren<Camera>().gameObject.transform.parent = null;
            FindObjectOfType<BuildController>().Finish.SetActive(true);
        }
    }

    private IEnumerator ShowInterstitial()
    {


        LoadingScreen.Instance.ShowLoadingScreen();
        // The loading screen stays up for two seconds before the ad is requested and is hidden
        // right after the request.
        yield return new WaitForSeconds(2);
        CG_MediationHandler.Instance.ShowInterstitial();
        LoadingScreen.Instance.HideLoadingScreen();
    }

    public void LoadCreator()
    {
        Application.LoadLevel("Build");
    }
}
