using UnityEngine;

/// <summary>
/// The in-game panel: time, kills and score, and the overlay that flashes when the player is hurt.
/// </summary>
public class UIInit : MonoBehaviour 
{
	public UILabel TimeLabel;
	public UILabel KillLabel;
	public UILabel ScoreLabel;
	public GameObject Hurt;

	float hurtTime = 0;

	void Update () 
	{
		Hurt.SetActive(Time.time < hurtTime);
		TimeLabel.text = TimeUtil.FormatSecondToString((int)GameManager.instance._CurTime, false);
		KillLabel.text = GameManager.instance.KillEnemyNum.ToString();
		ScoreLabel.text = GameManager.instance._CurScore.ToString();
	}

	public void GetHurt()
	{
		// The overlay stays for half a second of game time.
		hurtTime = Time.time + 0.5f;
		Hurt.SetActive(true);
	}
}
