/*
 * Level select screen. On Start it unlocks the buttons for levels 2–20 whose PlayerPrefs key
 * LevelN is 1 and locks the rest. The Next and Previous buttons slide between two pages with
 * tweens; each click hides its own button, and OnFinished shows a button again only when the
 * incoming page arrives. GoLevel stores the chosen number as CurLevel and loads scene 2.
 */
using UnityEngine;

public class LevelUnLocker : MonoBehaviour 
{
	public GameObject NextPage;
	public GameObject PreviousPage;
	public GameObject Page1;
	public GameObject Page2;

	void Start () 
	{
		AudioManager.Instance.Play("MianBgm");
		// Level 1 is left as laid out in the scene. Levels 2–10 are found on Page1 and 11–20 on
		// Page2 by path, e.g. UI Root/Page2/Level11/Lock.
		for(int i = 2; i<=20 ; i++)
		{
			if(i < 11)
			{
				GameObject.Find("UI Root/Page1/Level"+i+"/Num").SetActive(true);
				// GameManager.NextLevel sets these flags to 1.
				if(PlayerPrefs.GetInt("Level" + i, 0) == 1)
				{
					GameObject.Find("UI Root/Page1/Level"+i).GetComponent<BoxCollider>().enabled = true;
					GameObject.Find("UI Root/Page1/Level"+i+"/Lock").SetActive(false);
				}
				else
				{
					GameObject.Find("UI Root/Page1/Level"+i).GetComponent<BoxCollider>().enabled = false;
					GameObject.Find("UI Root/Page1/Level"+i+"/Lock").SetActive(true);
				}
			}
			else
			{
				GameObject.Find("UI Root/Page2/Level"+i+"/Num").SetActive(true);
				if(PlayerPrefs.GetInt("Level" + i, 0) == 1)
				{
					GameObject.Find("UI Root/Page2/Level"+i).GetComponent<BoxCollider>().enabled = true;
					GameObject.Find("UI Root/Page2/Level"+i+"/Lock").SetActive(false);
				}
				else
				{
					GameObject.Find("UI Root/Page2/Level"+i).GetComponent<BoxCollider>().enabled = false;
					GameObject.Find("UI Root/Page2/Level"+i+"/Lock").SetActive(true);
				}
			}
		}
		// The screen starts on page one, which has no earlier page.
		PreviousPage.SetActive(false);
	}

	public void ClickNext()
	{
		// Takes the handler off the tween that is about to leave, so its finishing does not show a
		// button again.
		EventDelegate.Remove(Page1.GetComponent<TweenPosition>().onFinished, OnFinished);

		NextPage.SetActive(false);
		TweenPosition outgoing = Page1.GetComponent<TweenPosition>();
		outgoing.from = new Vector3(-8,0,0);
		// Page1 slides 1272 units left, to -1280, while Page2 slides in from the right after half
		// a second.
		outgoing.to = new Vector3(-1280,0,0);
		outgoing.delay = 0;
		outgoing.enabled = true;
		outgoing.ResetToBeginning();

		TweenPosition incoming = Page2.GetComponent<TweenPosition>();
		incoming.from = new Vector3(1280,0,0);
		incoming.to = new Vector3(-8,0,0);
		incoming.delay = 0.5F;
		incoming.enabled = true;
		EventDelegate.Add(incoming.onFinished, OnFinished);
		// ResetToBeginning restarts each tween from its new from value.
		incoming.ResetToBeginning();
	}

	public void ClickPrevious()
	{
		// Same as ClickNext with the directions reversed.
		EventDelegate.Remove(Page2.GetComponent<TweenPosition>().onFinished, OnFinished);

		PreviousPage.SetActive(false);
		TweenPosition outgoing = Page2.GetComponent<TweenPosition>();
		outgoing.from = new Vector3(-8,0,0);
		outgoing.to = new Vector3(1280,0,0);
		outgoing.delay = 0;
		outgoing.enabled = true;
		outgoing.ResetToBeginning();	
		
		TweenPosition incoming = Page1.GetComponent<TweenPosition>();
		incoming.from = new Vector3(-1280,0,0);
		incoming.to = new Vector3(-8,0,0);
		incoming.delay = 0.5F;
		incoming.enabled = true;
		EventDelegate.Add(incoming.onFinished, OnFinished);
		incoming.ResetToBeginning();
	}

	private void OnFinished()
	{
		// Tells the pages apart by the finishing tween's object name. Page1 arriving shows Next;
		// any other object shows Previous.
		if(UITweener.current.name == "Page1")
			NextPage.SetActive(true);
		else
			PreviousPage.SetActive(true);
	}

	public void GoLevel(GameObject levelNum)
	{
		Debug.Log(int.Parse(levelNum.GetComponent<UILabel>().text));
		// The label text must parse as an integer; it becomes the 1-based CurLevel that
		// GameManager reads.
		PlayerPrefs.SetInt("CurLevel", int.Parse(levelNum.GetComponent<UILabel>().text));
		Application.LoadLevel(2);
	}

	public void BackMain()
	{
		Application.LoadLevel(0);
	}

	void Update () {
		// Escape or the Menu key returns to scene 0.
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
		{
			Application.LoadLevel(0);
		}
	}
}
