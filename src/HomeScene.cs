/*
 * Drives the home scene's detail panel. Start looks up the scene, data, ad and purchase
 * controllers, fills the panel for the swiper's current screen, and then may jump to the rating or
 * ad-removal screen. ScreenChange rewrites the panel's title, description, button labels and click
 * handlers for screen indices 0 to 4, reading saved results from the data controller.
 * GetCurrentScreen records the index before a swipe so that ScreenChange can decide whether to
 * play the buttons-out animation. GoRate, NotFirstTime and BuyNoAds update flags on the shared
 * results object when the user acts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class HomeScene : MonoBehaviour
{										

	/// <summary>
	/// Its CurrentScreen index, 0 to 4, selects which content ScreenChange puts into the panel.
	/// </summary>
	[SerializeField] public ScreenSwipe screenSwipe;
	/// <summary>
	/// A single shared panel whose children txtTitle, txtDescription and panelButtons/btnStart and
	/// btnTests are found by path and reused for every screen.
	/// </summary>
	[SerializeField] GameObject panelDetail;
	[SerializeField] GameObject UIStart;
	[SerializeField] Text countMissedQuestions;

	AdmobAds admobAds;
	Purchaser purchaser;
	SceneController sceneController;
	DataController dataController;

	/// <summary>
	/// The screen index saved by GetCurrentScreen; ScreenChange checks it on screens 1 and 3 to
	/// decide whether to animate the buttons out.
	/// </summary>
	int previousScreen;

	// Use this for initialization
	void Start ()
	{
		sceneController = FindObjectOfType<SceneController> ();
		dataController = FindObjectOfType<DataController>();
		admobAds = FindObjectOfType<AdmobAds>();
		purchaser = FindObjectOfType<Purchaser>();

		// Fills the panel before GoToScreen, which may switch screens and call ScreenChange again.
		ScreenChange();

		// Set only once, here, so the counter shows the number of missed questions as of scene
		// start.
		countMissedQuestions.text = dataController.dataResults.MissedQuestions.Count.ToString();

		if(dataController.dataResults.FirstTime) {
			UIStart.SetActive(true);
		}

		GoToScreen();
	}

	/// <summary>
	/// Must run before a swipe changes CurrentScreen, so that previousScreen holds the screen being
	/// left.
	/// </summary>
	public void GetCurrentScreen() {
		previousScreen = screenSwipe.GetComponent<ScreenSwipe> ().CurrentScreen;
		Debug.Log ("getCurrentScreen " + previousScreen);
	}

	public void ScreenChange() {
		// Every case clears both buttons' listeners before adding new ones, so repeated calls
		// don't stack handlers and fire a scene change twice per click.
		switch (screenSwipe.GetComponent<ScreenSwipe> ().CurrentScreen) {
		case 0:
			panelDetail.transform.Find ("txtTitle").GetComponentInChildren<Text> ().text = "Practice Test";
			panelDetail.transform.Find ("txtDescription").GetComponentInChildren<Text> ().text = "Choose a test and start practicing";
			panelDetail.transform.Find ("panelButtons/btnStart/Text").GetComponentInChildren<Text> ().text = "Start";
			panelDetail.transform.Find ("panelButtons/btnTests/Text").GetComponentInChildren<Text> ().text = "Tests";
			panelDetail.transform.Find ("panelButtons/btnStart/imgCounter").gameObject.SetActive (false);
			panelDetail.GetComponent<Animation> ().Play ("animButtonsIn");
			panelDetail.transform.Find ("panelButtons/btnStart").GetComponent<Button> ().onClick.RemoveAllListeners ();
			panelDetail.transform.Find ("panelButtons/btnTests").GetComponent<Button> ().onClick.RemoveAllListeners ();
			panelDetail.transform.Find ("panelButtons/btnStart").GetComponent<Button> ().onClick.AddListener (()=> sceneController.GoFade ("Tests"));
			// A second listener on the same button plays the enter sound, loading the clip from
			// Resources on each click.
			panelDetail.transform.Find ("panelButtons/btnStart").GetComponent<Button> ().onClick.AddListener (()=> sceneController.GetComponent<AudioSource> ().PlayOneShot (Resources.Load("SFX/btnEnter",typeof(AudioClip)) as AudioClip));
			panelDetail.transform.Find ("panelButtons/btnTests").GetComponent<Button> ().onClick.AddListener (()=> sceneController.GoFade ("Tests"));
			panelDetail.transform.Find ("panelButtons/btnTests").GetComponent<Button> ().onClick.AddListener (()=> sceneController.GetComponent<AudioSource> ().PlayOneShot (Resources.Load("SFX/btnEnter",typeof(AudioClip)) as AudioClip));
			break;
		case 1:
			panelDetail.transform.Find ("txtTitle").GetComponentInChildren<Text> ().text = "Timed Test";
			panelDetail.transform.Find ("txtDescription").GetComponentInChildren<Text> ().text = "This quiz mimics the actual citizenship test.";
			panelDetail.transform.Find ("panelButtons/btnStart/Text").GetComponentInChildren<Text> ().text = "Start";
			panelDetail.transform.Find ("panelButtons/btnTests/Text").GetComponentInChildren<Text> ().text = "Tests";
			panelDetail.transform.Find ("panelButtons/btnStart/imgCounter").gameObject.SetActive (false);
			// For example, moving from screen 0 to 1 plays animButtonsOut, while arriving from
			// screen 2 leaves the animation alone.
			if(previousScreen == 0){
				panelDetail.GetComponent<Animation> ().Play ("animButtonsOut");
			}
			panelDetail.transform.Find ("panelButtons/btnStart").GetComponent<Button> ().onClick.RemoveAllListeners ();
			panelDetail.transform.Find ("panelButtons/btnTests").GetComponent<Button> ().onClick.RemoveAllListeners ();
			panelDetail.transform.Find ("panelButtons/btnStart").GetComponent<Button> ().onClick.AddListener (()=> sceneController.GoFade ("TimedQuiz"));
			panelDetail.transform.Find ("panelButtons/btnStart").GetComponent<Button> ().onClick.AddListener (()=> sceneController.GetComponent<AudioSource> ().PlayOneShot (Resources.Load("SFX/btnEnter",typeof(AudioClip)) as AudioClip));
			break;
		case 2:
			panelDetail.transform.Find ("txtTitle").GetComponentInChildren<Text> ().text = "Work on Mistakes";
			panelDetail.transform.Find ("txtDescription").GetComponentInChildren<Text> ().text = "Every time you missed a question it will be sent here.";
			panelDetail.transform.Find ("panelButtons/btnStart/Text").GetComponentInChildren<Text> ().text = "Start";
			panelDetail.transform.Find ("panelButtons/btnTests/Text").GetComponentInChildren<Text> ().text = "Tests";
			panelDetail.transform.Find ("panelButtons/btnStart/imgCounter").gameObject.SetActive (true);
			panelDetail.transform.Find ("panelButtons/btnStart").GetComponent<Button> ().onClick.RemoveAllListeners ();
			panelDetail.transform.Find ("panelButtons/btnTests").GetComponent<Button> ().onClick.RemoveAllListeners ();
			// With no missed questions the start button gets no listener, so clicking it does
			// nothing.
			if (dataController.dataResults.MissedQuestions.Count > 0) {
				panelDetail.transform.Find ("panelButtons/btnStart").GetComponent<Button> ().onClick.AddListener (()=> sceneController.GoFade ("ChallengeBank"));
				panelDetail.transform.Find ("panelButtons/btnStart").GetComponent<Button> ().onClick.AddListener (()=> sceneController.GetComponent<AudioSource> ().PlayOneShot (Resources.Load("SFX/btnEnter",typeof(AudioClip)) as AudioClip));
			}
			break;
		case 3:
			panelDetail.transform.Find ("txtTitle").GetComponentInChildren<Text> ().text = "REMOVE ADS";
			panelDetail.transform.Find ("txtDescription").GetComponentInChildren<Text> ().text = "We need your help for further development of the app.";
			panelDetail.transform.Find ("panelButtons/btnStart/Text").GetComponentInChildren<Text> ().text = "$0.99";
			panelDetail.transform.Find ("panelButtons/btnStart/imgCounter").gameObject.SetActive (false);
			if(previousScreen == 4){
				panelDetail.GetComponent<Animation> ().Play ("animButtonsOut");
			}
			panelDetail.transform.Find ("panelButtons/btnStart").GetComponent<Button> ().onClick.RemoveAllListeners ();
			panelDetail.transform.Find ("panelButtons/btnTests").GetComponent<Button> ().onClick.RemoveAllListeners ();
			// If the purchase is already recorded, the button turns green, reads Done. and gets no
			// listener, so it can't start a second purchase.
			if (dataController.dataResults.RemoveAds) {
				panelDetail.transform.Find ("panelButtons/btnStart").GetComponent<Image> ().color = new Color32 (39, 197, 97, 255);
				panelDetail.transform.Find ("panelButtons/btnStart/Text").GetComponentInChildren<Text> ().text = "Done.";
			} else {
				panelDetail.transform.Find ("panelButtons/btnStart").GetComponent<Button> ().onClick.AddListener (()=> purchaser.BuyNoAds());
			}
			break;
		case 4:
			panelDetail.transform.Find ("txtTitle").GetComponentInChildren<Text> ().text = "Enjoying";
			panelDetail.transform.Find ("txtDescription").GetComponentInChildren<Text> ().text = "Would you mind rating our app?";
			panelDetail.transform.Find ("panelButtons/btnStart/Text").GetComponentInChildren<Text> ().text = "Ok, sure";
			panelDetail.transform.Find ("panelButtons/btnTests/Text").GetComponentInChildren<Text> ().text = "No, thanks";
			panelDetail.transform.Find ("panelButtons/btnStart/imgCounter").gameObject.SetActive (false);

			panelDetail.GetComponent<Animation> ().Play ("animButtonsIn");
			panelDetail.transform.Find ("panelButtons/btnStart").GetComponent<Button> ().onClick.RemoveAllListeners ();
			panelDetail.transform.Find ("panelButtons/btnTests").GetComponent<Button> ().onClick.RemoveAllListeners ();
			panelDetail.transform.Find ("panelButtons/btnStart").GetComponent<Button> ().onClick.AddListener (()=> GoRate());
			// Declining returns to screen 0 and refreshes the panel for it directly.
			panelDetail.transform.Find ("panelButtons/btnTests").GetComponent<Button> ().onClick.AddListener (()=> {
				screenSwipe.GetComponent<ScreenSwipe> ().GoToScreen (0);
				ScreenChange ();
			});
			break;
		}
	}

	public void GoToScreen(){
		// Shows the rating screen only once while showRatingScreen stays set, and only after
		// practicing is done and before a rating is recorded.
		if (dataController.dataResults.PracticingDone && !dataController.dataResults.RatingDone && !dataController.showRatingScreen) {
			screenSwipe.GetComponent<ScreenSwipe> ().GoToScreen (4);
			ScreenChange ();
			dataController.showRatingScreen = true;
		}

		// Runs after the rating check, so if both conditions hold, screen 3 wins. TimesLaunched 4
		// with an interstitial shown qualifies; 3 does not. Clearing interstitialShowed stops the
		// redirect from repeating on the next call.
		if (admobAds.interstitialShowed && dataController.dataResults.TimesLaunched > 3) {
			screenSwipe.GetComponent<ScreenSwipe> ().GoToScreen (3);
			ScreenChange ();
			panelDetail.GetComponent<Animation> ().Play ("animButtonsOut");
			admobAds.interstitialShowed = false;
		}
	}

	/// <summary>
	/// Clearing FirstTime stops Start from activating UIStart whenever it later reads this flag.
	/// </summary>
	public void NotFirstTime(){
		dataController.dataResults.FirstTime = false;
	}

	public void GoRate(){
		Application.OpenURL ("market://details?id=com.Evvalor.CanadianCitizenshipTest");
		// Recorded as soon as the store page opens, which keeps GoToScreen from offering the
		// rating screen again.
		dataController.dataResults.RatingDone = true;
	}

	public void BuyNoAds (Product product) {
		Debug.Log ("Test");
		// A null product is ignored, and any id other than noads is only logged.
		if (product != null) {
			switch(product.definition.id)
			{
			case "noads":
				Debug.Log ("You removed Ads!");
				// Applies the same flag and green Done. button as screen 3, so the panel shows the
				// purchase without rerunning ScreenChange.
				dataController.dataResults.RemoveAds = true;
				panelDetail.transform.Find ("panelButtons/btnStart").GetComponent<Image> ().color = new Color32 (39, 197, 97, 255);
				panelDetail.transform.Find ("panelButtons/btnStart/Text").GetComponentInChildren<Text> ().text = "Done.";
				break;
			default:
				Debug.Log ("Unrecognized productId \"" + product.definition.id + "\"");
				break;
			}
		}

	}

	// Update is called once per frame
	void Update () {

	}
}
