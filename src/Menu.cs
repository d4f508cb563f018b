/*
 * Drives the main menu: weapon selection and purchase, a rewarded ad for cash, and buttons for
 * play, quit and rating. State lives in PlayerPrefs: "cash", "selected" (the equipped weapon
 * index) and "myarm_<index>", which is set to 1 when a weapon is owned. Selector, Weapons and
 * MenuWeapon are indexed in parallel by weapon index, so their lengths must cover every stored
 * "selected" value. The static selected holds the weapon last tapped, and SelectBtn and BuyWeapon
 * act on it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Menu : MonoBehaviour
{
    public GameObject[] Weapons;
    public GameObject[] Selector;
    int n;
    public GameObject buy, Select;
    public Text cash, GameCash;
    /// <summary>
    /// Price per weapon index, shown by SelectWeapon and charged by BuyWeapon.
    /// </summary>
    public int[] weaponcash;
    public GameObject[] MenuWeapon;
    public GameObject Loading;
    /// <summary>
    /// Static, so it keeps the last tapped index across scene loads; it is 0 until SelectWeapon
    /// runs.
    /// </summary>
    public static int selected;
    // Start is called before the first frame update
    void Start()
    {
		if(!PlayerPrefs.HasKey("selected"))
			PlayerPrefs.SetInt("selected",0);
		
		if(!PlayerPrefs.HasKey("cash"))
			PlayerPrefs.SetInt("cash",0);
			
		// Weapon 0 is marked owned on every Start, so the default "selected" of 0 points at an
		// owned weapon.
		PlayerPrefs.SetInt("myarm_"+0,1);
        
        for (int i = 0; i < Weapons.Length; i++)
        {
            // Each Selector entry is replaced by the first child of the matching Weapons entry, so
            // Selector needs at least Weapons.Length slots.
            Selector[i] = Weapons[i].transform.GetChild(0).gameObject;
        }

        for (int i = 0; i < Selector.Length; i++)
        {
            Selector[i].gameObject.SetActive(false);
        }
        Selector[PlayerPrefs.GetInt("selected")].SetActive(true);
        for (int i = 0; i < MenuWeapon.Length; i++)
        {
            MenuWeapon[i].SetActive(false);
        }
        MenuWeapon[PlayerPrefs.GetInt("selected")].SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        // Cash text is refreshed every frame from PlayerPrefs, so purchases and ad rewards show up
        // without separate UI updates.
        GameCash.text = PlayerPrefs.GetInt("cash").ToString();
        MenuWeapon[PlayerPrefs.GetInt("selected")].SetActive(true);
        // Clamps a negative balance back to 0.
        if (PlayerPrefs.GetInt("cash") <=0)
        {
            PlayerPrefs.SetInt("cash", 0);
        }
    }
    public void More()
    {

    }
    public void SelectWeapon(int n)
    {
        selected = n;
        for (int i = 0; i < Selector.Length; i++)
        {
            Selector[i].gameObject.SetActive(false);
        }
        Selector[n].SetActive(true);
        // Owned weapons show Select; others show Buy and the price, e.g. index 2 with
        // weaponcash[2] = 500 shows "500".
        if (PlayerPrefs.GetInt("myarm_" + n) == 1)
        {
            Select.SetActive(true);
            buy.SetActive(false);
            cash.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            cash.transform.parent.gameObject.SetActive(true);
            cash.text = "" + weaponcash[n];
            Select.SetActive(false);
            buy.SetActive(true);
        }
    }
    public void ExitAd()
    {
        if (AdsManager.Instance)
            AdsManager.Instance.LoadingAd();
    }
    public void SelectBtn()
    {
        PlayerPrefs.SetInt("myarm_" +selected, 1);
        // Persists the equipped index, then redraws the highlight and the menu weapon from the
        // stored value.
        PlayerPrefs.SetInt("selected", selected);
        for (int i = 0; i < Selector.Length; i++)
        {
            Selector[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < MenuWeapon.Length; i++)
        {
            MenuWeapon[i].SetActive(false);
        }
        MenuWeapon[PlayerPrefs.GetInt("selected")].SetActive(true);
        Selector[PlayerPrefs.GetInt("selected")].SetActive(true);
    }
    public void BuyWeapon()
    {
        // Needs cash at least equal to the price: 300 cash and a price of 250 leaves 50 and marks
        // the weapon owned, while 200 cash changes nothing. Buying does not equip; SelectBtn does.
        if (PlayerPrefs.GetInt("cash") >= weaponcash[selected])
        {
            PlayerPrefs.SetInt("cash", PlayerPrefs.GetInt("cash") - weaponcash[selected]);
            PlayerPrefs.SetInt("myarm_" + selected, 1);
            Select.SetActive(true);
            buy.SetActive(false);
        }
    }
    public void ExitYEs()
    {
        Application.Quit();
    }
    public void Rateus()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }
    public void PlayBtn()
    {
        Loading.SetActive(true);
        if (AdsManager.Instance)
            AdsManager.Instance.LoadingAd();
        SceneManager.LoadScene("Game");
    }

    public void RewardedAd()
    {
        if (AdsManager.Instance)
        {
            // Removing before adding keeps a single subscription when the button is pressed
            // repeatedly.
            AdsManager.Instance.OnRewardedVideoCallBack -= Instance_OnRewardedVideoCallBack;
            AdsManager.Instance.OnRewardedVideoCallBack += Instance_OnRewardedVideoCallBack;
            AdsManager.Instance.ShowUnityAds_RewardedVideo(AdsManager.Reward.Cash, 100);
        }

    }
    private void Instance_OnRewardedVideoCallBack(AdsManager.VideoResults result, AdsManager.Reward reward, int amount)
    {
        if (result == AdsManager.VideoResults.Completed && reward == AdsManager.Reward.Cash)
        {
            // Grants a fixed 50 cash on a completed Cash result.
            PlayerPrefs.SetInt("cash", PlayerPrefs.GetInt("cash") + 50);
        }

        // Unsubscribes after any result, so each press grants at most once.
        AdsManager.Instance.OnRewardedVideoCallBack -= Instance_OnRewardedVideoCallBack;
    }
}
