/*
 * Fills one drone card from a Drone profile: the name, the drone images built by MenuSceneScript,
 * one power-up icon per slot and four stat bar fills. Slot i shows supportedSkills[i], and slots
 * beyond the end of that list are hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaDroneItemScript : MonoBehaviour
{
    public Text txtDroneName;
    public Transform powerUpsParent;
    public Transform droneImagesParent;

    public Image imgHealthBarValue;
    public Image imgPowerBarValue;
    public Image imgSpeedBarValue;
    public Image imgMassBarValue;

    public void Populate(Drone droneProfile, MenuSceneScript menuScript)
    {
        txtDroneName.text = droneProfile.name;
        menuScript.PopulateSingleDroneImages(droneProfile.droneIndex, droneProfile.defaultBodyIndex, droneProfile.defaultBaseIndex, droneImagesParent);

        // GetComponentsInChildren also returns an Image on powerUpsParent itself and any active
        // nested Images, in hierarchy order, and each one is treated as a slot.
        Image[] powerUpImages = powerUpsParent.GetComponentsInChildren<Image>();
        int powerUpSlotsCount = powerUpImages.Length;
        int supportedSkillsCount = droneProfile.supportedSkills.Length;

        // Example: four slots and skills {2, 255} give sprite 2 in slot 0 and the orange selector
        // in slot 1, and slots 2 and 3 are hidden.
        for (int i = 0; i < powerUpSlotsCount; i++)
        {
            if (i < supportedSkillsCount)
            {
                byte skillId = droneProfile.supportedSkills[i];

                // A skill id with no matching sprite is logged and skipped, and that slot keeps
                // whatever active state and sprite it already had.
                if (droneProfile.supportedSkills[i] < 0 ||
                    (skillId != 255 && skillId >= menuScript.allPowerUpsSprites.Length))
                {
                    Debug.LogFormat("Current supported skill {0} is not found in all images." +
                        "Drone index {1}", droneProfile.supportedSkills[i], droneProfile.droneIndex);
                    continue;
                }

                Image powerUpImg = powerUpImages[i];
                powerUpImg.gameObject.SetActive(true);

                // Id 255, or a slot index listed in customPowerUpSlotIds, shows the selector
                // sprite in orange with its first child turned on, in place of a skill sprite.
                if (skillId == 255 ||
                    (droneProfile.customPowerUpSlotIds != null &&
                     droneProfile.customPowerUpSlotIds.Contains((byte)i)))
                {
                    powerUpImg.sprite = menuScript.imgPowerUpSelector.sprite;
                    powerUpImg.color = PlayerData.GameOrangeColor;
                    powerUpImg.transform.GetChild(0).gameObject.SetActive(true);
                    skillId = 255;
                }
                else
                {
                    powerUpImg.sprite = menuScript.allPowerUpsSprites[skillId];
                    powerUpImg.color = Color.white;
                    powerUpImg.transform.GetChild(0).gameObject.SetActive(false);
                }
            }
            else
            {
                powerUpImages[i].gameObject.SetActive(false);
            }
        }

        // Health and mass use the profile's fixed values, while power and speed use its default
        // values.
        imgHealthBarValue.fillAmount = droneProfile.healthBarValue;
        imgPowerBarValue.fillAmount = droneProfile.defaultPowerBarValue;
        imgSpeedBarValue.fillAmount = droneProfile.defaultSpeedBarValue;
        imgMassBarValue.fillAmount = droneProfile.massBarValue;
    }
}
