/*
 * Drives a five-banner home carousel. Start parents the hike object to the banner chosen by
 * mGameManager.instance.hikePos and fills the promo ad. The first Update copies the banner
 * textures, and later Updates read touches and a timer. A left swipe after a banner press, or the
 * A key, requests an immediate step; otherwise a step starts when the 3-second delay runs out.
 * Each step moves the panel left toward the next xState stop and lights the matching dot. A tap
 * without sliding opens the target listed in mGameManager.instance.clickSlide for the banner
 * passed to down.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using UnityEngine.SceneManagement;

public class image_slider : MonoBehaviour {

		private Vector2 fingerStart;
		private Vector2 fingerEnd;
		private RawImage img;
		private int leftRight;
		private int upDown;
		
		/// <summary>
		/// Panel x stops; slidee moves from one stop to the next lower one, and the last stop wraps
		/// to the first.
		/// </summary>
		private int[] xState = {720, 432, 145, -145, -432, -720};

		/// <summary>
		/// Set by down on a banner press and cleared on release, on a left swipe and by each slide
		/// step, so only a press with no slide opens a banner.
		/// </summary>
		private bool isTouch;
		public GameObject panel;
		private bool slide;

		public GameObject bulet1;
		public GameObject bulet2;
		public GameObject bulet3;
		public GameObject bulet4;
		public GameObject bulet5;
		public GameObject popupslide;

		public GameObject hike;

	private bool canUpdate;
	private int speed;

	public RawImage banner1;
	public RawImage banner2;
	public RawImage banner3;
	public RawImage banner4;
	public RawImage banner5;
	public RawImage banner6;
	private RectTransform panelRect;

	public Texture texDefault;

	/// <summary>
	/// Index of the stop the panel last reached; slidee keeps it in 0 to 4 by resetting it to 0
	/// after the wrap.
	/// </summary>
	private int state;
	/// <summary>
	/// 1-based banner number from down; ClickTo uses it minus one as the clickSlide index.
	/// </summary>
	private int bannerTouch;

	private bool animateBool;
	private bool autoBool;

	private bool setBanner;
	/// <summary>
	/// Seconds until the next automatic step; it is reset to 3 on each arrival and on manual
	/// triggers.
	/// </summary>
	private float delay;

	public RawImage imageAds;
	public Text textAds;

	// Use this for initialization
	void Start () {
		setBanner = false;
		slide = false;
		speed = 0;
		state = 0;
		isTouch = false;
		canUpdate = true;
		delay = 3f;
		animateBool = false;
		autoBool = true;
		panelRect = panel.GetComponent<RectTransform> ();

		// 0 hides the hike object; 1 to 5 parents it to that banner at the anchor origin; other
		// values leave it where it is.
		if (mGameManager.instance.hikePos == 0){
			hike.SetActive(false);
		} else if (mGameManager.instance.hikePos == 1){
			hike.transform.SetParent(banner1.gameObject.transform);
			hike.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f,0f,0f);
		} else if (mGameManager.instance.hikePos == 2){
			hike.transform.SetParent(banner2.gameObject.transform);
			hike.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f,0f,0f);
		} else if (mGameManager.instance.hikePos == 3){
			hike.transform.SetParent(banner3.gameObject.transform);
			hike.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f,0f,0f);
		} else if (mGameManager.instance.hikePos == 4){
			hike.transform.SetParent(banner4.gameObject.transform);
			hike.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f,0f,0f);
		} else if (mGameManager.instance.hikePos == 5){
			hike.transform.SetParent(banner5.gameObject.transform);
			hike.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f,0f,0f);
		}

		SetAds ();
	}
	
	/// <summary>
	/// Records an impression and shows the icon and name at index HikeManager.instance.num2.
	/// </summary>
	void SetAds() {
		HikeManager.instance.adsImpression2();
		imageAds.texture = HikeManager.instance.adsIcon2 [HikeManager.instance.num2];
		textAds.text = "[PROMO] " + HikeManager.instance.adsName2 [HikeManager.instance.num2];
	}

	public void up () {

	}

	public void down (int banner) {
		isTouch = true;
		bannerTouch = banner;
	}
	
	// Update is called once per frame
	void Update () {
		// Textures are copied on the first frame. banner6 repeats the first texture, so the jump
		// from the last stop back to the first shows the same image.
		if (!setBanner) {
			banner1.texture = mGameManager.instance.bannerSlide[0];
			banner2.texture = mGameManager.instance.bannerSlide[1];
			banner3.texture = mGameManager.instance.bannerSlide[2];
			banner4.texture = mGameManager.instance.bannerSlide[3];
			banner5.texture = mGameManager.instance.bannerSlide[4];
			banner6.texture = mGameManager.instance.bannerSlide[0];
			
			bulet1.SetActive(true);
			bulet2.SetActive(false);
			bulet3.SetActive(false);
			bulet4.SetActive(false);
			bulet5.SetActive(false);
			setBanner = true;
		} else {
			foreach (Touch finger in Input.touches){
				// ketika mulai di pencet
				if (finger.phase == TouchPhase.Began){
					fingerStart = finger.position;
					fingerEnd = finger.position;
				}
				// ketika lagi di pencet
				if (finger.phase == TouchPhase.Moved){
					fingerEnd = finger.position;
					slide = true;

					// Horizontal
					if (Mathf.Abs(fingerStart.x - fingerEnd.x) > Mathf.Abs(fingerStart.y - fingerEnd.y)){
						// kanan 
						if (fingerEnd.x - fingerStart.x > 0 ){

						}
						// kiri
						else {
							if (isTouch) {
								delay = 3f;
								animateBool = true;
								autoBool = false;
								isTouch = false;
							}
						}
						// Resetting the start makes each Moved phase compare against the previous
						// position rather than the press point.
						fingerStart = finger.position;
					}
				}
				
				// ketika di lepas
				if(finger.phase == TouchPhase.Ended){
					// A release counts as a click only if no Moved phase occurred and a banner was
					// pressed.
					if (!slide) {
						if (isTouch) {
							clickBanner();
						}
					}

					isTouch = false;
					slide = false;
					leftRight = 0;
					upDown = 0;
					fingerStart = Vector2.zero;
					fingerEnd = Vector2.zero;
				}
			}

			if (Input.GetKeyDown (KeyCode.A)) {
				animateBool = true;
				autoBool = false;
				delay = 3f;
			}

			delay -= Time.deltaTime;

			// slidee moves the panel only a little per call, so whichever branch is active runs
			// every frame until the panel reaches the next stop. delay stays at or below zero
			// until slidee resets it on arrival.
			if (animateBool) {
				slidee();
				delay = 3f;
				autoBool = true;
			} else if (autoBool && delay <= 0) {
				animateBool = false;
				slidee ();
			}
		}
	}

	void clickBanner() {
		if(!soundBtn.mute) AudioManager.instance.SFX_Btn ();
		ClickTo (bannerTouch - 1);
	}

	/// <summary>
	/// Dispatches on the first three characters of the entry and, for most kinds, on the text after
	/// the first comma. tep with 1 to 4 sets a flag and loads tepokanscene; sho stores the value in
	/// beli; gam parses a level number; web opens the value as a URL; pop opens the popup; hik
	/// forwards to HikeManager; unknown kinds do nothing. Example: "mis,2" sets fromBanner and
	/// loads missionscene.
	/// </summary>
	void ClickTo(int slide)
	{
		string str = mGameManager.instance.clickSlide [slide].Substring (0, 3);
		if (str == "tep") {
			string[] sub1 = mGameManager.instance.clickSlide [slide].Split (new char[]{ "," [0] });

			if (sub1[1] == "1") {
				mGameManager.instance.fromTepok = true;
				SceneManager.LoadScene ("tepokanscene");
			} else if (sub1[1] == "2") {
				mGameManager.instance.fromTuker = true;
				SceneManager.LoadScene ("tepokanscene");
			} else if (sub1[1] == "3") {
				mGameManager.instance.fromInvite = true;
				SceneManager.LoadScene ("tepokanscene");
			} else if (sub1[1] == "4") {
				mGameManager.instance.fromPemenang = true;
				SceneManager.LoadScene ("tepokanscene");
			}
		} else if (str == "sho") {
			string[] sub1 = mGameManager.instance.clickSlide [slide].Split (new char[]{ "," [0] });
			mGameManager.instance.beli = sub1 [1];
			SceneManager.LoadScene ("beliscene");
		} else if (str == "pak") {
			string[] sub1 = mGameManager.instance.clickSlide [slide].Split (new char[]{ "," [0] });
			mGameManager.instance.fromPaket = true;
			SceneManager.LoadScene ("beliscene");

		} else if (str == "mis") {
			string[] sub1 = mGameManager.instance.clickSlide [slide].Split (new char[]{ "," [0] });
			if (sub1[1] == "1") {
				SceneManager.LoadScene ("missionscene");
			} else if (sub1[1] == "2") {
				mGameManager.instance.fromBanner = true;
				SceneManager.LoadScene ("missionscene");
			}
		} else if (str == "web") {
			string[] sub1 = mGameManager.instance.clickSlide [slide].Split (new char[]{ "," [0] });
			Application.OpenURL (sub1[1]);
		} else if (str == "pop") {
			dataManager.instance.DeactiveEffect();
			popupslide.SetActive (true);

		} else if (str == "gam") {
			string[] sub1 = mGameManager.instance.clickSlide [slide].Split (new char[]{ "," [0] });
			int num = int.Parse(sub1[1]);
			mGameManager.lvlnum = num;
			SceneManager.LoadScene ("transisi");

		} else if (str == "hik") {
			HikeManager.instance.clickAds2 ();
		} else {

		}
	}

	/// <summary>
	/// Each call sets speed to 500 and lowers it once to 490, so the panel moves left 490 units per
	/// second of frame time. On reaching or passing the next stop it snaps there, advances state,
	/// lights the matching dot and resets delay to 3.
	/// </summary>
	void slidee() {
		isTouch = false;
		canUpdate = false;
		bool loop = true;
		int direction = 0;
		speed = 500;
		if (state == 0) {
			if (panelRect.anchoredPosition.x > xState[1]) {
				if (speed > 300) {
					speed -= 10;
				}
				panelRect.anchoredPosition -= new Vector2(speed * Time.deltaTime, 0);
			
			} else {
				loop = false;
				state = 1;
				panelRect.anchoredPosition = new Vector2(xState[1], 0);
				canUpdate = true;
				if (animateBool) animateBool = false;
				bulet1.SetActive(false);
				bulet2.SetActive(true);
				bulet3.SetActive(false);
				bulet4.SetActive(false);
				bulet5.SetActive(false);

				delay = 3f;
			}
		} else if (state == 1) {
			if (panelRect.anchoredPosition.x > xState[2]) {
				if (speed > 300) {
					speed -= 10;
				}
				panelRect.anchoredPosition -= new Vector2(speed * Time.deltaTime, 0);
			} else {
				loop = false;
				state = 2;
				panelRect.anchoredPosition = new Vector2(xState[2], 0);
				canUpdate = true;
				if (animateBool) animateBool = false;
				bulet1.SetActive(false);
				bulet2.SetActive(false);
				bulet3.SetActive(true);
				bulet4.SetActive(false);
				bulet5.SetActive(false);

				delay = 3f;
			}
		} else if (state == 2) {
			if (panelRect.anchoredPosition.x > xState[3]) {
				if (speed > 300) {
					speed -= 10;
				}
				panelRect.anchoredPosition -= new Vector2(speed * Time.deltaTime, 0);
			} else {
				loop = false;
				state = 3;
				panelRect.anchoredPosition = new Vector2(xState[3], 0);
				canUpdate = true;
				if (animateBool) animateBool = false;
				bulet1.SetActive(false);
				bulet2.SetActive(false);
				bulet3.SetActive(false);
				bulet4.SetActive(true);
				bulet5.SetActive(false);

				delay = 3f;
			}
		} else if (state == 3) {
			if (panelRect.anchoredPosition.x > xState[4]) {
				if (speed > 300) {
					speed -= 10;
				}
				panelRect.anchoredPosition -= new Vector2(speed * Time.deltaTime, 0);
			} else {
				loop = false;
				state = 4;
				panelRect.anchoredPosition = new Vector2(xState[4], 0);
				canUpdate = true;
				if (animateBool) animateBool = false;
				bulet1.SetActive(false);
				bulet2.SetActive(false);
				bulet3.SetActive(false);
				bulet4.SetActive(false);
				bulet5.SetActive(true);

				delay = 3f;
			}
		} else if (state == 4) {
			// From state 4 the panel snaps to the last stop and then straight to the first, lights
			// dot one and returns state to 0, giving five steps per cycle.
			if (panelRect.anchoredPosition.x > xState[5]) {
				if (speed > 300) {
					speed -= 10;
				}
				panelRect.anchoredPosition -= new Vector2(speed * Time.deltaTime, 0);
			} else {
				loop = false;
				state = 5;
				panelRect.anchoredPosition = new Vector2(xState[5], 0);
				panelRect.anchoredPosition = new Vector2(xState[0], 0);
				if (animateBool) animateBool = false;
				canUpdate = true;

				bulet1.SetActive(true);
				bulet2.SetActive(false);
				bulet3.SetActive(false);
				bulet4.SetActive(false);
				bulet5.SetActive(false);


				// default state
				state = 0;

				delay = 3f;
			}
		}
	}

	/// <summary>
	/// Every 3 seconds, starts animate by name while canUpdate is set.
	/// </summary>
	IEnumerator autoSlide() {
		while (true) {
			if (canUpdate) {
				StartCoroutine ("animate");
			}
			yield return new WaitForSeconds(3.0f);
		}
	}

	/// <summary>
	/// Uses the same left movement as slidee, but loops inside one coroutine and yields each frame,
	/// without dot updates. At state 3 it snaps to the first stop and keeps moving toward the
	/// second in the same run.
	/// </summary>
	IEnumerator animate () {
		if (!canUpdate) {
			yield return 0;
		}

		isTouch = false;
		canUpdate = false;


		bool loop = true;
		int direction = 0;
		speed = 500;
		while (loop) {
			if (state == 0){
				if (panelRect.anchoredPosition.x > xState[1]) {
					if (speed > 300) {
						speed-=10;
					}
					panelRect.anchoredPosition -= new Vector2 (speed * Time.deltaTime, 0);
				} else {
					loop = false;
					state = 1;
					panelRect.anchoredPosition = new Vector2(xState[1], 0);
					canUpdate = true;
				}
			} else if (state == 1) {
				if (panelRect.anchoredPosition.x > xState[2]) {
					if (speed > 300) {
						speed-=10;
					}
					panelRect.anchoredPosition -= new Vector2 (speed * Time.deltaTime, 0);
				} else {
					loop = false;
					state = 2;
					panelRect.anchoredPosition = new Vector2(xState[2], 0);
					canUpdate = true;
				}
			} else if (state == 2) {
				if (panelRect.anchoredPosition.x > xState[3]) {
					if (speed > 300) {
						speed-=10;
					}
					panelRect.anchoredPosition -= new Vector2 (speed * Time.deltaTime, 0);
				} else {
					loop = false;
					state = 3;
					panelRect.anchoredPosition = new Vector2(xState[3], 0);
					canUpdate = true;
				}
			} else if (state == 3) {
				state = 0;
				panelRect.anchoredPosition = new Vector2(xState[0], 0);
				canUpdate = true;
			}

			yield return 0;
		}

		yield return 0;
	}
}
