/*
 * Runs a store screen with a main panel and three upgrade panels (guns, ship health and volt,
 * special powers). It reads and writes player progress through PreferenceManager and shows
 * balances through topBar. OnEnable subscribes the button handlers and OnDisable removes the same
 * set, and most handlers do nothing while Constants.isEnergyBarTweening is true. gunMoveCounter is
 * the zero-based gun carousel index shared by the gun methods, and the gun id handed to
 * PreferenceManager is that index plus one. A purchase compares a price against cash or coins,
 * deducts it, stores the price just paid so the next price grows from it, and refreshes the view;
 * when the player is short, it sets the Constants purchase flags and opens the top bar's buy view.
 * Play consumes energy and runs a LeanTween chain on the energy bar that ends by raising
 * OnStorePlayPressed and loading LoadingScene.
 */
using System;
using UnityEngine;

public class NewStoreScript : MonoBehaviour {
    public TopBarScript topBar;

    public GameObject panelMain;
    public GameObject panelGunUpgrade;
    public GameObject panelShipUpgrade;
    public GameObject panelSpecialUpgrade;
    public tk2dUIItem btnGunUpgrade;
    public tk2dUIItem btnShipUpgrade;
    public tk2dUIItem btnSpecialupgrade;
    public TextMesh txtHealthUpgradeCost;
    public TextMesh txtSpecialUpgradeCost;
    public TextMesh txtHealthLvl;
    public TextMesh txtShieldLvl;

    public TextMesh txtGunUpgradeCost;
    public TextMesh txtGunPrice;
    public TextMesh txtGunDamageCost;

    public TextMesh txtGunTitle;
    public TextMesh txtHealthVoltTitle;
    public TextMesh txtSpecial;

    public TextMesh txtCurrentDamage;
    public TextMesh txtNextDamage;
    public TextMesh txtCurrentHealth;
    public TextMesh txtNextHealth;
    public TextMesh txtCurrentSpecial;
    public TextMesh txtNextSpecial;

    public GameObject selectedSprite;
    public GameObject lockSprite;

    public GameObject gunUpgradeBarSprite;
    public GameObject gunDamageBar;
    public GameObject gunCapacityBar;
    public GameObject shipStabilityBar;

    public GameObject GunUpgradePanel;
    public GameObject GunBuyPanel;
    public GameObject GunsModelParent;
    public GameObject[] GunsModelArray;

    public tk2dUIItem btnBack;
    public tk2dUIItem btnGunLeft;
    public tk2dUIItem btnGunRight;
    public tk2dUIItem btnShieldUpgrade;
    public tk2dUIItem btnUpgradeGunDamage;
    public tk2dUIItem btnBuyGun;
    public tk2dUIItem btnHealthandVoltUpgrade;
    public tk2dUIItem btnPlay;
    public tk2dUIItem btnSelect;
    public GameObject fullyUpgradedCapacity;
    public GameObject fullyUpgradedDamage;
    public GameObject fullyUpgradedStability;

    public AudioSource upgradeSound;

    /// <summary>
    /// Zero-based carousel index into GunsModelArray, gunNames and gunCoinPrice; gun ids used with
    /// PreferenceManager are this value plus one, so index 0 is gun 1.
    /// </summary>
    private int gunMoveCounter;
    /// <summary>
    /// Chooses what onHealthUpgradePressed buys: true buys health with cash, false buys volt with
    /// coins. OnHealthPressed sets it true and OnVoltPressed sets it false.
    /// </summary>
    private bool isHealthSelected = true;
    /// <summary>
    /// One of three special-power flags (with isAirStrike and isLaser) that the On*Pressed methods
    /// set so that exactly one is true. onShieldUpgradePressed tests them in the order shield, air
    /// strike, laser.
    /// </summary>
    private bool isShield = true;
    public GameObject EnergyWarningDialog;

    public TextMesh gunCapacity;

    /// <summary>
    /// Static events, so a listener stays attached across store instances; each is invoked only
    /// after a null check.
    /// </summary>
    public static event Action OnStorePlayPressed;
    /// <summary>
    /// Raised by a gun damage or shield purchase only while PreferenceManager reports the store
    /// tutorial as not yet shown.
    /// </summary>
    public static event Action OnGunUpgraded;
    public static event Action OnShieldUpgraded;
    public AnimateTweenUsingPositionArray StoreMainPanel;

    public tk2dSprite VoltHealthSprite;
    public GameObject weaponBuyDialogue;


    private bool isAirStrike = false;
    private bool isLaser = false;

    private void Awake()
    {
        
    }

