/*
 * Runs a five-entry vehicle selection screen. The left and right buttons move a private index
 * between 1 and 5. Every frame, Update redraws six stat bars, shows one of five colour objects,
 * and checks the saved "myCash" value to decide whether the current entry is locked. The choice is
 * exposed through static fields: robot holds the index and sel says whether selecting is allowed.
 * btnSelect loads the next scene when sel is true; otherwise it shows a popup, blocks navigation,
 * and a coroutine hides the popup 1.5 seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class excavatorselectionscript : MonoBehaviour {
	public GameObject Lock;
	public GameObject Price;
	public GameObject green;
	public GameObject white;
	public GameObject yellow;
	public GameObject red;
	public GameObject gray;
	public GameObject left;
	public GameObject right;
	public GameObject PopUp;
	public Image[] infoBars;
	/// <summary>
	/// Static so later code can read the pick; Start resets it to 1 each time this scene loads.
	/// </summary>
	public static int robot=1;
	/// <summary>
	/// Update recomputes this every frame: it is true only while the shown entry is unlocked.
	/// </summary>
	public static bool sel;
	/// <summary>
	/// While true, btnLeft and btnRight ignore presses.
	/// </summary>
	public static bool isPopUpAppeard;
	public Text prices;
	public Text Cash;

	/// <summary>
	/// Kept within 1..5 by the button handlers.
	/// </summary>
	int exnumber = 1;
	void Start () {
		// WaitForSeconds in hidePopup runs on scaled time, so a leftover timeScale of 0 would stop
		// the popup from closing.
		Time.timeScale = 1;
		isPopUpAppeard = false;
		robot = 1;
	 sel = false;
	 exnumber = 1;
		Cash.text = PlayerPrefs.GetInt ("myCash").ToString();
	}
	
	// Update is called once per frame
	void Update () {
		// Escape is the Android back button; it loads the scene one build index earlier.
		if (Input.GetKeyUp (KeyCode.Escape) && Application.platform == RuntimePlatform.Android) {
			Application.LoadLevel (Application.loadedLevel - 1);
		}
		// Entry 1 has no cash check and is always unlocked.
		if (exnumber == 1) {
			Lock.SetActive(false);
			sel=true;
			Price.SetActive(false);
			infoBars[0].fillAmount=0.3f;
			infoBars[1].fillAmount=0.1f;
			infoBars[2].fillAmount=0.2f;
			infoBars[3].fillAmount=.35f;
			infoBars[4].fillAmount=0.3f;
			infoBars[5].fillAmount=0.2f;
		}
		else if (exnumber == 2) {
			infoBars[0].fillAmount=0.35f;
			infoBars[1].fillAmount=0.1f;
			infoBars[2].fillAmount=0.25f;
			infoBars[3].fillAmount=0.4f;
			infoBars[4].fillAmount=0.35f;
			infoBars[5].fillAmount=0.25f;
			// Locks by threshold: with 250 saved cash, this branch shows the lock and "300 $" and
			// sets sel false.
			if(PlayerPrefs.GetInt("myCash")>=300)
			{
					Lock.SetActive(false);
					sel=true;
					Price.SetActive(false);
			}
			else
			{
					Lock.SetActive(true);
					prices.text="300 $";
					Price.SetActive(true);
					sel=false;
			}
						}
		else if (exnumber == 3) {
			infoBars[0].fillAmount=0.5f;
			infoBars[1].fillAmount=0.3f;
			infoBars[2].fillAmount=0.35f;
			infoBars[3].fillAmount=.6f;
			infoBars[4].fillAmount=0.45f;
			infoBars[5].fillAmount=.35f;
			if(PlayerPrefs.GetInt("myCash")>=1000)
			{
					Lock.SetActive(false);
					sel=true;
					Price.SetActive(false);
			}
			else
			{
					Lock.SetActive(true);
					prices.text="1000 $";
					Price.SetActive(true);
					sel=false;
			}
						}
		else if (exnumber == 4) {
			infoBars[0].fillAmount=0.7f;
			infoBars[1].fillAmount=0.6f;
			infoBars[2].fillAmount=.5f;
			infoBars[3].fillAmount=.75f;
			infoBars[4].fillAmount=0.7f;
			infoBars[5].fillAmount=.8f;
			if(PlayerPrefs.GetInt("myCash")>=2000)
			{
					Lock.SetActive(false);
					sel=true;
					Price.SetActive(false);
			}
			else
			{
					Lock.SetActive(true);
					prices.text="2000 $";
					Price.SetActive(true);
					sel=false;
			}
						}
		else if (exnumber == 5) {
			infoBars[0].fillAmount=0.90f;
			infoBars[1].fillAmount=0.93f;
			infoBars[2].fillAmount=0.82f;
			infoBars[3].fillAmount=.91f;
			infoBars[4].fillAmount=.85f;
			infoBars[5].fillAmount=.95f;
			if(PlayerPrefs.GetInt("myCash")>=3000)
			{
					Lock.SetActive(false);
					sel=true;
					Price.SetActive(false);
			}
			else
			{
					Lock.SetActive(true);
					prices.text="3000 $";
					Price.SetActive(true);
					sel=false;
			}
						}
		// Activates only the object matching the index and copies the index into robot; for entry
		// 1 it also blanks the price text.
		if(exnumber==1) //1
		{
			green.SetActive(true);
			white.SetActive(false);
			yellow.SetActive(false);
			red.SetActive(false);
			gray.SetActive(false);
			robot=1;
			print("left click"+ robot +"xx");
			prices.text=" ";
		}
		else if(exnumber==2) //2
		{
			green.SetActive(false);
			white.SetActive(true);
			yellow.SetActive(false);
			red.SetActive(false);
			gray.SetActive(false);
			robot=2;
			print("left click"+ robot+"yy");
		}
		else if(exnumber==3) //3
		{
			green.SetActive(false);
			white.SetActive(false);
			yellow.SetActive(true);
			red.SetActive(false);
			gray.SetActive(false);
			robot=3;
			print("left click"+ robot+"yy");
		}
		else if(exnumber==4) //4
		{
			green.SetActive(false);
			white.SetActive(false);
			yellow.SetActive(false);
			red.SetActive(true);
			gray.SetActive(false);
			robot=4;
			print("left click"+ robot+"yy");
		}
		else if(exnumber==5) //5
		{
			green.SetActive(false);
			white.SetActive(false);
			yellow.SetActive(false);
			red.SetActive(false);
			gray.SetActive(true);
			robot=5;
			print("left click"+ robot+"yy");
		}

	}

	//left btn
	public void btnLeft()
	{
	print("left click"+ robot+ "");
		if(isPopUpAppeard==false)
		{
		// Stops at 1 instead of wrapping.
		if(exnumber>1){
				exnumber--;
		}}
	}
	//right btn
	public void btnRight()
	{
			print("rite click"+ robot+ "");
		if(isPopUpAppeard==false)
		{
			// Stops at 5 instead of wrapping.
			if(exnumber<5){
				exnumber++;
			}}
	}
	//select btn
	public void btnSelect()
	{
			// sel comes from the latest Update, so it matches the entry currently shown.
			if (sel) {
				Application.LoadLevel (Application.loadedLevel + 1);	
			}
			else {
				print("Cash is Low........");
				isPopUpAppeard=true;
				// Scales the popup up to full size over 0.5 s with a spring ease.
				iTween.ScaleTo(PopUp,iTween.Hash("time",0.5,"x",1f,"y",1f,"islocal",true,"easeType",iTween.EaseType.spring));
				StartCoroutine(hidePopup());
			}
	}
	/// <summary>
	/// After 1.5 s it re-enables navigation, then shrinks the popup to zero scale over 0.5 s.
	/// </summary>
	IEnumerator hidePopup()
	{
		yield return new WaitForSeconds(1.5f);
		isPopUpAppeard=false;
		iTween.ScaleTo(PopUp,iTween.Hash("time",0.5,"x",0f,"y",0f,"islocal",true,"easeType",iTween.EaseType.linear));
	}
}
