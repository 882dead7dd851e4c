/*
 * Shows a sign-up form for name, email, gender and store, drawn from sprites on a fixed 640x960
 * virtual canvas, and posts it to a web endpoint to claim the current prize. Awake restores
 * earlier answers and the cached store list from PlayerPrefs. OnGUI redraws the form on every GUI
 * event and enables Next only when the input passes its checks and both a network and stores are
 * available. next saves the answers and posts them, and WaitForRequest stores the coupon, marks
 * the prize claimed, deducts the prize height from the saved total score and loads the certificate
 * scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class PlayerInformation : MonoBehaviour {
	public GUISkin guiSkin;
	
	/// <summary>
	/// Virtual canvas size; RotateDevice scales it to the real screen, so every Rect and sprite
	/// position in OnGUI is in these units.
	/// </summary>
	public float screenWidth = 640f;
	public float screenHeight = 960f;
	
	Matrix4x4 tMatrix;
	Matrix4x4 oldMatrix;
	Color guiColor;
	
	private bool isConnectedToInternet;
	
	public string[] spritesheets;
	[HideInInspector]
	public SpriteManager m_spriteManagerScript;
	
	/// <summary>
	/// Starts empty so the stores.Length checks in OnGUI hold when no cached list is loaded, which
	/// also keeps Next disabled.
	/// </summary>
	private StoreInformation[] stores = new StoreInformation[0];
	private bool showList;
	private int storeListEntry;
	
	/// <summary>
	/// Index into stores rather than a store ID; restored from "locationInt" and saved again by
	/// next.
	/// </summary>
	private int currStore;
	
	public string playerInformationSheet;
	private string playerName = string.Empty;
	private string email = string.Empty;
	private string gender;
	private bool isMale = true;
	private bool isFemale;
	
	private Vector2 scrollPos;
	private float scrollRectY;
	private bool mouseDown;
	private Vector2 mousePos;
	
	private bool validInput;
	private float nextButtonScale = 1f;
	public string nextButton;
	private float storeButtonScale = 1.05f;
	private string hover;
	public string storeButton;
	public string dropDown;
	private float closeButtonScale = 1.05f;
	public string closeButton;
	
	public AudioSource soundFX;
	public AudioClip buttonSoundFX;

	private bool clickedNext;
	
	AsyncOperation ao;
	
	void Awake() {
		// Builds tMatrix before any drawing happens.
		RotateDevice();
		m_spriteManagerScript = transform.GetComponent<SpriteManager>();
		// Every sheet must be parsed before the getSpriteForName calls below can resolve store
		// sprites.
		for (var i = 0; i < spritesheets.Length; i++) {
			m_spriteManagerScript.parseSpritesFromFile(spritesheets[i]);
		}
		
		float myVolume  = PlayerPrefs.GetFloat("volume", 1f);
		
		soundFX.volume = myVolume;
		transform.audio.volume = myVolume;
		
		if(iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable)
		{
			isConnectedToInternet = true;
		}
		
		// Stores are read only when another scene has set this flag to "True"; otherwise the list
		// stays empty.
		if(PlayerPrefs.GetString("loadStore", "False") == "True") {
			loadStores();
		}

		// Content height for the store scroll view: an 8 unit top margin plus each store sprite's
		// height and an 8 unit gap, matching the layout loop in OnGUI; two 50-high sprites give 8
		// + 58 + 58 = 124.
		scrollRectY = 8f;
		for(var j = 0; j < stores.Length; j ++) {
			Sprite sprite = m_spriteManagerScript.getSpriteForName(stores[j].storeName);
			scrollRectY += sprite.UV.height + 8f;
		}
		
		playerName = PlayerPrefs.GetString("name", string.Empty);
		email = PlayerPrefs.GetString("email", string.Empty);
		string loadGender = PlayerPrefs.GetString("gender", string.Empty);
		// With no saved gender the male default stays; any saved value other than "M" selects
		// female.
		if(loadGender != string.Empty) {
			if(loadGender == "M") {
				isMale = true;
				isFemale = false;
			} 
			else {
				isMale = false;
				isFemale = true;
			}
		}
		
		// -1 is the default meaning no earlier choice, which leaves currStore at 0.
		int locationInt = PlayerPrefs.GetInt("locationInt", -1);
		if(locationInt != -1) {
			currStore = locationInt;
		}
		
	}
	
	void RotateDevice() {
		// Scale only, no rotation: x by Screen.width/640 and y by Screen.height/960, so a 320x480
		// screen gives 0.5 on both axes.
		tMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3((1f*Screen.width/screenWidth), (1f*Screen.height/screenHeight), 1f));
	}
	
	void loadStores() {
		string storePref = PlayerPrefs.GetString("stores", string.Empty);
		if(storePref != string.Empty) {
			// The last split element is skipped, matching a list that ends in a comma: "3,7,"
			// gives "3", "7" and "" and so two stores, whose names and addresses come from keys
			// such as storeName3. A non-numeric entry makes int.Parse throw.
			string[] storesArray = storePref.Split(',');
			stores = new StoreInformation[storesArray.Length-1];
			for(var i = 0; i < stores.Length; i++) {
				StoreInformation storeInfo = new StoreInformation();
				storeInfo.storeID = int.Parse(storesArray[i]);
				storeInfo.storeName = PlayerPrefs.GetString("storeName" + storeInfo.storeID, string.Empty);
				storeInfo.address = PlayerPrefs.GetString("storeAddress" + storeInfo.storeID, string.Empty);
				stores[i] = storeInfo;
			}
		}
	}
	
	void OnGUI () {
		GUI.skin = guiSkin;
		
		GUI.matrix = tMatrix;
		
		m_spriteManagerScript.drawSpriteWithNameAtPos(playerInformationSheet, new Vector2(0f, 0f));
		
		// 12 is the maximum name length; the email field below allows 26 characters.
		playerName = GUI.TextField(new Rect(195f, 380f, 405f, 50f), playerName, 12);
		
		email = GUI.TextField(new Rect(160f, 512f, 450f, 52f), email, 26);
		
		// Invisible buttons over the labels make the whole area selectable, and each press clears
		// the other gender flag.
		if(GUI.Button(new Rect(300f, 435f, 120f, 70f), new GUIContent(string.Empty, "isFemale"))) {
			isFemale = true;
			isMale = false;
		}
		
		if(GUI.Button(new Rect(150f, 435f, 120f, 70f), new GUIContent(string.Empty, "isMale"))) {
			isMale = true;
			isFemale = false;
		}
		
		// Turning one toggle on clears the other; turning a checked toggle off leaves both false,
		// and next then saves "F".
		isMale = GUI.Toggle(new Rect(161f, 455f, 30f, 30f), isMale, string.Empty);
		if(isMale) {
			isFemale = false;
		}
		
		isFemale = GUI.Toggle(new Rect(312.5f, 455f, 30f, 30f), isFemale, string.Empty);
		if(isFemale) {
			isMale = false;
		}
		
		
		guiColor = GUI.color;
		// Next is enabled only with a non-empty name, an email containing both "@" and ".", a
		// network found in Awake and at least one store; the grey tint shows the disabled state.
		if(playerName != string.Empty && email != string.Empty && email.Contains("@") && email.Contains(".") && isConnectedToInternet && stores.Length > 0) {
			validInput = true;
			GUI.color = Color.white;
		}
		else {
			validInput = false;
			GUI.color = Color.gray;
		}
		
		// Saves the matrix so ScaleAroundPivot affects only the Next button; it is restored after
		// the button.
		oldMatrix = GUI.matrix;
		Sprite nextSprite = m_spriteManagerScript.getSpriteForName(nextButton);
		// Centres the button horizontally on the bottom edge of the canvas.
		Vector2 nextSpritePos = new Vector2((screenWidth/2f) - (nextSprite.UV.width/2f), screenHeight - nextSprite.UV.height);
		GUIUtility.ScaleAroundPivot(new Vector2(nextButtonScale ,nextButtonScale), new Vector2(nextSpritePos.x+(nextSprite.UV.width/2f), nextSpritePos.y+(nextSprite.UV.height/2f)));
		m_spriteManagerScript.drawSpriteAtPos(nextSprite, nextSpritePos);
		// clickedNext blocks a second submit while the request is pending; only the error branch
		// of WaitForRequest clears it.
		if(validInput && !clickedNext && GUI.Button(new Rect(nextSpritePos.x, nextSpritePos.y, nextSprite.UV.width, nextSprite.UV.height), new GUIContent(string.Empty, "next"))) {
			nextButtonScale = 1.15f;
			soundFX.clip = buttonSoundFX;
				soundFX.Play();
			next();
		}
		GUI.matrix = oldMatrix;
		
		GUI.color = guiColor;
		
		
		//store list
		if(stores.Length > 0) {
			m_spriteManagerScript.drawSpriteWithNameAtPos(storeButton, new Vector2(555f, 585f));
			if(GUI.Button(new Rect(545, 582f, 95f, 70), new GUIContent(string.Empty, "viewlist"))) {
				showList = !showList;
			}
			
			// The selected store's address string is looked up as a sprite name.
			m_spriteManagerScript.drawSpriteWithNameAtPos(stores[currStore].address, new Vector2(35f, 660f));
			
			if(showList) {
				m_spriteManagerScript.drawSpriteWithNameAtPos(dropDown, new Vector2(200f, 583f));
				// The viewport is 200 units high and the content height comes from scrollRectY;
				// Update also moves scrollPos while dragging.
				scrollPos = GUI.BeginScrollView(new Rect(200f, 583f, 345f, 200f), scrollPos, new Rect(0f, 0f, 320f, scrollRectY), false, false);
				// Uses the same 8 unit spacing as the scrollRectY sum in Awake, so the content
				// height matches.
				float containerHeight = 8f;
				for(var i = 0; i < stores.Length; i++) {
					Sprite storeSprite = m_spriteManagerScript.getSpriteForName(stores[i].storeName);
					m_spriteManagerScript.drawSpriteAtPos(storeSprite, new Vector2(40f, containerHeight));
					if(GUI.Button(new Rect(70f, containerHeight, 180f, 50f), new GUIContent(string.Empty, "selectStore"))) {
						currStore = i;
						showList = false;
					}
					containerHeight += storeSprite.UV.height + 8f;
				}
				GUI.EndScrollView();
				
			} 
			
			else {
				m_spriteManagerScript.drawSpriteWithNameAtPos(stores[currStore].storeName, new Vector2(240f, 590f));
				if(GUI.Button(new Rect(200f, 583, 345f, 70f), new GUIContent(string.Empty, "viewlist"))) {
					showList = true;
				}
			}
		}
		
		oldMatrix = GUI.matrix;
		Sprite closeSprite = m_spriteManagerScript.getSpriteForName(closeButton);
		// Pins the close button to the top-right corner, 10 units in from the right edge.
		Vector2 closeSpritePos = new Vector2(screenWidth - closeSprite.UV.width - 10f, 0);
		GUIUtility.ScaleAroundPivot(new Vector2(closeButtonScale, closeButtonScale), new Vector2(closeSpritePos.x+(closeSprite.UV.width/2f), closeSpritePos.y+(closeSprite.UV.height/2f)));
		m_spriteManagerScript.drawSpriteAtPos(closeSprite, new Vector2(closeSpritePos.x, closeSpritePos.y));
		if(GUI.Button(new Rect(closeSpritePos.x, closeSpritePos.y, closeSprite.UV.width, closeSprite.UV.height), new GUIContent(string.Empty, "close"))) {
			// load level
			closeButtonScale = 1.15f;
			soundFX.clip = buttonSoundFX;
				soundFX.Play();
			// Leaves the scene without saving any form input.
			Application.LoadLevel("Achievement");
		}
		GUI.matrix = oldMatrix;

		
		hover = GUI.tooltip;
	}
	
	void next() {
		// Set first so the form cannot submit again while the post is pending.
		clickedNext = true;
		
		PlayerPrefs.SetString("name", playerName);
		
		if(isMale) {
			PlayerPrefs.SetString("gender", "M");
		} 
		else {
			PlayerPrefs.SetString("gender", "F");
		}
		
		
		PlayerPrefs.SetString("email", email);
		
		PlayerPrefs.SetInt("locationInt", currStore);
		
		// "location" holds the store ID, while "locationInt" holds the list index; the ID is also
		// saved per prize under the prize name followed by "location".
		PlayerPrefs.SetInt("location", stores[currStore].storeID);
		
		PlayerPrefs.SetInt(PlayerPrefs.GetString("prize") + "location", stores[currStore].storeID);
		
		string url = "https://www.shop.example/zh-tw/event/maru-jump/api/";
		WWWForm form = new WWWForm();
		form.AddField("name", PlayerPrefs.GetString("name"));
		form.AddField("gender", PlayerPrefs.GetString("gender"));
		form.AddField("email", PlayerPrefs.GetString("email"));
		form.AddField("location", PlayerPrefs.GetInt("location"));
		form.AddField("prize", PlayerPrefs.GetString("prize"));
		// Giving WWW a form sends a POST request.
		WWW post = new WWW(url, form);
		
		StartCoroutine(WaitForRequest(post));
	}
	
	IEnumerator WaitForRequest(WWW www) {
		// Yielding a WWW suspends the coroutine until the request finishes or fails.
		yield return www;
		
		if(www.error == null) {
			string response = www.text;
			Debug.Log("response" + response);
			IDictionary json = (IDictionary)Json.Deserialize(response);
			Debug.Log("couponID " + json["couponID"]);
			// A missing couponID becomes an empty string, so the claim below goes ahead with an
			// empty coupon.
			if(json["couponID"] == null) {
				json["couponID"] = string.Empty;
			}
			if(json["couponID"] != null) {
				PlayerPrefs.SetString("coupondIDFor" + PlayerPrefs.GetString("prize"), json["couponID"].ToString());
				
				PlayerPrefs.SetString("prizeClaimed" + PlayerPrefs.GetString("prize"),"True");
				
				
				
				// currPrize defaults to -1, so the first claim stores 0.
				PlayerPrefs.SetInt("currPrize", PlayerPrefs.GetInt("currPrize", -1) + 1);
				
				//update score
				string totalScoreString = BlurstEncryption.Decrypt(PlayerPrefs.GetString("TotalScore", string.Empty));
				if(totalScoreString != string.Empty) {
					float totalScoreFromString = float.Parse(totalScoreString);
					totalScoreFromString -= PlayerPrefs.GetFloat("prizeHeight" + PlayerPrefs.GetString("prize"));
					string scoreString = BlurstEncryption.Encrypt(string.Empty+totalScoreFromString);
					
					PlayerPrefs.SetString("TotalScore", scoreString);
				}
				Application.LoadLevel("Certificate");
			}
		} 
		else {
			Debug.Log("WWW Error: " + www.error);
			// Re-enables Next so the player can retry.
			clickedNext = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(showList) {
			if(Input.GetMouseButtonDown(0)) {
				// A drag starts only when the press position differs from the last stored position
				// on both axes.
				if(mousePos.x != Input.mousePosition.x) {
					if(mousePos.y != Input.mousePosition.y) {
						mouseDown = true;
						mousePos = Input.mousePosition;
					} 
				}
			}
			
			if(mouseDown) {
				// Screen pixels, not canvas units: dragging up 10 pixels makes panDelta.y -10, so
				// scrollPos.y rises by 10.
				Vector2 panDelta = new Vector2(mousePos.x - Input.mousePosition.x, mousePos.y - Input.mousePosition.y);
				scrollPos -= panDelta;
				mousePos = Input.mousePosition;
			}
		} 
		
		// Releasing the button anywhere ends a drag, even after the list has closed.
		if(Input.GetMouseButtonUp(0)) {
			mouseDown = false;
		}
	}
	
	void loadNextLevel() {
		ao = Application.LoadLevelAsync("Loading");
	}
	
	void OnApplicationPause() {
		// "finishLoading" holds comma-separated key names; each is deleted except the empty piece
		// after the trailing comma. OnApplicationQuit does the same.
		string[] prizesForDeletion = PlayerPrefs.GetString("finishLoading").Split(',');
		for(var i = 0; i < prizesForDeletion.Length-1; i++) {
			PlayerPrefs.DeleteKey(prizesForDeletion[i]);
		}
	}
	
	void OnApplicationQuit() {
		string[] prizesForDeletion = PlayerPrefs.GetString("finishLoading").Split(',');
		for(var i = 0; i < prizesForDeletion.Length-1; i++) {
			PlayerPrefs.DeleteKey(prizesForDeletion[i]);
		}
	}
}
