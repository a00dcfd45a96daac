/*
 * Shows a player profile window. ShowProfile opens it with a loading text. For the player's own
 * name it fills the window at once from local PlayerData. For anyone else it asks the server, and
 * ProfileReceived parses the reply into PopulateWindow. For AI players, PopulateWindow works out
 * the map from the rank and reuses a drone cached under the player's name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PlayerProfileWindow : MonoBehaviour
{
    public GameObject loadingText;
    public GameObject windowSubParent;
    public Transform imgStatus;
    public Text txtPlayerName;
    public Text txtRank;
    public Text txtBattleButton;
    public Button btnBattle;
    public Image imgMap;
    public Text txtMapName;
    public Text txtWins;
    public Text txtLosses;
    public Text txtSuddenWins;
    public Text txtSuddenLosses;
    public Text txtWinLooseRatio;
    public Text txtOverallFights;
    public Text txtHighestRank;
    public Text txtDroneName;

    public Transform droneParent;
    public Image imgHealthBar;
    public Image imgPowerBar;
    public Image imgSpeedBar;
    public Image imgMassBar;
    public Image[] imgSupportedPowerUps;
    public ScrollRect scrollView;

    public MenuSceneScript menuScript;
    string playerName;
    bool onlineState;

    public void ShowProfile(string name, bool online)
    {
        scrollView.verticalNormalizedPosition = 1;
        playerName = name;
        onlineState = online;
        gameObject.SetActive(true);

        windowSubParent.SetActive(false);
        loadingText.SetActive(true);

        // The player's own profile is recognised by name only and is never treated as an AI.
        if (name.Equals(PlayerData.MyName))
        {
            PopulateWindow((int)PlayerData.ID, PlayerData.MyName, (int)PlayerData.Rank,
                (int)PlayerData.Wins, (int)PlayerData.SuddenWins, (int)PlayerData.Losses,
                (int)PlayerData.SuddenLosses, (int)PlayerData.HighestRank, PlayerData.UnlockedMapId,
                PlayerData.SelectedDroneIndex, PlayerData.SelectedDrone.currentBodyIndex,
                PlayerData.SelectedDrone.currentBaseIndex, false);
        }
        else
        {
            // The loading text stays up until the reply arrives. The stored playerName labels the
            // window, not a name taken from the reply.
            WebCommunication.instance.Call(WebCommunication.instance.getPlayerProfile,
                new Dictionary<string, string> { { "name", PlayerData.MyName }, { "player_name", name }
            }, ProfileReceived, true);
        }
    }

    void PopulateWindow(int id, string playerName, int rank, int wins, int suddenWins,
        int losses, int suddenLosses, int highestRank, int mapID, int selectedDroneIndex,
        int droneBodyIndex, int droneBaseIndex, bool isAI)
    {
        windowSubParent.SetActive(true);
        loadingText.SetActive(false);

        // Highest rank is raised to the current rank, so it never shows lower.
        if (highestRank < rank)
            highestRank = rank;

        txtPlayerName.text = playerName;
        txtRank.text = rank.ToString();

        // The player's own profile shows as online at once. Other players start offline, and an
        // online check for their id is sent.
        if (PlayerData.ID == id)
        {
            UI_Helper.RemoveGrayscale(imgStatus.gameObject, true);
            imgStatus.GetChild(0).gameObject.SetActive(true);
            btnBattle.gameObject.SetActive(false);
        }
        else
        {
            SetPlayerState(false);
            CommunicationScript.instance.SendMessage(NetworkCommand.FacebookOnlineCheck, new FacebookIdsInfo { gameIds = new uint[] { (uint)id } }, false);
        }

        if (isAI)
        {
            mapID = PlayerData.CalculateUnlockedMapId((uint)rank);
        }

        imgMap.sprite = Resources.Load<Sprite>(string.Format("Maps/MapIcon_{0}", mapID));
        txtMapName.text = PlayerData.MapIdToName(mapID);
        txtWins.text = wins.ToString();
        txtLosses.text = losses.ToString();
        txtSuddenWins.text = suddenWins.ToString();
        txtSuddenLosses.text = suddenLosses.ToString();
        // Example: 7 wins and 2 losses show "3.50", and zero losses shows text instead of dividing
        // by zero. The overall fights count below covers only regular wins and losses.
        txtWinLooseRatio.text = (losses == 0) ? "No losses yet" : string.Format("{0:0.00}", ((float)wins / (float)losses));
        txtOverallFights.text = (wins + losses).ToString();
        txtHighestRank.text = highestRank.ToString();

        if (isAI)
        {
            // The first view of an AI name picks a random drone and caches its drone, body and
            // base index as bytes. Later opens of the same name then show the same drone.
            if (!PlayerData.cachedAIs.ContainsKey(playerName))
            {
                Drone randomDrone = DroneData.GetAIDroneProfile();
                PlayerData.cachedAIs.Add(playerName, new byte[]
                { (byte)randomDrone.droneIndex,(byte)randomDrone.currentBodyIndex, (byte)randomDrone.currentBaseIndex});
            }

            selectedDroneIndex = PlayerData.cachedAIs[playerName][0];
            droneBodyIndex = PlayerData.cachedAIs[playerName][1];
            droneBaseIndex = PlayerData.cachedAIs[playerName][2];
        }

        // Stats and power-ups come from the drone shown, after any AI substitution above.
        Drone selectedDrone = DroneData.allDrones[selectedDroneIndex];
        txtDroneName.text = selectedDrone.name;
        imgHealthBar.fillAmount = selectedDrone.healthBarValue;
        imgPowerBar.fillAmount = selectedDrone.PowerBarValue;
        imgSpeedBar.fillAmount = selectedDrone.SpeedBarValue;
        imgMassBar.fillAmount = selectedDrone.massBarValue;

        menuScript.PopulateSingleDroneImages(selectedDroneIndex, droneBodyIndex, droneBaseIndex, droneParent);

        int slotsCount = imgSupportedPowerUps.Length;
        int supportedSkillsCount = selectedDrone.supportedSkills.Length;

        for (int i = 0; i < slotsCount; i++)
        {
            if (i < supportedSkillsCount)
            {
                byte skillId = selectedDrone.supportedSkills[i];

                if (selectedDrone.supportedSkills[i] < 0 ||
                    (skillId != 255 && skillId >= menuScript.allPowerUpsSprites.Length))
                {
                    Debug.LogFormat("Current supported skill {0} is not found in all images." +
                        "Drone index {1}", selectedDrone.supportedSkills[i], selectedDrone.droneIndex);
                    continue;
                }

                Image powerUpImg = imgSupportedPowerUps[i];
                powerUpImg.gameObject.SetActive(true);

                if (skillId == 255 ||
                    (selectedDrone.customPowerUpSlotIds != null &&
                     selectedDrone.customPowerUpSlotIds.Contains((byte)i)))
                {
                    powerUpImg.sprite = menuScript.imgPowerUpSelector.sprite;
                    powerUpImg.color = PlayerData.GameOrangeColor;
                    powerUpImg.transform.GetChild(0).gameObject.SetActive(true);
                    // Setting 255 here matters, because this value becomes the parameter passed to
                    // the power-up popup for custom slots.
                    skillId = 255;
                }
                else
                {
                    powerUpImg.sprite = menuScript.allPowerUpsSprites[skillId];
                    powerUpImg.transform.GetChild(0).gameObject.SetActive(false);
                    powerUpImg.color = Color.white;
                }
                var powerUpStateManager = powerUpImg.GetComponent<ButtonStateManager>();
                // On release, each shown slot opens the power-up popup with its skill id as a
                // boxed byte. This needs a ButtonStateManager on every slot Image.
                powerUpStateManager.onClickUp = menuScript.powerUpPopupScript.ShowPowerUp;
                powerUpStateManager.upActionParameter = skillId;
            }
            else
            {
                imgSupportedPowerUps[i].gameObject.SetActive(false);
            }
        }
    }

    public void SetPlayerState(bool online)
    {
        // The flag passed to ShowProfile keeps the indicator online even when online is false.
        bool state = online || onlineState;
        // Disabled for now
        btnBattle.gameObject.SetActive(false);

        if (state)
        {
            UI_Helper.RemoveGrayscale(imgStatus.gameObject, true);
            imgStatus.GetChild(0).gameObject.SetActive(true);

        }
        else
        {
            UI_Helper.MakeGrayScale(imgStatus.gameObject, true);
            imgStatus.GetChild(0).gameObject.SetActive(false);
        }
    }

    void ProfileReceived(string data)
    {
        // The expected reply is 11 underscore-separated fields: id, rank, highest rank, wins,
        // losses, sudden wins, sudden losses, AI flag (1 means AI), map id, drone index, and a
        // last field split by hyphens whose second and third parts are the body and base index.
        string[] info = data.Split('_');

        // On a wrong field count the loading text stays shown, while a non-numeric field makes
        // int.Parse throw.
        if (info.Length != 11)
        {
            Debug.Log("Data lenght wrong : " + info.Length);
            return;
        }
        int selectedDroneIndex = int.Parse(info[9]);
        int droneBodyIndex = int.Parse(info[10].Split('-')[1]);
        int droneBaseIndex = int.Parse(info[10].Split('-')[2]);

        // The fields are reordered to match PopulateWindow's parameters, so wins, sudden wins and
        // losses come from fields 3, 5 and 4.
        PopulateWindow(int.Parse(info[0]), playerName, int.Parse(info[1]), int.Parse(info[3]),
            int.Parse(info[5]), int.Parse(info[4]), int.Parse(info[6]),
            int.Parse(info[2]), int.Parse(info[8]), selectedDroneIndex,
            droneBodyIndex, droneBaseIndex, int.Parse(info[7]) == 1);
    }
}
