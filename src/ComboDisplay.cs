/*
 * Shows the player's combo as a row of icons. Awake gathers one Image per child of the "Icons"
 * child. Update mirrors the display to the player's facing and polls the conductor for new beats.
 * UpdateIcons lights the newest filled combo slot with its move's sprite, tilts it at random, and
 * schedules InvokeMe half a beat later to fade that slot out over one beat. ClearIcons sets the
 * sprites of all four slots from the combo list.
 */
using UnityEngine;
using UnityEngine.UI;


public class ComboDisplay : MonoBehaviour {

	Conductor conductor;
	PlayerBase player;

    Image[] icons;
    Image[] frames;

    public Sprite[] sprites;

	RectTransform rect;

    public float rotationVariance = 0.45f;

	void Awake() {
		conductor = FindObjectOfType<Conductor>();
		player = transform.parent.GetComponent<PlayerBase>();
		rect = GetComponent<RectTransform>();

		// The icons array follows the order of the children, so child i shows combo slot i.
		Transform iconFolder = transform.FindChild("Icons");

		icons = new Image[iconFolder.childCount];
		for(int i = 0; i < iconFolder.childCount; i++)
			icons[i] = iconFolder.GetChild(i).GetComponent<Image>();
	}

	void Update() {

		// PlayerMove faces the player right with the identity rotation (y = 0) and left with the
		// quaternion (0,180,0,0), so this test separates the two facings.
		if(player.transform.rotation.y == 0)
			rect.localRotation = new Quaternion (0,0,0,0);
		else
            rect.localRotation  =  new Quaternion(0, 180, 0, 0);
        
        // UpdateBeatFocus is called on every new beat but has an empty body.
        if (conductor.isNewBeat())
            UpdateBeatFocus();
	}

	public void UpdateBeatFocus() {
	}

	public void UpdateIcons() {
		string[] comboList = player.GetComboList();

        int currentIcon = 0;

        // Picks the last filled slot of the four-entry list. For example, {"Punch","Kick","",""}
        // stops at slot 2 being empty, so currentIcon is 1. A full list falls to the last branch,
        // which then always holds, and gives 3.
        if (player.GetComboList()[1] == string.Empty)
            currentIcon = 0;
        else if (player.GetComboList()[2] == string.Empty)
            currentIcon = 1;
        else if (player.GetComboList()[3] == string.Empty)
            currentIcon = 2;
        else if (player.GetComboList()[3] != string.Empty)
            currentIcon = 3;

        icons[currentIcon].CrossFadeAlpha (1, 0, false);

		// The sprites array is read as 0 for any unmatched name, 1 Punch, 2 Kick, 3 Jump and 4
		// Run, so it needs at least five entries.
		switch(comboList[currentIcon])
		{
		case "Punch":
			icons[currentIcon].sprite = sprites[1];
			break;
		case "Kick":
			icons[currentIcon].sprite = sprites[2];
			break;
		case "Jump":
			icons[currentIcon].sprite = sprites[3];
			break;
		case "Run":
			icons[currentIcon].sprite = sprites[4];
			break;
		default :
			icons[currentIcon].sprite = sprites[0];
			break;
		}

        // InvokeMe works out the slot again when it runs. If the combo list grows during that half
        // beat, the fade hits the new last slot, not this one.
        Invoke("InvokeMe", (float)conductor.beatLength / 2f);

        // Sets a random z term in [-rotationVariance, rotationVariance] with w = 1, which gives
        // each new icon a slight random tilt.
        icons[currentIcon].GetComponent<RectTransform>().rotation = new Quaternion(0, 0, Random.Range(-rotationVariance, rotationVariance), 1);
    }

    void InvokeMe() {
        int currentIcon = 0;

        if (player.GetComboList()[1] == string.Empty)
            currentIcon = 0;
        else if (player.GetComboList()[2] == string.Empty)
            currentIcon = 1;
        else if (player.GetComboList()[3] == string.Empty)
            currentIcon = 2;
        else if (player.GetComboList()[3] != string.Empty)
            currentIcon = 3;

        // Fades the slot to transparent over one full beat. The slot was shown at full alpha half
        // a beat before.
        icons[currentIcon].CrossFadeAlpha(0, (float)conductor.beatLength, false);

    }

    public void ClearIcons() {
		string[] comboList = player.GetComboList();

		// Assumes at least four combo entries and four icons. Empty entries get sprites[0].
		for(int i = 0; i < 4; i++)
		{
			switch(comboList[i])
			{
			case "Punch":
				icons[i].sprite = sprites[1];
				break;
			case "Kick":
				icons[i].sprite = sprites[2];
				break;
			case "Jump":
				icons[i].sprite = sprites[3];
				break;
			case "Run":
				icons[i].sprite = sprites[4];
				break;
			default : 
				icons[i].sprite = sprites[0];
				break;
			}
		}
	}
}
