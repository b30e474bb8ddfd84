/*
 * Lets the Escape key close the shop of the game this object belongs to. The call goes to that
 * game's controller, chosen by the game field.
 */
using UnityEngine;
using UnityEngine.UI;

public class closePopUp : MonoBehaviour
{
    /// <summary>
    /// Chooses which game's controller the Escape key closes.
    /// </summary>
    public int game; 		

    private void Start()
    {
        
    }

    void Update()
    {
        // On Android the back button also reports as Escape. Values 1 to 9 each reach one
        // controller's CloseShop through its static instance, which must be set in the running
        // scene. Any other value makes the key do nothing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (game == 1)
            {
                player1.instance.CloseShop();
            }
            else if(game == 2)
            {
                player2.instance.CloseShop();
            }
            else if (game == 3)
            {
                player3.instance.CloseShop();
            }
            else if (game == 4)
            {
                player4.instance.CloseShop();
            }
            else if (game == 5)
            {
                game5Controller.instance.CloseShop();
            }
            else if (game == 6)
            {
                player6.instance.CloseShop();
            }
            else if (game == 7)
            {
                stickHeroGamePlay.instance.CloseShop();
            }
            else if (game == 8)
            {
                DrasariaGameController.instance.CloseShop();
            }
            else if (game == 9)
            {
                QuadeRel_GameController.instance.CloseShop();
            }
        }
    }
}
