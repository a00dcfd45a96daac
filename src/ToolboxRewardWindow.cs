/*
 * Shows a toolbox reward window. Each enable rolls the four reward counts to their new values,
 * resets the picture, and starts the opening animation for the toolbox type. Each click plays the
 * next numbered popup animation for that type. Disabling restores the default sprite and hides
 * every child under the reward counters' parent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ToolboxRewardWindow : MonoBehaviour 
{
	[System.NonSerialized]
	public int rewardItemOne;
	[System.NonSerialized]
	public int rewardItemTwo;
	[System.NonSerialized]
	public int rewardItemThree;
	[System.NonSerialized]
	public int rewardItemFour;

	public RollingNumberEffect rlnItemOne;
	public RollingNumberEffect rlnItemTwo;
	public RollingNumberEffect rlnItemThree;
	public RollingNumberEffect rlnItemFour;

	public GameObject tutorialHand;

	public Sprite defaultSprite;
	public Image imgDefault;

	public int toolboxType;

	private int toolboxClickCounter;
	public Animator animator;

	public void OnToolboxClicked()
	{
		if(tutorialHand != null)
			tutorialHand.SetActive (false);

		string playName = string.Empty;

		if (toolboxType == 0)
			playName = "ItemPopup_";
		else if (toolboxType == 1)
			playName = "FreeItemPopup_";
		else if (toolboxType == 2)
			playName = "DoubleItem_";

		// The state name is the type prefix plus the click count, so the third click on type 1
		// plays "FreeItemPopup_2". A type outside 0 to 2 plays a state named only by the number.
		animator.Play (playName + toolboxClickCounter);

		AudioManager.PlaySound (Sounds.Button, 1.0f);

		toolboxClickCounter++;
	}

	void OnEnable()
	{		
		StartCoroutine (EnableWindow ());	
	}

	public void AssignSprite()
	{
		Debug.Log ("AssignSprite : " + defaultSprite.texture.name);
		imgDefault.sprite = defaultSprite;
	}

	IEnumerator EnableWindow()
	{
		// The click count restarts each time the window opens, so the first click always plays
		// state 0.
		toolboxClickCounter = 0;

		// Each counter rolls from its previously shown value to the new reward over 0.3 s.
		rlnItemOne.UpdateNumber (rewardItemOne, 0.3f);
		rlnItemTwo.UpdateNumber (rewardItemTwo, 0.3f);
		rlnItemThree.UpdateNumber (rewardItemThree, 0.3f);
		rlnItemFour.UpdateNumber (rewardItemFour, 0.3f);

		Debug.Log ("defaultSprite : " + defaultSprite.texture.name);
		imgDefault.sprite = defaultSprite;

		// The animator is enabled and played only after this frame has ended.
		yield return new WaitForEndOfFrame ();

		animator.enabled = true;

		if (toolboxType == 0)
			animator.Play ("InitialRed");
		else if (toolboxType == 1)
			animator.Play ("InitialYellow");
		else if (toolboxType == 2)
			animator.Play ("InitialPurple");

		if (tutorialHand != null) 
		{
			// The tutorial hand appears 0.8 s after the opening animation starts.
			yield return new WaitForSeconds (0.8f);
			tutorialHand.SetActive (true);
		}
	}

	void OnDisable()
	{
		AssignSprite ();

		// Every child of the first counter's parent is deactivated.
		Transform t = rlnItemOne.transform.parent;

		for(int i = 0, c = t.childCount; i < c; ++i)
		{
			t.GetChild (i).gameObject.SetActive (false);
		}
	}
}
