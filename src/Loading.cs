/*
 * Loading screen that shows one random message and loads scene 3 in the background. It holds scene
 * activation until a displayed counter has risen from 1 to 100 percent, one step per frame.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {

	public Transform slider;
	public Transform percetage;
	public GameObject[] Messages;

	// Use this for initialization
	void Start () 
	{
		// Random.Range with ints excludes the upper bound, so any message can be picked; with no
		// messages the loop shows nothing.
		int randomIndex = Random.Range(0, Messages.Length);
		for(int i = 0; i < Messages.Length; i++)
		{
			Messages[i].SetActive(i == randomIndex);
		}
		LoadGame();
	}
	
	public void LoadGame()
	{
		StartCoroutine(StartLoading(3));
	}
 
	IEnumerator StartLoading(int scene)
	{
		int displayProgress = 0;
		int toProgress = 100;
		AsyncOperation op = Application.LoadLevelAsync(scene);
		// Activation is held so the new scene cannot replace this one before the counter finishes.
		op.allowSceneActivation = false;
		while (displayProgress<toProgress)
		{
			displayProgress++;
			SetLoadingPercentage(displayProgress);
			// One step per frame, so 100 frames in total, about 1.7 s at 60 fps.
			yield return new WaitForEndOfFrame();
		}
		op.allowSceneActivation = true;
	}
	
	void SetLoadingPercentage(int progress)
	{
		slider.GetComponent<UISlider>().value = progress/100F;
		percetage.GetComponent<UILabel>().text = progress + "%";
	}
}
