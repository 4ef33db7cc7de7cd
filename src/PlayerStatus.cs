/*
 * Tracks the player's stamina, food, drink and experience and lets the player buy upgrades with
 * coins. Limits and item prices are stored in PlayerPrefs, and coins are stored through DBManager.
 * Each Update drains the levels and eases the bars toward them. setStatus loads the limits back
 * from PlayerPrefs. Shared values such as MaxHP, MaxMP, experience and score live on
 * QuestManager.ins. When the player can't afford a purchase, a rewarded ad offers 100 coins,
 * granted only after a WatchVideo request.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using SIS;

public class PlayerStatus : MonoBehaviour
{
	/// <summary>
	/// EatStatus and DrinkStatus are the limits; CurrentEatStatus and CurrentDrinkStatus are the
	/// present levels, and each bar shows current divided by limit.
	/// </summary>
	public int EatStatus;
	public int DrinkStatus;

	public Image StaminaBar;
	public Image EatStatusBar;
	public Image DrinkStatusBar;
	public Image ExperienceBar;
	public Text currentExpText;

	public float currentStamina;
	public float CurrentEatStatus;
	public float CurrentDrinkStatus;
	public GameObject PlayerStatusPnl;
	public Text PriceForHP;
	public Image HealthBarOnStatus;
	public Text PriceForMP;
	public Image StaminaBarOnStatus;
	public Text PriceForEat;
	public Image EatBarOnStatus;
	public Text PriceForDrink;
	public Image DrinkBarOnStatus;
	public Text ScoreOnStatus;
	public GameObject UpdateStatParticles;
	public GameObject WatchVideoPnl;
	/// <summary>
	/// Assigned in Start, so other scripts reading it before then find it null or stale.
	/// </summary>
	public static PlayerStatus ins;

	/// <summary>
	/// Set by WatchVideo and cleared on completion, so an ad completion pays a reward only when
	/// this panel asked for the ad.
	/// </summary>
	public bool ad;

	/// <summary>
	/// The handler is added here and removed in OnDisable, so a disabled component gets no ad
	/// rewards and leaves no subscription behind.
	/// </summary>
	void OnEnable()
	{
		ConsoliAds.onRewardedVideoAdCompletedEvent += onRewardedVideoCompleted;
	}
	
	void OnDisable()
	{
		ConsoliAds.onRewardedVideoAdCompletedEvent -= onRewardedVideoCompleted;
	}

	void onRewardedVideoCompleted()
	{
		if (ad)
		{
			ad = false;
			ifVideoWatched();
		}
	}


	void Start()
	{
		ins = this;

		// The "Start" flag makes the default limits and prices apply only on the very first run;
		// later runs keep the saved values.
		if (PlayerPrefs.GetInt("Start") != 1)
		{
			PlayerPrefs.SetInt("Start", 1);
			PlayerPrefs.SetInt("HP_Price", 100);
			PlayerPrefs.SetInt("MP_Price", 100);
			PlayerPrefs.SetInt("E_Price", 100);
			PlayerPrefs.SetInt("D_Price", 100);
			PlayerPrefs.SetInt("MaxHP", 50);
			PlayerPrefs.SetInt("MaxExp", 75);
			PlayerPrefs.SetInt("LevelExp", 0);
			PlayerPrefs.SetInt("MaxMP", 50);
			PlayerPrefs.SetInt("EatStat", 30);
			PlayerPrefs.SetInt("DrinkStat", 30);
		}
		// Called without keepLevels, so each scene start refills health, stamina, food and drink
		// to their limits.
		setStatus();
	}


	void Update()
	{
		ConsoliAds.Instance.LoadRewarded(3);

		if (QuestManager.ins)
		{
			// The score is read back from DBManager every frame, so the stored coin balance is its
			// source.
			QuestManager.ins.currentScore = DBManager.GetFunds("coins");
			ScoreOnStatus.text = QuestManager.ins.currentScore.ToString();
		}

		if (QuestManager.ins.Player[QuestManager.ins.currentPlayer].activeSelf)
		{
			// Stamina drains 0.15 per second while it is positive; once it is at or below zero, it
			// gains 0.25 per second for that frame.
			if (currentStamina > 0)
			{
				currentStamina -= 0.15f * Time.deltaTime;
			}
			else if (currentStamina <= QuestManager.ins.MaxMP)
			{
				currentStamina += 0.25f * Time.deltaTime;
			}
			// Checking both panels stops QuestFail from being called again on every frame while
			// either panel is already showing.
			if ((EatStatusBar.fillAmount <= 0 || DrinkStatusBar.fillAmount <= 0)
				&& !QuestManager.ins.FailurePanel.activeSelf && !QuestManager.ins.RevivePanel.activeSelf)
			{
				QuestManager.ins.QuestFail();
			}
			else
			{
				// With a food limit of 30, a full food level drains in 30 / 0.12 = 250 seconds. A
				// drink level of 30 lasts about 428 seconds.
				CurrentEatStatus -= 0.12f * Time.deltaTime;
				CurrentDrinkStatus -= 0.07f * Time.deltaTime;
			}

			StaminaBar.fillAmount = Mathf.Lerp(StaminaBar.fillAmount, currentStamina / QuestManager.ins.MaxMP, 2.5f * Time.fixedDeltaTime);
			EatStatusBar.fillAmount = Mathf.Lerp(EatStatusBar.fillAmount, CurrentEatStatus / EatStatus, 2.5f * Time.fixedDeltaTime);
			DrinkStatusBar.fillAmount = Mathf.Lerp(DrinkStatusBar.fillAmount, CurrentDrinkStatus / DrinkStatus, 2.5f * Time.fixedDeltaTime);
		}
	}


	#region STATUS RELATED

	/// <summary>
	/// Raises every limit, clears level experience, then refills all levels through setStatus.
	/// </summary>
	public void UpgradeStatus()
	{
		QuestManager.ins.MaxHP += 15;
		QuestManager.ins.MaxMP += 5;
		QuestManager.ins.MaxExp += 25;
		EatStatus += 10;
		DrinkStatus += 10;
		PlayerPrefs.SetInt("MaxHP", QuestManager.ins.MaxHP);
		PlayerPrefs.SetInt("MaxMP", QuestManager.ins.MaxMP);
		PlayerPrefs.SetInt("MaxExp", QuestManager.ins.MaxExp);
		PlayerPrefs.SetInt("LevelExp", 0);
		PlayerPrefs.SetInt("EatStat", EatStatus);
		PlayerPrefs.SetInt("DrinkStat", DrinkStatus);
		setStatus();
	}

	/// <summary>
	/// Val is one of "HP", "MP", "Eat" or "Drink"; any other value buys nothing but still saves and
	/// refreshes. A purchase needs enough coins and its bar below full; otherwise the watch-video
	/// panel opens. HP and MP add 2 each and Eat and Drink add 1 each, both to the stored value and
	/// to the live value.
	/// </summary>
	public void addStatus(string Val)
	{
		WatchVideoPnl.SetActive(false);
		if (Val == "HP")
		{
			if (QuestManager.ins.currentScore >= PlayerPrefs.GetInt("HP_Price") && HealthBarOnStatus.fillAmount < 1)
			{
				QuestManager.ins.currentScore -= PlayerPrefs.GetInt("HP_Price");
				PlayerPrefs.SetInt("HP_Price", changePrice(PriceForHP, PlayerPrefs.GetInt("HP_Price"), HealthBarOnStatus, true));
				PlayerPrefs.SetInt("HP", PlayerPrefs.GetInt("HP") + 2);
				GetComponent<PlayerHealth>().currentHealth += 2;
				StartCoroutine(PopUpController(UpdateStatParticles, 1));
			}
			else
			{
				WatchVideoPnl.SetActive(true);
			}
		}
		else if (Val == "MP") 
		{
			if (QuestManager.ins.currentScore >= PlayerPrefs.GetInt("MP_Price") && StaminaBarOnStatus.fillAmount < 1)
			{
				QuestManager.ins.currentScore -= PlayerPrefs.GetInt("MP_Price");
				PlayerPrefs.SetInt("MP_Price", changePrice(PriceForMP, PlayerPrefs.GetInt("MP_Price"), StaminaBarOnStatus, true));
				PlayerPrefs.SetInt("MP", PlayerPrefs.GetInt("MP") + 2);
				StartCoroutine(PopUpController(UpdateStatParticles, 1));
				currentStamina += 2;
			}
			else
			{
				WatchVideoPnl.SetActive(true);
			}
		}
		else if (Val == "Eat")
		{
			if (QuestManager.ins.currentScore >= PlayerPrefs.GetInt("E_Price") && EatBarOnStatus.fillAmount < 1)
			{
				QuestManager.ins.currentScore -= PlayerPrefs.GetInt("E_Price");
				PlayerPrefs.SetInt("E_Price", changePrice(PriceForEat, PlayerPrefs.GetInt("E_Price"), EatBarOnStatus, true));
				PlayerPrefs.SetInt("EatStat", PlayerPrefs.GetInt("EatStat") + 1);
				StartCoroutine(PopUpController(UpdateStatParticles, 1));
				EatStatus++;
			}
			else
			{
				WatchVideoPnl.SetActive(true);
			}
		}
		else if (Val == "Drink")
		{
			if (QuestManager.ins.currentScore >= PlayerPrefs.GetInt("D_Price") && DrinkBarOnStatus.fillAmount < 1)
			{
				QuestManager.ins.currentScore -= PlayerPrefs.GetInt("D_Price");
				PlayerPrefs.SetInt("D_Price", changePrice(PriceForDrink, PlayerPrefs.GetInt("D_Price"), DrinkBarOnStatus, true));
				PlayerPrefs.SetInt("DrinkStat", PlayerPrefs.GetInt("DrinkStat") + 1);
				StartCoroutine(PopUpController(UpdateStatParticles, 1));
				DrinkStatus++;
			}
			else
			{
				WatchVideoPnl.SetActive(true);
			}
		}
		// Runs whether or not anything was bought, so the coin balance is written back on every
		// call.
		DBManager.SetFunds("coins", QuestManager.ins.currentScore);
		ScoreOnStatus.text = QuestManager.ins.currentScore.ToString();
		// keepLevels is true so current levels stay as they are and only the limits reload, which
		// already include the increments above.
		setStatus(true);
	}

	/// <summary>
	/// Prices step through 100, 200, 400, 800, 1600, 2500, with bar fills of 0 to 1 in steps of
	/// 0.2. With buy true, 400 returns 800 and fills the bar to 0.6. 2500 has no buy case, so it
	/// stays unchanged, and addStatus refuses the purchase once that bar is full. Without buy, the
	/// price is kept and only the bar is set to match it; a price not in the list leaves the bar
	/// alone.
	/// </summary>
	int changePrice(Text priceBox, int price, Image bar, bool buy = false)
	{
		int p = price;
		if (!buy)
		{
			switch (price)
			{
				case 100: bar.fillAmount = 0.0f; break;
				case 200: bar.fillAmount = 0.2f; break;
				case 400: bar.fillAmount = 0.4f; break;
				case 800: bar.fillAmount = 0.6f; break;
				case 1600: bar.fillAmount = 0.8f; break;
				case 2500: bar.fillAmount = 1f; break;
			}
		}
		else
		{
			switch (price)
			{
				case 100: p = 200; bar.fillAmount = 0.2f; break;
				case 200: p = 400; bar.fillAmount = 0.4f; break;
				case 400: p = 800; bar.fillAmount = 0.6f; break;
				case 800: p = 1600; bar.fillAmount = 0.8f; break;
				case 1600: p = 2500; bar.fillAmount = 1f; break;
			}
		}
		priceBox.text = p.ToString();         
		return p;
	}

	/// <summary>
	/// With keepLevels true only the limits and bars are refreshed. With keepLevels false health,
	/// stamina, food and drink are refilled to their limits and the prices are redisplayed.
	/// </summary>
	public void setStatus(bool keepLevels = false)
	{
		GetComponent<PlayerHealth>().startingHealth = PlayerPrefs.GetInt("MaxHP");
		QuestManager.ins.MaxHP = PlayerPrefs.GetInt("MaxHP");
		QuestManager.ins.MaxMP = PlayerPrefs.GetInt("MaxMP");
		QuestManager.ins.MaxExp = PlayerPrefs.GetInt("MaxExp");
		// currentExp is overwritten with the saved LevelExp, so experience not yet written to
		// PlayerPrefs is replaced.
		QuestManager.ins.currentExp = PlayerPrefs.GetInt("LevelExp");
		EatStatus = PlayerPrefs.GetInt("EatStat");
		DrinkStatus = PlayerPrefs.GetInt("DrinkStat");
		if (!keepLevels)
		{
			GetComponent<PlayerHealth>().currentHealth = GetComponent<PlayerHealth>().startingHealth;
			currentStamina = QuestManager.ins.MaxMP;
			CurrentDrinkStatus = DrinkStatus;
			CurrentEatStatus = EatStatus;
			SetPrices();
		}
		StaminaBar.fillAmount = currentStamina / QuestManager.ins.MaxMP;
		DrinkStatusBar.fillAmount = CurrentDrinkStatus / DrinkStatus;
		EatStatusBar.fillAmount = CurrentEatStatus / EatStatus;
		// The float cast avoids integer division: 30 experience out of 75 gives 0.4 rather than 0.
		ExperienceBar.fillAmount = (float)QuestManager.ins.currentExp / QuestManager.ins.MaxExp;
		currentExpText.text = QuestManager.ins.currentExp.ToString()+" / "+ QuestManager.ins.MaxExp.ToString();
		ScoreOnStatus.text = QuestManager.ins.currentScore.ToString();
	}

	/// <summary>
	/// Calls changePrice without buy, so prices keep their values and only their text and bars are
	/// redrawn.
	/// </summary>
	void SetPrices()
	{
		PlayerPrefs.SetInt("HP_Price", changePrice(PriceForHP, PlayerPrefs.GetInt("HP_Price"), HealthBarOnStatus));
		PlayerPrefs.SetInt("MP_Price", changePrice(PriceForMP, PlayerPrefs.GetInt("MP_Price"), StaminaBarOnStatus));
		PlayerPrefs.SetInt("E_Price", changePrice(PriceForEat, PlayerPrefs.GetInt("E_Price"), EatBarOnStatus));
		PlayerPrefs.SetInt("D_Price", changePrice(PriceForDrink, PlayerPrefs.GetInt("D_Price"), DrinkBarOnStatus));
		ScoreOnStatus.text = QuestManager.ins.currentScore.ToString();
	}

	#endregion

	#region UPDATE STATUS RELATED

	/// <summary>
	/// Hides the main camera, main canvas and map panel while the status panel is open;
	/// closePlayerStatusPnl reverses each step.
	/// </summary>
	public void openPlayerStatusPnl()
	{
		QuestManager.ins.mapPnl.enabled = false;
		NestStatus.ins.MainCam.SetActive(false);
		NestStatus.ins.MainCanvas.SetActive(false);
		NestStatus.ins.InAppCanvas.SetActive(true);
		PlayerStatusPnl.SetActive(true);
		SetPrices();
	}
	public void closePlayerStatusPnl()
	{
		QuestManager.ins.mapPnl.enabled = true;
		NestStatus.ins.MainCam.SetActive(true);
		NestStatus.ins.MainCanvas.SetActive(true);
		NestStatus.ins.InAppCanvas.SetActive(false);
		PlayerStatusPnl.SetActive(false);
		WatchVideoPnl.SetActive(false);
	}

	public void WatchVideo()
	{
		// The ad flag is set after the request, and onRewardedVideoCompleted uses it to grant the
		// reward once.
		ConsoliAds.Instance.ShowRewardedVideo(3);

		ad = true;
	}

	public void ifVideoWatched()
    {
		// Pays 100 coins and then reloads the score from DBManager so the displayed value matches
		// the stored balance.
		DBManager.IncreaseFunds("coins", 100);
		QuestManager.ins.currentScore = DBManager.GetFunds("coins");
		ScoreOnStatus.text = QuestManager.ins.currentScore.ToString();
		WatchVideoPnl.SetActive(false);
		firebase.f_base.AnalyticsProgress(1);
	}

	#endregion

	/// <summary>
	/// Shows popUp for sec seconds and then hides it again; used as the purchase effect.
	/// </summary>
	private IEnumerator PopUpController(GameObject popUp, float sec)
	{
		popUp.SetActive(true);
		yield return new WaitForSeconds(sec);
		popUp.SetActive(false);
	}
}
