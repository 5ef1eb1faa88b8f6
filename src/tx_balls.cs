/*
 * Shows the live ball count; once the game is cleared, it counts the count taken on enable down
 * each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class tx_balls : MonoBehaviour {

	public Text tx;

	int score;

	void OnEnable()
	{
		score = Ball.ar_instance.Count;
		tx.text = Ball.ar_instance.Count.ToString();
	}

	// Update is called once per frame
	void Update () {
		switch(GameManager.instance.st_game)
		{
		default:
			tx.text = Ball.ar_instance.Count.ToString();
			break;
		case GameManager.en_game.clear:
			
			if(score > 0)
			{
				// Steps down by 2.5% of the remaining score, at least 1: 200 drops by 5 and 30 by
				// 1.
				int m = Mathf.RoundToInt(-score * 0.025f);
				
				if(m > -1)
				{
					m = -1;
				}
			
				score += m;
			}
			
			
			tx.text = score.ToString();
			break;
		}
	}
}