	void OnEnable () {
        // Cleared first, because an energy tween left running when the store was last disabled
        // would otherwise keep every guarded handler blocked.
        Constants.isEnergyBarTweening = false;
        StoreMainPanel.MoveToPostion(0, false, 0.4f);
        Constants.Current_Scene = Constants.Android_Scene.STORE;
        GA.API.Design.NewEvent("SplashStart:LoadingStart:LoadingEnd:MainMenuScreen:PlayButtonMainMenu:LevelScreen:Level" + PreferenceManager.getLevelNumber().ToString() + ":Store");
        AdManager.ShowPHContent("store_open");
        updateCashCoin();
        Constants.IsFirstTime = true;
        // Shows the lock or upgrade panel, the price texts and the selected badge for the gun at
        // the current index before any button can be pressed.
        checkGunsUnlocked();
        updateDamageBar(gunMoveCounter + 1);

        // These twelve subscriptions are matched one for one by OnDisable, so re-enabling the
        // object does not attach a handler twice.
        this.btnGunUpgrade.OnClick += OnGunUpgradeClicked;
        this.btnShipUpgrade.OnClick += OnShipUpgradeClicked;
        this.btnSpecialupgrade.OnClick += OnSpecialUpgradeClicked;
        this.btnBack.OnClick += onBackPressed;
        this.btnGunLeft.OnClick += onGunLeftPressed;
        this.btnGunRight.OnClick += onGunRightPressed;
        this.btnHealthandVoltUpgrade.OnClick += onHealthUpgradePressed;
        this.btnUpgradeGunDamage.OnClick += onUpgradeGunDamagePressed;
        this.btnBuyGun.OnClick +=onBuyGunPressed;
        this.btnSelect.OnClick += onSelectGunPressed;
        this.btnPlay.OnClick += onPlayPressed;
        this.btnShieldUpgrade.OnClick += onShieldUpgradePressed;
        
        // The weapon offer opens only after a lost game, beyond level 4, while gun 2 is still
        // locked and a dialog is assigned; isWeaponShowing then blocks the three panel-switch
        // handlers until onWeaponBuyYes or onWeaponBuyNo clears it.
        if (Constants.isGameLost && PreferenceManager.getLevelNumber() > 4 && (!PreferenceManager.getIsGunUnLocked(2)) && weaponBuyDialogue != null)
        {
            Constants.isWeaponShowing = true;
            weaponBuyDialogue.SetActive(true);    
        }

	}
    private void OnDisable()
    {
        // Removes the same handlers OnEnable added; onBackPressed deactivates this object, which
        // runs this method before the Menus scene loads.
        this.btnBack.OnClick -= onBackPressed;
        this.btnGunLeft.OnClick -= onGunLeftPressed;
        this.btnGunRight.OnClick -= onGunRightPressed;
        this.btnBuyGun.OnClick -= onBuyGunPressed;
        this.btnSelect.OnClick -= onSelectGunPressed;
        this.btnPlay.OnClick -= onPlayPressed;
        this.btnShieldUpgrade.OnClick -= onShieldUpgradePressed;
        this.btnHealthandVoltUpgrade.OnClick -= onHealthUpgradePressed;
        this.btnUpgradeGunDamage.OnClick -= onUpgradeGunDamagePressed;

        this.btnGunUpgrade.OnClick -= OnGunUpgradeClicked;
        this.btnShipUpgrade.OnClick -= OnShipUpgradeClicked;
        this.btnSpecialupgrade.OnClick -= OnSpecialUpgradeClicked;
    }
    private void OnGunUpgradeClicked()
    {
        // Ignored while the weapon offer is open, so the main panel stays in place behind it.
        if (Constants.isWeaponShowing) { return; }
        // The cost is written before the tween check, so it updates even when the panel switch is
        // refused. It prices the gun on show.
        this.txtGunDamageCost.text = getGunDamagePrice(gunMoveCounter + 1).ToString();

        if (Constants.isEnergyBarTweening)
            return;

        // Hides the main panel and records the gun panel as both the current and the previous
        // scene.
        panelMain.SetActive(false);
        panelGunUpgrade.SetActive(true);
        Constants.Current_Scene = Constants.Android_Scene.STORE_GUNUPGRADE;
        Constants.prevScene = Constants.Android_Scene.STORE_GUNUPGRADE;
        GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber().ToString() + ":Store:Guns");
    }

    private void OnSpecialUpgradeClicked()
    {
        // Shares the weapon-offer and tween guards with the other panel switches.
        if (Constants.isWeaponShowing) { return; }
        if (Constants.isEnergyBarTweening)
            return;

        Constants.prevScene = Constants.Android_Scene.STORE_SPECIALUPGRADE;
        Constants.Current_Scene = Constants.Android_Scene.STORE_SPECIALUPGRADE;
        panelMain.SetActive(false);
        // Resets the special panel to the shield power each time it opens, which also sets
        // isShield and clears the other two flags.
        OnShieldPressed();
        panelSpecialUpgrade.SetActive(true);
        txtHealthUpgradeCost.text = getHealthCost().ToString();
        GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber().ToString() + ":Store:SpecialPowers");
    }

    private void OnShipUpgradeClicked()
    {
        if (Constants.isWeaponShowing) { return; }
        if (Constants.isEnergyBarTweening)
            return;

        Constants.prevScene = Constants.Android_Scene.STORE_SHIPUPGRADE;
        Constants.Current_Scene = Constants.Android_Scene.STORE_SHIPUPGRADE;
        // Resets the ship panel to health each time it opens, so the upgrade button starts out
        // buying health with cash.
        OnHealthPressed();
        panelMain.SetActive(false);
        panelShipUpgrade.SetActive(true);
        GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber().ToString() + ":Store:HeliCopter");
    }


    /// <summary>
    /// The player accepted the weapon offer. This opens the gun panel and steps the carousel to
    /// index 1 (gun id 2, the gun the offer checks). From index 0 it moves right once; from a higher
    /// index it moves left until it reaches 1.
    /// </summary>
    private void onWeaponBuyYes()
    {
        // The flag is cleared before OnGunUpgradeClicked because that method returns at once while
        // isWeaponShowing is true and would not open the gun panel.
        Constants.isWeaponShowing = false;
        weaponBuyDialogue.SetActive(false);
        OnGunUpgradeClicked();
        Debug.Log("GunMovecounter" + gunMoveCounter);
        if (gunMoveCounter == 0)
        {
            onGunRightPressed();
        }
        // Example: from index 4 the loop calls onGunLeftPressed with i at 4, 3 and 2, leaving the
        // carousel at index 1; from index 1 the loop does not run.
        for (int i = gunMoveCounter; i > 1; i--)
        {
            onGunLeftPressed();
        }
    }
    
    private void onWeaponBuyNo()
    {
        // Dismisses the offer and clears the flag that blocks the panel switches, with no purchase
        // made.
        Constants.isWeaponShowing = false;
        weaponBuyDialogue.SetActive(false);    
    }

    public void onPlayPressed()
    {

        // Ignored while a play tween runs, so energy is not consumed twice.
        if (Constants.isEnergyBarTweening)
            return;

        if (!GameEnergyManager.GetInstance().isEnergyAvailable())
        {
            Debug.Log("Not Enough Energy");

            // With no energy, the warning dialog offers a refill through
            // EnergyWarningDialogYesButtonCallback instead of starting the level.
            EnergyWarningDialog.SetActive(true);
            return;
        }

        // Sets the tween flag, consumes energy and starts the bar animation that ends in
        // startLevelCode.
        tweenPlay();
        GA.API.Design.NewEvent("SplashStart:LoadingStart:LoadingEnd:MainMenuScreen:PlayButtonMainMenu:LevelScreen:Level" + PreferenceManager.getLevelNumber().ToString() + ":PlayButton");
        // When StoreFromMenu is true only the scene value changes and startLevelCode loads
        // LoadingScene after the tween; otherwise LoadingScene is loaded here right after the
        // tween starts.
        if (Constants.StoreFromMenu)
        {
            Constants.Current_Scene = Constants.Android_Scene.GAMEPLAY;
        }
        else
        {
            Debug.Log("Scene name changed");
            Constants.Current_Scene = Constants.Android_Scene.LOADING;
            Application.LoadLevel("LoadingScene");
        }

    }

    private void onBackPressed()
    {
        if (Constants.isEnergyBarTweening)
            return;

        // Deactivating runs OnDisable, which unsubscribes the buttons before the Menus scene
        // loads.
        gameObject.SetActive(false);
        Constants.Current_Scene = Constants.Android_Scene.MENU;
        Application.LoadLevel("Menus");
    }

    private void onGunLeftPressed()
    {
        if (Constants.isEnergyBarTweening)
            return;
        // At index 0 nothing changes, which keeps the counter from going negative.
        if (gunMoveCounter != 0)
        {
            GunsModelArray[gunMoveCounter].SetActive(false);
            gunMoveCounter--;
            GunsModelArray[gunMoveCounter].SetActive(true);
            // Must run after the decrement, because it reads gunMoveCounter to pick the lock
            // state, prices and selected badge.
            checkGunsUnlocked();
            txtGunTitle.text = STATCONSTANTS.gunNames[gunMoveCounter];
            if (gunMoveCounter == 0)
            {
                // Hides the left arrow at the first gun; the right arrow is shown again because a
                // step left always leaves a gun to the right.
                btnGunLeft.gameObject.SetActive(false);
            }
            gunFullyUpgraded(gunMoveCounter + 1);
            btnGunRight.gameObject.SetActive(true);


        }
    }

    private void onGunRightPressed()
    {
        if (Constants.isEnergyBarTweening)
            return;

        // Stops at the last model so the index never passes GunsModelArray.Length - 1.
        if (gunMoveCounter < GunsModelArray.Length - 1)
        {
            GunsModelArray[gunMoveCounter].SetActive(false);
            gunMoveCounter++;
            GunsModelArray[gunMoveCounter].SetActive(true);
            // Runs after the increment, for the same reason as in onGunLeftPressed.
            checkGunsUnlocked();
            txtGunTitle.text = STATCONSTANTS.gunNames[gunMoveCounter];
            if (gunMoveCounter == GunsModelArray.Length - 1)
            {
                btnGunRight.gameObject.SetActive(false);
            }
            // Refreshes the fully-upgraded badges for the gun id now on show.
            gunFullyUpgraded(gunMoveCounter + 1);
            btnGunLeft.gameObject.SetActive(true);
        }
    }

    public void OnHealthPressed()
    {
        isHealthSelected = true;

        txtHealthVoltTitle.text = "Health Level";

        // Animates from the number currently displayed to the stored health, so txtCurrentHealth
        // must already hold integer text or Convert.ToInt32 throws.
        Methods.AnimateText(this, txtCurrentHealth, Convert.ToInt32(txtCurrentHealth.text), PreferenceManager.getPlayeHealth(), .2f);
        // The next value is health plus 10, the same step onHealthUpgradePressed applies through
        // UpdatePlayerHealth(10).
        Methods.AnimateText(this, txtNextHealth, PreferenceManager.getPlayeHealth(), PreferenceManager.getPlayeHealth() + 10, 1f);

        // The final values are also written straight away, so the texts are correct even before
        // the animation finishes.
        txtCurrentHealth.text = PreferenceManager.getPlayeHealth().ToString();
        txtNextHealth.text = (PreferenceManager.getPlayeHealth() + 10).ToString();
        txtHealthUpgradeCost.text = getHealthCost().ToString();

        VoltHealthSprite.SetSprite(11);
    }

    public void OnVoltPressed()
    { 
        // Volt reuses the health text meshes and cost text, so whichever of the two methods ran
        // last decides what the panel shows.
        isHealthSelected = false;
        txtHealthVoltTitle.text = "Volt Level";

       Methods.AnimateText(this, txtCurrentHealth, Convert.ToInt32(txtCurrentHealth.text), PreferenceManager.getPlayePower(), .2f);
       // The next value is power plus 5, the same step onHealthUpgradePressed applies through
       // UpdatePlayerPower(5).
       Methods.AnimateText(this, txtNextHealth, PreferenceManager.getPlayePower(), PreferenceManager.getPlayePower() + 5, .2f);
        
        
        txtCurrentHealth.text = PreferenceManager.getPlayePower().ToString();
        txtNextHealth.text = (PreferenceManager.getPlayePower() + 5).ToString();
        txtHealthUpgradeCost.text = getVoltCost().ToString();
        VoltHealthSprite.SetSprite(13);
    }

    private void onHealthUpgradePressed()
    {
        if (Constants.isEnergyBarTweening)
            return;

        if (isHealthSelected) // Health Level
        {
            // Health is paid in cash and volt in coins; each branch reads the matching balance.
            int healthPrice = getHealthCost();
            if (PreferenceManager.getPlayerCash() >= healthPrice)
            {
                GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber().ToString() + ":Store:HeliCopter:Upgrade:Health");
                PreferenceManager.UpdatePlayerHealth(10);
                PreferenceManager.decrementPlayerCash(healthPrice);
                Debug.Log("HealtPrice " + healthPrice);
                // Stores the price just paid so getHealthCost computes the next price from it; for
                // example 100 is paid, then 120, then 144.
                PreferenceManager.setHealthPrice(healthPrice);
                updateCashCoin();
                Methods.playSound(upgradeSound);
                PlayServicesManager.UnlockAchievement("HELI_UPGRADES_ACHIEVEMENT_ID");
                // Refreshes the level texts and the new price after the purchase.
                OnHealthPressed();
            }
            else
            {
                // When the player is short of cash, this records the purchase path, marks cash
                // rather than gems, notes the current scene to return to, and opens the top bar's
                // cash view for this price.
                Constants.EventStringStore += "HeliCopter:Health:Buy:AddCash:";
                Constants.CashSelected = true;
                Constants.isFromCashBought = true;
                Constants.beforePlusScene = Constants.Current_Scene;
                topBar.showCashDirect(healthPrice);
            }
        }
        else // volt Level
        {
            // Volt has its own price chain through getVoltCost and setVoltPrice, separate from the
            // health price.
            int voltPrice = getVoltCost();
            if (PreferenceManager.getPlayerCoins() >= voltPrice)
            {
                GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber().ToString() + ":Store:HeliCopter:Upgrade:Volt");
                PreferenceManager.UpdatePlayerPower(5);
                PreferenceManager.decrementPlayerCoins(voltPrice);
                Debug.Log("VoltPrice " + voltPrice);
                PreferenceManager.setVoltPrice(voltPrice);
                updateCashCoin();
                Methods.playSound(upgradeSound);
                PlayServicesManager.UnlockAchievement("HELI_UPGRADES_ACHIEVEMENT_ID");
                OnVoltPressed();
            }
            else
            {
                // CashSelected is false here because volt is paid in coins, so the gems view opens
                // instead of the cash view.
                Constants.EventStringStore += "HeliCopter:Volt:Buy:AddDiamonds:";
                Constants.CashSelected = false;
                Constants.isFromCashBought = true;
                Constants.beforePlusScene = Constants.Current_Scene;
                topBar.showGemsDirect(voltPrice);
            }
        }
    }

    void OnShieldPressed()
    {
        // Shield uses the invisibility level; the displayed text is parsed with Convert.ToInt32,
        // so it must hold an integer.
        Methods.AnimateText(this, txtCurrentSpecial, Convert.ToInt32(txtCurrentSpecial.text), PreferenceManager.getInvisiabilityLevel(), .2f);
        Methods.AnimateText(this, txtNextSpecial, PreferenceManager.getInvisiabilityLevel(), PreferenceManager.getInvisiabilityLevel() + 1, 1f);
        txtCurrentSpecial.text = PreferenceManager.getInvisiabilityLevel().ToString();
        txtNextSpecial.text = (PreferenceManager.getInvisiabilityLevel() + 1).ToString();
        txtSpecialUpgradeCost.text = getInvulCost().ToString();
        // Sets isShield and clears the other two flags, so the next upgrade press buys a shield
        // level.
        txtSpecial.text = "Shield level";
        isShield = true;
        isLaser = false;
        isAirStrike = false;
    }

    void OnAirStrikePressed()
    {
        // Same pattern as the shield method, driven by the air strike level and getAirCost.
        Methods.AnimateText(this, txtCurrentSpecial, Convert.ToInt32(txtCurrentSpecial.text), PreferenceManager.getAirStrikeLevel(), 0.2f);
        Methods.AnimateText(this, txtNextSpecial, PreferenceManager.getAirStrikeLevel(), PreferenceManager.getAirStrikeLevel() + 1, 1f);
        txtCurrentSpecial.text = PreferenceManager.getAirStrikeLevel().ToString();
        txtNextSpecial.text = (PreferenceManager.getAirStrikeLevel() + 1).ToString();
        txtSpecialUpgradeCost.text = getAirCost().ToString();
        txtSpecial.text = "Air strike level";
        isShield = false;
        isLaser = false;
        isAirStrike = true;
    }

    void OnLaserPressed()
    {
        // Same pattern again for the laser, whose price is read and stored under the rocket price
        // keys.
        Methods.AnimateText(this, txtCurrentSpecial, Convert.ToInt32(txtCurrentSpecial.text), PreferenceManager.getLaserLevel(), 0.2f);
        Methods.AnimateText(this, txtNextSpecial, PreferenceManager.getLaserLevel(), PreferenceManager.getLaserLevel() + 1, 1f);
        Debug.Log("LASER=====" + PreferenceManager.getLaserLevel());
        txtCurrentSpecial.text = PreferenceManager.getLaserLevel().ToString();
        txtNextSpecial.text = (PreferenceManager.getLaserLevel() + 1).ToString();
        txtSpecialUpgradeCost.text = getLaserCost().ToString();
        txtSpecial.text = "Laser Bomb level";
        isShield = false;
        isLaser = true;
        isAirStrike = false;
    }

    private void onShieldUpgradePressed()
    {
        if (Constants.isEnergyBarTweening)
            return;

        // All three special powers are paid in coins; the first true flag of isShield, isAirStrike
        // and isLaser decides which one is bought.
        if (isShield) // for shield
        {
            int shieldPrice = getInvulCost();

            if (PreferenceManager.getPlayerCoins() >= shieldPrice)
            {

                // Only the shield purchase raises OnShieldUpgraded, before any coins are deducted,
                // and only while the store tutorial has not been shown.
                if (!PreferenceManager.getStoreTutorialShown())
                {
                    if (OnShieldUpgraded != null)
                    {
                        OnShieldUpgraded();
                    }
                }


                GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber().ToString() + ":Store:SpecialPower:Upgrade:Shiled");
                PreferenceManager.upgradeInvisiabilityLevel(1);
                PreferenceManager.decrementPlayerCoins(shieldPrice);
                // Stores the price just paid; getInvulCost then grows it, for example 9, then 11,
                // then 14.
                PreferenceManager.setShieldPrice(shieldPrice);
                updateCashCoin();
                Methods.playSound(upgradeSound);
                PlayServicesManager.UnlockAchievement("HELI_UPGRADES_ACHIEVEMENT_ID");
                OnShieldPressed();
            }
            else
            {
                Constants.EventStringStore += "SpecialPower:Shield:Buy:AddDiamonds:";
                Constants.CashSelected = false;
                Constants.isFromCashBought = true;
                Constants.beforePlusScene = Constants.Current_Scene;
                topBar.showGemsDirect(shieldPrice);
            }
        }

        else if (isAirStrike) // Air Strike
        {
            int airstrikePrice = getAirCost();
            if (PreferenceManager.getPlayerCoins() >= airstrikePrice)
            {
                GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber().ToString() + ":Store:SpecialPower:Upgrade:AirStrike");
                PreferenceManager.upgradeAirStrikeLevel(1);
                PreferenceManager.decrementPlayerCoins(airstrikePrice);
                // The next air strike price comes from this stored value through getAirCost, for
                // example 11, then 14.
                PreferenceManager.setAirStrikePrice(airstrikePrice);
                updateCashCoin();
                Methods.playSound(upgradeSound);
                PlayServicesManager.UnlockAchievement("HELI_UPGRADES_ACHIEVEMENT_ID");
                OnAirStrikePressed();
            }
            else
            {
                Constants.EventStringStore += "SpecialPower:AirStrike:Buy:AddDiamonds:"; 
                Constants.CashSelected = false;
                Constants.isFromCashBought = true;
                Constants.beforePlusScene = Constants.Current_Scene;
                topBar.showGemsDirect(airstrikePrice);
            }
        }
        else if (isLaser) // Laser
        {
            int laserPrice = getLaserCost();
            if (PreferenceManager.getPlayerCoins() >= laserPrice)
            {
                GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber().ToString() + ":Store:SpecialPower:Upgrade:LaserMissile");
                PreferenceManager.upgradeLaserLevel(1);
                PreferenceManager.decrementPlayerCoins(laserPrice);
                // Stored under the rocket price key, which getLaserCost reads through
                // getrocketPrice, for example 13, then 16.
                PreferenceManager.setRocketPrice(laserPrice);
                updateCashCoin();
                Methods.playSound(upgradeSound);
                PlayServicesManager.UnlockAchievement("HELI_UPGRADES_ACHIEVEMENT_ID");
                OnLaserPressed();
            }
            else
            {
                Constants.EventStringStore += "SpecialPower:LaserMissile:Buy:AddDiamonds:";
                Constants.CashSelected = false;
                Constants.isFromCashBought = true;
                Constants.beforePlusScene = Constants.Current_Scene;
                topBar.showGemsDirect(laserPrice);
            }
        }
    }

    private void onSelectGunPressed()
    {
        if (Constants.isEnergyBarTweening)
            return;

        // Only an unlocked gun can be selected; a locked gun leaves the current selection
        // unchanged.
        if (PreferenceManager.getIsGunUnLocked(gunMoveCounter + 1))
        {
            PreferenceManager.setSelectedGun(gunMoveCounter + 1);
            selectedSprite.SetActive(true);
        }
    }

    private void onUpgradeGunDamagePressed()
    {
        if (Constants.isEnergyBarTweening)
            return;

        // Gun damage is paid in cash, priced by the gun's own chain in getGunDamagePrice.
        int price = getGunDamagePrice(gunMoveCounter + 1);
        if(PreferenceManager.getPlayerCash() >= price)
        {
            if (!PreferenceManager.getStoreTutorialShown())
            {
                if (OnGunUpgraded != null)
                {
                    OnGunUpgraded();
                }
            }
            
            PreferenceManager.decrementPlayerCash(price);
            GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber().ToString() + ":Store:Gun:Gun" + (gunMoveCounter + 1).ToString());
            updateCashCoin();
            // Adds one fixed step, (max - min) / TotalGunUpgrades; getGunDamageUpdate takes the
            // zero-based index while PreferenceManager takes the id.
            PreferenceManager.upgradeGunDamage(gunMoveCounter + 1, getGunDamageUpdate(gunMoveCounter));
            // Damage values are rounded to three decimals for display only; the stored damage
            // keeps full precision.
            txtCurrentDamage.text = System.Math.Round(PreferenceManager.getGunDamage(gunMoveCounter + 1), 3).ToString();
            txtNextDamage.text = System.Math.Round(getGunDamageLevel(gunMoveCounter), 3).ToString();
            // Storing the price before recomputing txtGunDamageCost makes the shown cost the next
            // step of this gun's chain.
            PreferenceManager.setGunDamagePrice(gunMoveCounter + 1, price);
            txtGunDamageCost.text = getGunDamagePrice(gunMoveCounter + 1).ToString();
            // Redraws the damage bar and badges for the new damage.
            updateDamageBar(gunMoveCounter + 1);
            gunFullyUpgraded(gunMoveCounter + 1);
            Methods.playSound(upgradeSound);
            PlayServicesManager.UnlockAchievement("HELI_UPGRADES_ACHIEVEMENT_ID");
            
        }
        else
        {
            // The event path includes the gun id and price; the top bar then opens the cash view
            // for that price.
            Constants.EventStringStore += "Gun" + (gunMoveCounter + 1).ToString() + ":Price" + price.ToString() + ":Buy:AddCash:";
            Constants.CashSelected = true;
            Constants.isFromCashBought = true;
            Constants.beforePlusScene = Constants.Current_Scene;
            topBar.showCashDirect(price);
        }
    }

    private void onBuyGunPressed()
    {
        if (Constants.isEnergyBarTweening)
            return;

        // Guns are bought with coins at the fixed price for this index in
        // STATCONSTANTS.gunCoinPrice.
        if (PreferenceManager.getPlayerCoins() >= STATCONSTANTS.gunCoinPrice[gunMoveCounter])
        {
            // Switches to the unlocked layout directly, as the unlocked branch of
            // checkGunsUnlocked does, so the upgrade panel appears without another carousel step.
            GunBuyPanel.SetActive(false);
            lockSprite.SetActive(false);
            btnSelect.gameObject.SetActive(true);
            GunUpgradePanel.SetActive(true);
            txtGunDamageCost.text = getGunDamagePrice(gunMoveCounter + 1).ToString();
            txtCurrentDamage.text = PreferenceManager.getGunDamage(gunMoveCounter + 1).ToString();
            txtNextDamage.text = getGunDamageLevel(gunMoveCounter).ToString();
            PreferenceManager.setIsGunUnLocked(gunMoveCounter + 1, true);
            PreferenceManager.decrementPlayerCoins(STATCONSTANTS.gunCoinPrice[gunMoveCounter]);
            updateCashCoin();
            Methods.playSound(upgradeSound);
            // The all-weapons achievement checks guns 2 through 8; gun 1 is not part of the test.
            if (PreferenceManager.getIsGunUnLocked(2) && PreferenceManager.getIsGunUnLocked(3) && PreferenceManager.getIsGunUnLocked(4) && PreferenceManager.getIsGunUnLocked(5) && PreferenceManager.getIsGunUnLocked(6) && PreferenceManager.getIsGunUnLocked(7) && PreferenceManager.getIsGunUnLocked(8))
            {
                PlayServicesManager.UnlockAchievement("UNLOCK_ALL_WEAPONS_ACHIEVEMENT_ID");
            }
            GA.API.Design.NewEvent("Level" + PreferenceManager.getLevelNumber().ToString() + ":Buy:Gun" + (gunMoveCounter+1).ToString());
        }
        else
        {
            // When short of coins, this records the gun id and price and opens the gems view for
            // the gun's coin price.
            Constants.EventStringStore += "Gun" + (gunMoveCounter + 1).ToString(  ) + ":Price" + STATCONSTANTS.gunCoinPrice[gunMoveCounter].ToString() + ":Buy:AddGems:"; 
            Constants.CashSelected = false;
            Constants.isFromCashBought = true;
            Constants.beforePlusScene = Constants.Current_Scene;
            topBar.showGemsDirect(STATCONSTANTS.gunCoinPrice[gunMoveCounter]);
        }

    }

    public void updateCashCoin()
    {
        // Every purchase path calls this after changing a balance so the top bar reflects it.
        topBar.updateCashAndGems();
    }

    public void checkGunsUnlocked()
    {
        // Unlocked guns show the upgrade panel and damage prices; locked guns show the coin price
        // and buy panel and hide the select button.
        if (PreferenceManager.getIsGunUnLocked(gunMoveCounter + 1))
        {
            lockSprite.SetActive(false);
            btnSelect.gameObject.SetActive(true);
            GunBuyPanel.SetActive(false);
            GunUpgradePanel.SetActive(true);
            txtGunDamageCost.text = getGunDamagePrice(gunMoveCounter + 1).ToString();
            txtCurrentDamage.text = PreferenceManager.getGunDamage(gunMoveCounter + 1).ToString();
            txtNextDamage.text = getGunDamageLevel(gunMoveCounter).ToString();
        }
        else
        {

            txtGunPrice.text = STATCONSTANTS.gunCoinPrice[gunMoveCounter].ToString();
            lockSprite.SetActive(true);
            btnSelect.gameObject.SetActive(false);
            GunBuyPanel.SetActive(true);
            GunUpgradePanel.SetActive(false);
        }

        // Runs after the lock branch and overrides it: for the selected gun the select button is
        // hidden again even though that branch showed it.
        if ((gunMoveCounter + 1) == PreferenceManager.getSelectedGun())
        {
            selectedSprite.SetActive(true);
            btnSelect.gameObject.SetActive(false);
        }
        else
        {
            selectedSprite.SetActive(false);
        }
        // The damage bar is redrawn for every gun shown, locked or not.
        updateDamageBar(gunMoveCounter + 1);
    }

    private void onNext()
    {
        // Steps forward through gun, ship and special panels by reading Constants.Current_Scene;
        // from the special panel it starts play.
        switch (Constants.Current_Scene)
        {
            case Constants.Android_Scene.STORE_GUNUPGRADE:
                Constants.Current_Scene = Constants.Android_Scene.STORE_SHIPUPGRADE;
                panelGunUpgrade.gameObject.SetActive(false);
                panelShipUpgrade.gameObject.SetActive(true);
                OnHealthPressed();
                break;
            case Constants.Android_Scene.STORE_SHIPUPGRADE:
                Constants.Current_Scene = Constants.Android_Scene.STORE_SPECIALUPGRADE;
                panelShipUpgrade.gameObject.SetActive(false);
                panelSpecialUpgrade.gameObject.SetActive(true);
                panelGunUpgrade.gameObject.SetActive(false);
                OnShieldPressed();
                break;
            case Constants.Android_Scene.STORE_SPECIALUPGRADE:
                onPlayPressed();
                break;
        }
    }

    private void onPrev()
    {
        // Steps back through the panels; from the gun panel it returns to the main panel, and from
        // the special panel it goes back to the ship panel with health selected.
        switch (Constants.Current_Scene)
        {
            case Constants.Android_Scene.STORE_GUNUPGRADE:
                Constants.Current_Scene = Constants.Android_Scene.STORE;
                panelGunUpgrade.gameObject.SetActive(false);
                panelMain.gameObject.SetActive(true);
                panelSpecialUpgrade.SetActive(false);
                break;
            case Constants.Android_Scene.STORE_SHIPUPGRADE:
                Constants.Current_Scene = Constants.Android_Scene.STORE_GUNUPGRADE;
                panelShipUpgrade.gameObject.SetActive(false);
                panelGunUpgrade.gameObject.SetActive(true);
                panelSpecialUpgrade.SetActive(false);
                // Refreshes the gun damage cost, since a purchase on another panel does not update
                // it.
                txtGunDamageCost.text = getGunDamagePrice(gunMoveCounter + 1).ToString();
                break;
            case Constants.Android_Scene.STORE_SPECIALUPGRADE:
                Constants.Current_Scene = Constants.Android_Scene.STORE_SHIPUPGRADE;
                panelSpecialUpgrade.SetActive(false);
                panelShipUpgrade.SetActive(true);
                OnHealthPressed();
                break;
        }
    }
    public int getHealthCost()
    {
        // A stored price of 0 means no health has been bought, so the base price 100 applies;
        // otherwise the price is the last one paid times 1.2, rounded up, so 100 becomes 120 and
        // 120 becomes 144.
        int price = PreferenceManager.getHealhPrice();
        if (price == 0)
        {
            return 100;
        }

        return (int)Mathf.Ceil(price * 1.2f);
    }
    public int getVoltCost()
    {
        // Base 7 when nothing is stored; otherwise times 1.15, rounded up, so 7 becomes 9 (8.05
        // rounded up) and 9 becomes 11.
        int price = PreferenceManager.getVoltPrice();
        if (price == 0)
        {
            return 7;
        }

        return (int)Mathf.Ceil(price * 1.15f);
    }
    public int getInvulCost()
    {
        // Base 9 when nothing is stored; otherwise times 1.2, rounded up, so 9 becomes 11 (10.8)
        // and 11 becomes 14 (13.2).
        int price = PreferenceManager.getShieldPrice();
        if (price == 0)
        {
            return 9;
        }

        return (int)Mathf.Ceil(price * 1.2f);
    }
    public int getAirCost()
    {
        // Base 11 when nothing is stored; otherwise times 1.19, rounded up, so 11 becomes 14
        // (13.09).
        int price = PreferenceManager.getAirStrikePrice();
        if (price == 0)
        {
            return 11;
        }

        return (int)Mathf.Ceil(price * 1.19f);
    }
    public int getLaserCost()
    {
        // Base 13 when nothing is stored; otherwise times 1.18, rounded up, so 13 becomes 16
        // (15.34).
        int price = PreferenceManager.getrocketPrice();
        if (price == 0)
        {
            return 13;
        }

        return (int)Mathf.Ceil(price * 1.18f);
    }

    private int getPowerCoinStep(int powerLevel)
    {
        // Levels 12 and up give 4, levels 6 to 11 give 3, and anything lower, including negative
        // values, gives 2.
        if (powerLevel >= 12)
            return 4;
        if (powerLevel >= 6)
            return 3;
        else
            return 2;
    }

    public float getReloadTime(int id)
    {
        // Maps ids 1 to 4 to their stored reload times; any other id returns -1.
        if (id == 1)
            return PreferenceManager.getAirGunReloadTime1();
        if (id == 2)
            return PreferenceManager.getAirGunReloadTime2();
        if (id == 3)
            return PreferenceManager.getAirGunReloadTime3();
        if (id == 4)
            return PreferenceManager.getAirGunReloadTime4();

        else
            return -1;
    }

    public void upgradeReloadTime(int id)
    {
        // Ids outside 1 to 4 match no branch and change nothing.
        if (id == 1)
            PreferenceManager.upgradeAirGunReloadTime1();
        if (id == 2)
            PreferenceManager.upgradeAirGunReloadTime2();
        if (id == 3)
            PreferenceManager.upgradeAirGunReloadTime3();
        if (id == 4)
            PreferenceManager.upgradeAirGunReloadTime4();
    }

    public void updateDamageBar(int id)
    {
        // Takes a one-based id; the bar's x scale is the damage's fraction of the way from min to
        // max, so min 10, max 30 and current 20 give 0.5.
        float min = STATCONSTANTS.GunMinDamage[id - 1];
        float max = STATCONSTANTS.GunMaxDamage[id - 1];
        float current = PreferenceManager.getGunDamage(id);
        float percent = (current - min) / (max - min);
        gunDamageBar.transform.localScale = new Vector3(percent, 1, 1);
    }

    public int getGunUpgradePrice(int id)
    {
        // The price grows with reload time already removed: base plus (max reload minus current
        // reload) times the step. For ids outside 1 to 4, getReloadTime returns -1, which enters
        // the sum as is.
        return (int)(STATCONSTANTS.GunRateBasePrice[id - 1] + (STATCONSTANTS.GunMaxReloadTime[id - 1] - getReloadTime(id)) * STATCONSTANTS.GunRatePriceStep[id - 1]);
    }

    public int getGunDamagePrice(int id)
    {
        // A stored price of 0 means no damage upgrade has been bought for this gun, so the gun's
        // base price applies; otherwise the last price is multiplied by the gun's step and rounded
        // up.
        int price = PreferenceManager.getGunPrice(id);
        if (price == 0)
        {
            return STATCONSTANTS.GunDamageBasePrice[id - 1];
        }

        return (int)Mathf.Ceil(price * STATCONSTANTS.GunDamagePriceStep[id - 1]);
    }

    private float getGunDamageLevel(int id)
    {
        // Takes a zero-based index, unlike most gun methods here, and returns the damage after one
        // more step: with min 10, max 30 and 10 total upgrades the step is 2, so current 14 shows
        // as next 16.
        float min = STATCONSTANTS.GunMinDamage[id];
        float max = STATCONSTANTS.GunMaxDamage[id];
        return (max - min) / STATCONSTANTS.TotalGunUpgrades + PreferenceManager.getGunDamage(id+1);
    }

    private float getGunDamageUpdate(int id)
    {
        // Also takes a zero-based index; this is the amount onUpgradeGunDamagePressed adds per
        // purchase, so TotalGunUpgrades purchases cover the whole min to max range.
        float min = STATCONSTANTS.GunMinDamage[id];
        float max = STATCONSTANTS.GunMaxDamage[id];
        return (max - min) / STATCONSTANTS.TotalGunUpgrades;
    }

    public int getGunCapacityPrice(int id)
    {
        int min = STATCONSTANTS.GunMinCapacity[id - 1];
        int max = STATCONSTANTS.GunMaxCapacity[id - 1];
        int current = PreferenceManager.getGunCapacity(id);
        // Capacity is measured as a fraction of max capacity, not of the min to max range; with
        // base 50, step 100, current 5 and max 10 the price is 50 + 0.5 * 100 = 100.
        float percent = (float)current / max;
        return (int)Mathf.Ceil(STATCONSTANTS.GunCapacityBasePrice[id - 1] + percent * STATCONSTANTS.GunCapacityPriceStep[id - 1]);
    }

    public int getGunReloadPrice(int id)
    {
        float maxReload = STATCONSTANTS.GunMaxReloadTime[id - 1];
        float minReload = STATCONSTANTS.GunMinReloadTime[id - 1];
        float current = getReloadTime(id);
        // The fraction from Methods.getPercentage is scaled by 100 before being multiplied by the
        // gun's rate price step.
        float percent = 100 * Methods.getPercentage(minReload, maxReload, current);
        return (int)Mathf.Ceil(STATCONSTANTS.GunRateBasePrice[id - 1] + percent * STATCONSTANTS.GunRatePriceStep[id - 1]);
    }

    private void gunFullyUpgraded(int id)
    {
        // Maxed capacity shows its badge and also hides the gun upgrade panel; maxed damage only
        // shows its badge.
        if (PreferenceManager.getGunCapacity(id) >= STATCONSTANTS.GunMaxCapacity[id - 1])
        {
            fullyUpgradedCapacity.SetActive(true);
            GunUpgradePanel.SetActive(false);
        }
        else
        {
            fullyUpgradedCapacity.SetActive(false);
        }

        if (PreferenceManager.getGunDamage(id) >= STATCONSTANTS.GunMaxDamage[id - 1])
        {
            fullyUpgradedDamage.SetActive(true);
        }
        else
        {
            fullyUpgradedDamage.SetActive(false);
        }
        // Both checks run on every carousel step and damage purchase.
        firstGunFullyUpgraded();
        fullyUpgradedAllGuns();
    }

    private void tweenPlay()
    {
        // Set before anything else so every guarded handler ignores input until startLevelCode
        // clears it.
        Constants.isEnergyBarTweening = true;
        topBar.energyBarUpdate(false);
        // Energy is consumed before the animation, so the bar's target width in reduceEnergyBar
        // already reflects the spent energy.
        GameEnergyManager.GetInstance().ConsumeLevelEquivalentEnergy();
        Vector3 currentLocalScale = topBar.energyBar.transform.localScale;
        // Stretches the bar's y scale to 3 over 0.25 seconds, with setRepeat(1) and clamp looping,
        // then calls reduceEnergyBar.
        LeanTween.scale(topBar.energyBar, new Vector3(currentLocalScale.x, 3f, currentLocalScale.z), 0.25f).setRepeat(1).setLoopClamp().setOnComplete(reduceEnergyBar);
    }

    private void reduceEnergyBar()
    {
        // Sets x to the remaining energy fraction and y back to 1, which undoes the stretch from
        // tweenPlay, over 0.5 seconds.
        Vector3 newScaleToBe = new Vector3(GameEnergyManager.GetInstance().getEnergyInPercent(), 1f, 1f);
        LeanTween.scale(topBar.energyBar, newScaleToBe, .5f).setOnComplete(startLevelCode);
    }

    private void startLevelCode()
    {
        // Cleared before the event is raised, so listeners find the store input unblocked.
        Constants.isEnergyBarTweening = false;
        Debug.Log("Energy tween : " + Constants.isEnergyBarTweening);
        topBar.energyBarUpdate(true);

        //All Early Animation Complete, stand back!

        
        if (OnStorePlayPressed != null)
        {
            OnStorePlayPressed();
        }
        

        // Loads LoadingScene on every path through the tween, including after onPlayPressed has
        // already loaded it when StoreFromMenu is false.
        Constants.Current_Scene = Constants.Android_Scene.LOADING;
        Application.LoadLevel("LoadingScene");
    }

    private void EnergyWarningDialogYesButtonCallback()
    {
        // A refill costs 10 coins; without them the gems view opens asking for 10, and the dialog
        // closes in both cases.
        if (PreferenceManager.getPlayerCoins() >= 10)
        {
            GameEnergyManager.GetInstance().fillFullEnergy();
            PreferenceManager.decrementPlayerCoins(10);
            topBar.updateCashAndGems();
        }
        else
        {
            Constants.beforePlusScene = Constants.Current_Scene;
            topBar.showGemsDirect(10);
        }
        EnergyWarningDialog.SetActive(false);
    }

    private void EnergyWarningDialogCancelButtonCallback()
    {
        // Closes the dialog without spending coins or changing energy.
        EnergyWarningDialog.SetActive(false);
    }

    private void firstGunFullyUpgraded()
    {
        int id = 1;

        // Gun 1 counts as fully upgraded only when both capacity and damage have reached their
        // maximums.
        bool capacityFullyUpgraded = PreferenceManager.getGunCapacity(id) >= STATCONSTANTS.GunMaxCapacity[id - 1];
        bool damageFullyUpgraded = PreferenceManager.getGunDamage(id) >= STATCONSTANTS.GunMaxDamage[id - 1];

        if(capacityFullyUpgraded && damageFullyUpgraded)
        {
        }
    }

    private void fullyUpgradedAllGuns()
    {
        bool toProceed = false;

        // Stops at the first gun that is not fully upgraded, so toProceed ends true only when
        // every gun from 1 to TOTAL_GUNS is maxed; with TOTAL_GUNS at 0 it stays false.
        for (int id = 1; id <= STATCONSTANTS.TOTAL_GUNS; id++)
        {
            bool capacityFullyUpgraded = PreferenceManager.getGunCapacity(id) >= STATCONSTANTS.GunMaxCapacity[id - 1];
            bool damageFullyUpgraded = PreferenceManager.getGunDamage(id) >= STATCONSTANTS.GunMaxDamage[id - 1];

            if(capacityFullyUpgraded && damageFullyUpgraded)
            {
                toProceed = true;
            }
            else
            {
                toProceed = false;
                break;
            }
        }

        if(toProceed)
        {
        }
    }
}
