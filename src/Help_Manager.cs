using UnityEngine;

public class Help_Manager : MonoBehaviour
{
    public enum HelpItem
    {
        None,
        Startup,
        PowerOrb,
        DevilOrb
    }

    // Stores current help item alive
    private HelpItem State;

    // Stores last state of game
    public GameManager.GameStates LastState;

    public dfLabel Startup;
    public dfLabel PowerOrb;
    public dfLabel DevilOrb;

    // Shows help menu
    public void ShowHelpMenu(HelpItem Item)
    {
        // 1) Hide preview tetrominoes
        FindObjectOfType<TetroMinoManager>().SetPreviewObjectRenderState(false);

        // 2) Suspend game-play
        State = Item;
        // The current state is saved so that HideHelpMenu can restore it rather than assuming the
        // game was Playing.
        LastState = FindObjectOfType<GameManager>().State;
        FindObjectOfType<GameManager>().State = GameManager.GameStates.Notification;
        FindObjectOfType<GameManager>().Freeze(true);

        // 3) Show help UI
        // Help panel
        GetComponent<dfPanel>().IsEnabled = GetComponent<dfPanel>().IsVisible = true;

        // Help Item panel
        switch(Item)
        {
            case HelpItem.Startup:
            {
                Startup.IsEnabled = Startup.IsVisible = true;
                PowerOrb.IsEnabled = PowerOrb.IsVisible = false;
                DevilOrb.IsEnabled = DevilOrb.IsVisible = false;
            }break;

            case HelpItem.PowerOrb:
            {
                PowerOrb.IsEnabled = PowerOrb.IsVisible = true;
                Startup.IsEnabled = Startup.IsVisible = false;
                DevilOrb.IsEnabled = DevilOrb.IsVisible = false;
            } break;

            case HelpItem.DevilOrb:
            {
                DevilOrb.IsEnabled = DevilOrb.IsVisible = true;
                Startup.IsEnabled = Startup.IsVisible = false;
                PowerOrb.IsEnabled = PowerOrb.IsVisible = false;
            }break;
        }
    }

    // Hides help menu
    private void HideHelpMenu()
    {
        // 1) Restore game-state
        FindObjectOfType<GameManager>().State = LastState;

        // 2) Hide Help UI
        GetComponent<dfPanel>().IsEnabled = GetComponent<dfPanel>().IsVisible = false;

        // 3) Resume game-play
        FindObjectOfType<GameManager>().Freeze(false);

        // 4) Show preview tetrominoes
        FindObjectOfType<TetroMinoManager>().SetPreviewObjectRenderState(true);
    }

    // Called when user clicks OKAY-Button, DIalog box ui
    public void OnButtonClick_OK()
    {
        // Hides the help-menu
        HideHelpMenu();

        // Overrde the lastly opened help dailog
        if (State == HelpItem.Startup)
        {
            FindObjectOfType<GameManager>().RestartGame();
        }
    }
}
