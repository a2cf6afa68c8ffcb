using UnityEngine;

public class CarStatus : MonoBehaviour 
{
	public int score = 50;

	// Reports the destroyed car and its score.
	public void ApplyScore()
	{
		GameManager.instance.DestroyCar(score);
	}
}
