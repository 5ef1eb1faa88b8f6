/*
 * Displays the total score, counting up toward it during the clear state and showing it directly
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class tx_score : MonoBehaviour
{
    public Text tx;

    int score = 0;

    private void OnEnable()
    {
        if (GameManager.instance != null)
        {
            score = GameManager.instance.totalScore;
            tx.text = GameManager.instance.totalScore.ToString();
        }
    }

    void Update()
    {

        switch (GameManager.instance.st_game)
        {
            case (GameManager.en_game.clear):

                if (score < GameManager.instance.totalScore)
                {
                    // Each frame adds 2.5% of the gap, with a minimum of 1. A gap of 400 adds 10
                    // and small gaps add 1, so the count eases in and stops exactly on the total.
                    int plus = Mathf.RoundToInt((GameManager.instance.totalScore - score) * 0.025f);
                    if (plus < 1)
                        plus = 1;

                    score += plus;
                }

                tx.text = score.ToString();
                break;

            default:
                tx.text = GameManager.instance.totalScore.ToString();
                break;
        }
    }
}
