using UnityEngine;
using UnityEngine.UI;

public class ui_main : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Any tap that is not on UI switches to the game state.
        if (Input.GetMouseButtonDown(0) && ui_pointerState.isPointerOnUI == false)
        {
            GameManager.instance.st_game = GameManager.en_game.game;
        }
    }
}
