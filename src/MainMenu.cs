using UnityEngine;

public class MainMenu : MonoBehaviour 
{
	void Start () 
	{
		AudioManager.Instance.Play("MianBgm");
	}

	// Level mode goes through level select; Challenge and Survival go straight to loading.
	public void ClickLevel()
	{
		GameManager.CurrentMode = GameManager.GameMode.Level;
		Application.LoadLevel(1);
	}

	public void ClickChallenge()
	{
		GameManager.CurrentMode = GameManager.GameMode.Challenge;
		Application.LoadLevel(2);
	}

	public void ClickSurvival()
	{
		GameManager.CurrentMode = GameManager.GameMode.Survival;
		Application.LoadLevel(2);
	}
}
