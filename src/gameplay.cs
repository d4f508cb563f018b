/*
 * Runs a level: equips the weapon chosen in the menu, shows one Circles target at a random index
 * and tracks progress toward a level-up. FruitHolder calls Comp when a target runs out of fruit,
 * and BladeThrow calls Failed after a missed throw. Comp advances levelstage and schedules
 * GenerateNewLevel to show the next circle. On the fourth clear it instead raises "level", adds
 * cash and shows Complete. The status flag blocks repeat Comp calls until GenerateNewLevel clears
 * it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class gameplay : MonoBehaviour

{
    public GameObject[] weapon;
   public Text l1;
	public Text l2;
    public Image LoadLevel;
    public int No;
    public GameObject[] Circles;
    /// <summary>
    /// Targets cleared in the current level, from 0 to 3; the fill bar shows a quarter per stage.
    /// </summary>
    private float levelstage;
	public GameObject curweapon;
	public GameObject Loading;
	public GameObject Fail;
    public GameObject Complete;
    // Start is called before the first frame update
    void Start()
    {
        if(!PlayerPrefs.HasKey("level"))
		{
			PlayerPrefs.SetInt("level", 1);
		}
        status = false;		
        curweapon = weapon[PlayerPrefs.GetInt("selected")];
        curweapon.SetActive(true);
        // The integer Random.Range excludes 10 and gives 0 to 9, so Circles needs at least 10
        // entries.
        No = Random.Range(0, 10);
        for (int i = 0; i < Circles.Length; i++)
        {
            Circles[i].SetActive(false);
        }
        Circles[No].SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
     
		l1.text="Level "+PlayerPrefs.GetInt("level").ToString();
		l2.text="Level "+(PlayerPrefs.GetInt("level")+1).ToString();
		// Float division: levelstage 2 gives a fill of 0.5.
		LoadLevel.fillAmount = levelstage / 4;
        print(levelstage);
	}
    /// <summary>
    /// True from a Comp call until GenerateNewLevel runs, so several calls in that gap count once.
    /// </summary>
    bool status =false;
    public void Comp()
    {
        if (!status)
        {
            status = true;
            if (levelstage == 3)
            {
                //have to achieve 3 stages 
                levelstage = 0;

                // Clearing again at stage 3 ends the level: level goes up by 1, cash by 150.
                PlayerPrefs.SetInt("level", (PlayerPrefs.GetInt("level") + 1));
                PlayerPrefs.SetInt("cash", PlayerPrefs.GetInt("cash") + 150);
                Complete.SetActive(true);
                curweapon.SetActive(false);
                if (AdsManager.Instance)
                    AdsManager.Instance.GameCompAd();
            }
            else
            {
                levelstage++;// incriment by one
                // Steps to the next circle and wraps after the last; with 10 circles, index 9 goes
                // to 0.
                if(No < Circles.Length-1)
                {
                    No++;
                }
                else
                {
                    No = 0;
                }
                // GenerateNewLevel runs after 1.3 s; until then status stays true.
                Invoke(nameof(GenerateNewLevel), 1.3f);
            }

        }
    }
    public GameObject Splash;
    public void Failed()
    {
        Fail.SetActive(true);        
        curweapon.SetActive(false);
        // Stops scaled time, freezing timers and physics; Home and Next set it back to 1 before
        // loading a scene.
        Time.timeScale = 0;
        if (AdsManager.Instance)
            AdsManager.Instance.GameFailAd();
    }

    public void Home()
    {
        Time.timeScale = 1;
        Loading.SetActive(true);
        if (AdsManager.Instance)
            AdsManager.Instance.Home();
        SceneManager.LoadScene("Menu");
    }

    public void Next()
    {
        Time.timeScale = 1;
        Loading.SetActive(true);
        if (AdsManager.Instance)
            AdsManager.Instance.Home();
        // Reloads the Game scene; the level number shown comes from the "level" key saved in Comp.
        SceneManager.LoadScene("Game");
    }   

    public Transform Parent;
    public void GenerateNewLevel()
    {
        for (int i = 0; i < Circles.Length; i++)
        {
            Circles[i].SetActive(false);
        }
        Circles[No].SetActive(true);
        status = false;
        // Also cancels any other pending Invoke calls on this component.
        CancelInvoke();
    }

    public void RewardedAd()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnRewardedVideoCallBack -= Instance_OnRewardedVideoCallBack;
            AdsManager.Instance.OnRewardedVideoCallBack += Instance_OnRewardedVideoCallBack;
            AdsManager.Instance.ShowUnityAds_RewardedVideo(AdsManager.Reward.DoubleReward, 100);
        }

    }
    private void Instance_OnRewardedVideoCallBack(AdsManager.VideoResults result, AdsManager.Reward reward, int amount)
    {
        if (result == AdsManager.VideoResults.Completed && reward == AdsManager.Reward.DoubleReward)
        {
            // Adds a fixed 50 cash on a completed DoubleReward result, then unsubscribes whatever
            // the result.
            PlayerPrefs.SetInt("cash", PlayerPrefs.GetInt("cash") + 50);
        }

        AdsManager.Instance.OnRewardedVideoCallBack -= Instance_OnRewardedVideoCallBack;

    }


}
