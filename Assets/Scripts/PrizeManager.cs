/*
 * Keeps the prize catalogue in PlayerPrefs. When the network is reachable at Awake, it downloads a
 * text file from prizeURL with one prize per line and eleven '|'-separated fields, and stores each
 * field under keys built from the prize name. Names go to "prizes", each followed by a comma, and
 * "loadPrize" becomes "True". Claimed, achievement and finished-loading flags are written only
 * when absent, so local progress survives a refresh. savePrizesToText serializes Prize objects
 * into the same keys and into prize.txt under persistentDataPath.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// One prize entry; the fields hidden in the inspector hold runtime state.
/// </summary>
[System.Serializable]
public class Prize {
	public string prizeName;
	/// <summary>
	/// Stored as "prizeHeight" plus the name and subtracted from the total score when the prize is
	/// claimed.
	/// </summary>
	public float height;
	public string[] spritesheets;
	[HideInInspector]
	public Texture[] prize;
	public string[] prizeURL;
	[HideInInspector]
	public Texture[] prizePictures;
	public string[] prizePicturesURL;
	[HideInInspector]
	public bool claimed;
	public string trophySmall;
	public string trophyBig;
	[HideInInspector]
	public bool showAchievement;
	public string inGameAchievement;
	public string certificate;
	[HideInInspector]
	public bool finishedLoading;
}

public class PrizeManager : MonoBehaviour {
	
	public string prizeURL;
	
	private bool isConnectedToInternet;
	// Use this for initialization
	
	void Awake() {
		if(iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable)
		{
			isConnectedToInternet = true;
		}
		
		if(isConnectedToInternet) {
			StartCoroutine(loadPrizes());
		}
	}
	
	IEnumerator loadPrizes() {
		// A failed download leaves the existing prefs untouched.
		WWW www = new WWW(prizeURL);
		yield return www;
		
		if(www.error == null) {
			parsePrizesToPrefs(www.text);
		}
	}
	
	void savePrizesToText(Prize[] prizes) {
		string prizeString = string.Empty;
		string prizeText = string.Empty;
		
		for(var i = 0; i < prizes.Length; i++) {
			Prize prize = prizes[i];
			string singlePrizeText = string.Empty;
			// Every name is followed by a comma, giving the "a,b," shape that readers split while
			// skipping the last piece.
			prizeString += prize.prizeName + ",";
			singlePrizeText += prize.prizeName + "|";
			PlayerPrefs.SetFloat("prizeHeight"+prize.prizeName, prize.height);
			// Field order matches what parsePrizesToPrefs reads: name, height, sprites, prize
			// URLs, picture URLs, claimed, small trophy, big trophy, in-game achievement,
			// certificate, finished loading.
			singlePrizeText += prize.height + "|";
			string spriteString = string.Empty;
			for(var j = 0; j < prize.spritesheets.Length; j++) {
				spriteString += prize.spritesheets[j] + ",";
			}
			PlayerPrefs.SetString("prizeSprites"+prize.prizeName, spriteString);
			singlePrizeText += spriteString + "|";
			
			string prizeURL = string.Empty;
			for(var j = 0; j < prize.prizeURL.Length; j++) {
				prizeURL += prize.prizeURL[j] + ",";
			}
			PlayerPrefs.SetString("prizeURL" + prize.prizeName, prizeURL);
			singlePrizeText += prizeURL + "|";
			
			string picURL = string.Empty;
			for(var j = 0; j < prize.prizePicturesURL.Length; j++) {
				picURL += prize.prizePicturesURL[j] + ",";
			}
			PlayerPrefs.SetString("prizePicturesURL"+prize.prizeName, picURL);
			singlePrizeText += picURL + "|";
			
			// Written only when missing, so a claim already recorded on the device is kept.
			if(PlayerPrefs.GetString("prizeClaimed"+prize.prizeName, string.Empty) == string.Empty) {
				PlayerPrefs.SetString("prizeClaimed"+prize.prizeName, prize.claimed.ToString());
			}
			singlePrizeText += prize.claimed + "|";
			
			PlayerPrefs.SetString("prizeTrophySmall"+prize.prizeName, prize.trophySmall);
			singlePrizeText += prize.trophySmall + "|";
			
			PlayerPrefs.SetString("prizeTrophyBig"+prize.prizeName, prize.trophyBig);
			singlePrizeText += prize.trophyBig + "|";
			
			PlayerPrefs.SetString("prizeInGameAchievement"+prize.prizeName, prize.inGameAchievement);
			singlePrizeText += prize.inGameAchievement + "|";
			
			PlayerPrefs.SetString("prizeCertificate"+prize.prizeName, prize.certificate);
			singlePrizeText += prize.certificate + "|";
			
			if(PlayerPrefs.GetString("prizeFinishLoading"+prize.prizeName, string.Empty) == string.Empty) {
				PlayerPrefs.SetString("prizeFinishLoading"+prize.prizeName, prize.finishedLoading.ToString());
			}
			singlePrizeText += prize.finishedLoading;
			
			prizeText += singlePrizeText + "\n";
		}
		string filePath = Application.persistentDataPath + "/prize.txt";
		// Overwrites any earlier prize.txt.
		System.IO.File.WriteAllText(filePath, prizeText);
		
		PlayerPrefs.SetString("prizes", prizeString);
	
	}
	
	void parsePrizesToPrefs(string text) {
		string[] prizesLine = text.Split('\n');
		string prizeString = string.Empty;
		// The last piece is skipped: "A|...\nB|...\n" splits into three pieces and yields two
		// prizes. A line with fewer than eleven fields throws an index exception.
		for(var i = 0; i < prizesLine.Length-1; i++) {
			string[] prize = prizesLine[i].Split('|');
			
			Prize prizeObj = new Prize();
			prizeObj.prizeName = prize[0];
			prizeString += prizeObj.prizeName + ",";
			// The invariant culture parses "1.5" with a dot whatever the device locale.
			prizeObj.height = float.Parse(prize[1], System.Globalization.CultureInfo.InvariantCulture);
			PlayerPrefs.SetFloat("prizeHeight" + prizeObj.prizeName, prizeObj.height);
			PlayerPrefs.SetString("prizeSprites" + prizeObj.prizeName, prize[2]);
			PlayerPrefs.SetString("prizeURL" + prizeObj.prizeName, prize[3]);
			PlayerPrefs.SetString("prizePicturesURL" + prizeObj.prizeName, prize[4]);
			if(PlayerPrefs.GetString("prizeClaimed"+prizeObj.prizeName, string.Empty) == string.Empty) {
				PlayerPrefs.SetString("prizeClaimed"+prizeObj.prizeName, prize[5]);
			}
			PlayerPrefs.SetString("prizeTrophySmall"+prizeObj.prizeName, prize[6]);
			PlayerPrefs.SetString("prizeTrophyBig"+prizeObj.prizeName, prize[7]);
			PlayerPrefs.SetString("prizeInGameAchievement"+prizeObj.prizeName, prize[8]);
			// The download has no achievement field, so this flag starts as "False" and is never
			// overwritten here.
			if(PlayerPrefs.GetString("prizeShowAchievement"+prizeObj.prizeName, string.Empty) == string.Empty) {
				PlayerPrefs.SetString("prizeShowAchievement"+prizeObj.prizeName, "False");
			}
			PlayerPrefs.SetString("prizeCertificate"+prizeObj.prizeName, prize[9]);
			if(PlayerPrefs.GetString("prizeFinishLoading"+prizeObj.prizeName, string.Empty) == string.Empty) {
				PlayerPrefs.SetString("prizeFinishLoading"+prizeObj.prizeName, prize[10]);
			}
			
			
		}
		
		PlayerPrefs.SetString("prizes", prizeString);
		PlayerPrefs.SetString("loadPrize", "True");
	}
	
}
