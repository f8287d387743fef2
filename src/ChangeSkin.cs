/*
 * Runs the skin shop. On start it restores from PlayerPrefs which of the 11 hand skins are owned
 * and which one is equipped, and SkinButton later buys or equips a skin when its button is
 * pressed. A skin counts as owned when a "Buyed"+index key exists, and its button's Coin child is
 * hidden. The equipped skin is the one whose button Outline is enabled. Every change to ownership
 * or selection writes PlayerPrefs, then calls HandCtrl.Initialization if the player object is
 * active, and then Manager.SucceseAnimInitialization.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeSkin : MonoBehaviour {
    /// <summary>
    /// Static instance set in Awake, so other scripts can reach it only after this object has
    /// awoken.
    /// </summary>
    public static ChangeSkin _ChangeSkin;
    HandCtrl _HandCtrl;
    int SkinPrice;
    int NowSkinID;
    GameObject ClothesChoosePanel;
    /// <summary>
    /// One Outline per child of AllHandsImage, indexed by skin ID. The child order in the hierarchy
    /// must match the IDs passed to SkinButton, and the panel needs at least 11 children.
    /// </summary>
    Outline[] AllSkinButtonOutline = new Outline[11];
    void Awake () {
        _ChangeSkin = this;
    }
    // Use this for initialization
    void Start () {
        _HandCtrl = GameObject.FindWithTag("Player").GetComponent<HandCtrl>();
        ClothesChoosePanel = transform.Find("ClothesChoosePanel").gameObject;
        for (int i = 0; i < AllSkinButtonOutline.Length; i++)
        {
            AllSkinButtonOutline[i] = ClothesChoosePanel.transform.Find("AllHandsImage").GetChild(i).GetComponent<Outline>();
            // Only the key's presence counts here; the stored value is never read.
            if (PlayerPrefs.HasKey("Buyed"+i))
            {
                AllSkinButtonOutline[i].transform.Find("Coin").gameObject.SetActive(false);
                if (_HandCtrl.gameObject.activeSelf)
                {
                    _HandCtrl.Initialization();
                }
                Manager._Manager.SucceseAnimInitialization();
            }
            AllSkinButtonOutline[i].enabled = false;
        }
        // The saved ID indexes the array directly, so it must lie in 0 to 10.
        if (PlayerPrefs.HasKey("NowSkinID"))
        {
            NowSkinID = PlayerPrefs.GetInt("NowSkinID");
            AllSkinButtonOutline[NowSkinID].enabled = true;
            if (_HandCtrl.gameObject.activeSelf)
            {
                _HandCtrl.Initialization();
            }
            Manager._Manager.SucceseAnimInitialization();
        }
        else
        {
            // With nothing saved yet, skin 0 is equipped and stored.
            PlayerPrefs.SetInt("NowSkinID", 0);
            AllSkinButtonOutline[0].enabled = true;
            if (_HandCtrl.gameObject.activeSelf)
            {
                _HandCtrl.Initialization();
            }
            Manager._Manager.SucceseAnimInitialization();
        }
    }
	public void SkinButton(int SkinChooseID)
    {
        // Stored before the affordability check, so after a failed purchase this field holds the
        // unbought ID while PlayerPrefs and the outlines still show the previous skin.
        NowSkinID = SkinChooseID;
        if (AllSkinButtonOutline[SkinChooseID].transform.Find("Coin").gameObject.activeSelf)//买皮肤的逻辑，如果是对应的钱能买，那么就买
        {
            // IDs 0 and 1 fall to default and leave SkinPrice at its value from the previous call,
            // or 0 if there was none.
            switch (NowSkinID)
            {
                case 2:
                    SkinPrice = 50;
                    break;
                case 3:
                    SkinPrice = 100;
                    break;
                case 4:
                    SkinPrice = 150;
                    break;
                case 5:
                    SkinPrice = 150;
                    break;
                case 6:
                    SkinPrice = 150;
                    break;
                case 7:
                    SkinPrice = 200;
                    break;
                case 8:
                    SkinPrice = 200;
                    break;
                case 9:
                    SkinPrice = 500;
                    break;
                case 10:
                    SkinPrice = 500;
                    break;
                default:
                    break;
            }
            // Example: with 120 coins and ID 3, 120 >= 100, so -100 is passed to CountCoin and the
            // skin is unlocked and equipped. With 80 coins nothing changes.
            if (Manager._Manager.CoinNumber>=SkinPrice)
            {
                Manager._Manager.CountCoin(-SkinPrice);
                for (int i = 0; i < AllSkinButtonOutline.Length; i++)
                {
                    if (AllSkinButtonOutline[i].enabled)
                    {
                        AllSkinButtonOutline[i].enabled = false;
                    }
                }
                AllSkinButtonOutline[NowSkinID].enabled = true;
                AllSkinButtonOutline[NowSkinID].transform.Find("Coin").gameObject.SetActive(false);
                PlayerPrefs.SetInt("NowSkinID", NowSkinID);
                // Start only checks that this key exists, so the value 100 itself is not used.
                PlayerPrefs.SetInt("Buyed"+NowSkinID.ToString(), 100);

                if (_HandCtrl.gameObject.activeSelf)
                {
                    _HandCtrl.Initialization();
                }
                Manager._Manager.SucceseAnimInitialization();
            }

        }//换皮肤的逻辑，如果是已经解锁过的，直接点就可以换
        else
        {
            // Already-owned skin: it is equipped with no cost, and the outlines are reset the same
            // way as after a purchase.
            PlayerPrefs.SetInt("NowSkinID", NowSkinID);
            for (int i = 0; i < AllSkinButtonOutline.Length; i++)
            {
                if (AllSkinButtonOutline[i].enabled)
                {
                    AllSkinButtonOutline[i].enabled = false;
                }
            }
            AllSkinButtonOutline[NowSkinID].enabled = true;
            if (_HandCtrl.gameObject.activeSelf)
            {
                _HandCtrl.Initialization();
            }
            Manager._Manager.SucceseAnimInitialization();
        }
    }
}
