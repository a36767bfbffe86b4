/*
 * Shows an upgrade's level as a row of up to seven slot images, filling the first `level` slots
 * with the fill sprite and the rest with the empty one. Slots 6 and 7 are shown only when the
 * caller passes true, which UpgradeButton does for maximum levels of 6 or more.
 */
using UnityEngine;
using UnityEngine.UI;

public class upgradeLevels : MonoBehaviour {

    public Image slot1;
    public Image slot2;
    public Image slot3;
    public Image slot4;
	public Image slot5;
	public Image slot6;
	public Image slot7;

    public Sprite empty;
    public Sprite fill;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void FillLevels(int level, bool maxLevel7)
    {
        // Slots 1 to 6 are reset first, so for a level of 0 they all end empty, while slot 7 keeps
        // whatever sprite it had before.
        slot1.sprite = empty;
        slot2.sprite = empty;
        slot3.sprite = empty;
        slot4.sprite = empty;
		slot5.sprite = empty;
		slot6.sprite = empty;
		// Hiding slots 6 and 7 leaves a five-slot row for upgrades with lower maximums.
		slot6.gameObject.SetActive(maxLevel7);
		slot7.gameObject.SetActive(maxLevel7);
		// Only one of the level branches below matches; for example, level 3 fills slots 1 to 3
		// and empties slots 4 to 7.
		if (level == 1)
        {
            slot1.sprite = fill;
            slot2.sprite = empty;
            slot3.sprite = empty;
            slot4.sprite = empty;
			slot5.sprite = empty;
			slot6.sprite = empty;
            slot7.sprite = empty;
        }
        if (level == 2)
        {
            slot1.sprite = fill;
            slot2.sprite = fill;
            slot3.sprite = empty;
            slot4.sprite = empty;
			slot5.sprite = empty;
			slot6.sprite = empty;
            slot7.sprite = empty;

        }
        if (level == 3)
        {
            slot1.sprite = fill;
            slot2.sprite = fill;
            slot3.sprite = fill;
            slot4.sprite = empty;
			slot5.sprite = empty;
			slot6.sprite = empty;
            slot7.sprite = empty;

        }
        if (level == 4)
        {
            slot1.sprite = fill;
            slot2.sprite = fill;
            slot3.sprite = fill;
            slot4.sprite = fill;
			slot5.sprite = empty;
			slot6.sprite = empty;
            slot7.sprite = empty;
        }
		if (level == 5)
		{
			slot1.sprite = fill;
			slot2.sprite = fill;
			slot3.sprite = fill;
			slot4.sprite = fill;
			slot5.sprite = fill;
			slot6.sprite = empty;
            slot7.sprite = empty;
		}
		if (level == 6)
		{
			slot1.sprite = fill;
			slot2.sprite = fill;
			slot3.sprite = fill;
			slot4.sprite = fill;
			slot5.sprite = fill;
			slot6.sprite = fill;
            slot7.sprite = empty;
		}
		// When slots 6 and 7 are hidden, their sprites are still set here but cannot be seen.
		if (level == 7)
		{
			slot1.sprite = fill;
			slot2.sprite = fill;
			slot3.sprite = fill;
			slot4.sprite = fill;
			slot5.sprite = fill;
			slot6.sprite = fill;
            slot7.sprite = fill;
		}
	}


}
