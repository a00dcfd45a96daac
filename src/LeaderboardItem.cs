/*
 * Fills one leaderboard row. A click opens the player's profile, passing the stored name and
 * online flag to the menu's profile window.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardItem : MonoBehaviour
{
    public Text txtName;
    public Text txtWins;
    public Text txtLosses;
    public Text txtRank;
    public Text txtPosition;

    public Image imgOnlineStatus;

    MenuSceneScript menuScript;

    string playerName;
    bool isOnline;

    public void Populate(string playerName, string playerWins, string playerLosses, string playerRank, int position, MenuSceneScript menuScript)
    {
        this.menuScript = menuScript;

        this.playerName = playerName;
        txtName.text = playerName;

        if (txtWins != null)
            txtWins.text = playerWins;
        if (txtLosses != null)
            txtLosses.text = playerLosses;
        txtRank.text = playerRank;
        // Example: position 3 shows as "3.".
        txtPosition.text = position.ToString() + ".";

        // Every row starts offline. SetOnlineState then turns the status image green and shows its
        // first child.
        SetOnlineState(false);
    }

    public void OnPlayerClicked()
    {
        menuScript.profileWindow.ShowProfile(playerName, isOnline);
    }

    public void SetOnlineState(bool state)
    {
        isOnline = state;
        imgOnlineStatus.color = state ? PlayerData.GameGreenColor : Color.white;
        imgOnlineStatus.transform.GetChild(0).gameObject.SetActive(state);
    }
}
