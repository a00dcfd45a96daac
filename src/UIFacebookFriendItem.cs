/*
 * Fills one friend row from a FacebookProfileInfo and turns its battle button into a challenge. A
 * click sends ChallengePlayer with the friend's gameID and the player's name, marks the row as
 * waiting, and asks MenuSceneScript to disable the other rows' buttons. Populate must run first,
 * because the click handler uses the profile and menu it stores.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the friends window: a friend's name, rank, position and online state, and the
/// battle button that challenges him.
/// </summary>
public class UIFacebookFriendItem : MonoBehaviour
{
    public Text txtName;
    public Text txtRank;
    public Text txtPosition;
    public Image imgOnlineStatus;
    public Button btnBattle;
    public Text txtBattleButton;

    public FacebookProfileInfo fbProfile;
    MenuSceneScript menuScript;

    public void Populate(FacebookProfileInfo profile, MenuSceneScript menuScript)
    {
        this.fbProfile = profile;
        this.menuScript = menuScript;

        txtName.text = profile.nickname;
        txtRank.text = profile.rank.ToString();
        // Position is shown with a trailing dot, so 3 becomes "3.".
        txtPosition.text = profile.position.ToString() + ".";
        imgOnlineStatus.color = profile.isOnline ? PlayerData.GameGreenColor : Color.white;

        // The player's own row has no battle button; offline friends can't be challenged.
        btnBattle.gameObject.SetActive(profile.gameID != PlayerData.ID);
        txtBattleButton.text = "Battle";
        // Both clickability and the grey look follow isOnline, so the button looks the way it
        // behaves.
        btnBattle.interactable = profile.isOnline;
        if (profile.isOnline)
            UI_Helper.RemoveGrayscale(btnBattle.gameObject, true);
        else
            UI_Helper.MakeGrayScale(btnBattle.gameObject, true);
    }

    public void OnBattleClicked()
    {
        CommunicationScript.instance.SendMessage(NetworkCommand.ChallengePlayer, new ChallengeInfo
        {
            playerId = fbProfile.gameID,
            playerName = PlayerData.MyName
        }, false);
        // Locking the button here stops a second ChallengePlayer message from the same row.
        txtBattleButton.text = "Waiting...";
        btnBattle.interactable = false;
        menuScript.DisableBattleButtonsAllFriends(fbProfile.gameID);
    }

    public void BattleNotHappening(string reason)
    {
        // Only forwards reason as the button text; the button is then greyed and locked, just like
        // a button disabled by the menu.
        DisableBattleButton(reason);
    }

    public void DisableBattleButton(string text)
    {
        txtBattleButton.text = text;
        btnBattle.interactable = false;
        UI_Helper.MakeGrayScale(btnBattle.gameObject, true);
    }
}
