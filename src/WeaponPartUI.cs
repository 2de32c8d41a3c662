/*
 * Drives a weapon-part upgrade panel. On Awake it resolves its child widgets by fixed paths and
 * clones seven part buttons from a template. Each OnEnable wires their clicks, reads the current
 * weapon and selects a part. Selecting a part makes WeaponDataManager load that part's current and
 * next data, which UpdatePartInfoUI writes into the stat texts, cost, material slots and red
 * badges. Upgrades take three routes: gold plus materials, diamonds, or a purchase through
 * BuyManager whose result arrives later through global events. Each route ends by re-running
 * UpdatePartInfoUI on the selected button, and OnDisable undoes the registrations and listeners
 * that OnEnable added.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class WeaponPartUI : MonoBehaviour
{
    /// <summary>
    /// The display names, the stat labels (partInfoNames) and the table column names
    /// (m_textExcelAtts) are parallel arrays of seven entries each, indexed by the 1-based part
    /// index minus one.
    /// </summary>
    private string[] partNames = new string[] { "枪管","弹夹","枪身","枪托","光学瞄准镜","扳机","握把" };
    private string[] partInfoNames = new string[] { "穿透率:","弹夹容量:","爆击率:","后座力:","精确:","射速:","变速:" };

    private string[] m_textExcelAtts = new string[] {"penetrate_add", "magazine_size_add", "crit_add", "recoil_add"
                                                    ,"accuracy_add", "fire_rate_add","reload_speed_add"};

    /// <summary>
    /// A pool of material slots that LoadMaters grows but never shrinks; it hides surplus slots
    /// instead of destroying them.
    /// </summary>
    List<EquipMaterItem> m_materItems = new List<EquipMaterItem>();
    Text m_nameText;
    Button m_partPrefab;
    GridLayoutGroup m_partGrid;

    Text m_curLevel;
    Text m_nextLevel;
    Text m_curFire;
    Text m_nextFire;
    Text m_curDamage;
    Text m_nextDamage;
    Text m_curAccuracy;
    Text m_nextAccuracy;
    Text m_needGold;

    Button[] m_partItems;
    /// <summary>
    /// The part button whose highlight is on. Its name, "1" to "7", is parsed back into the part
    /// index by every upgrade handler.
    /// </summary>
    Button m_curSelectBtn;

    Button m_upgradeBtn;
    Button m_diamondUpgradeBtn;
    Text m_diamondText;
    Text m_partInfoNameText;

    HorizontalLayoutGroup m_horizontalGrid;
    GameObject m_materItemPrefab;

    Text m_typeName;
    Text m_weaponName;

    Transform[] m_starArray;
    Transform m_arrows;
    Transform m_gold;
    GameObject m_max;

    const int PARTSNUM = 7;

    AudioSource m_audio;

    public GameObject UpgradeEffectPrefab;
    private ParticleSystem m_upgradeParticle;

    private Button m_onceButton;
    private Button m_allButton;

    /// <summary>
    /// The red "can upgrade" badge of each cloned part button, keyed 0 to 6 like m_partItems.
    /// </summary>
    private Dictionary<int, Transform> m_upIdentify=new Dictionary<int,Transform>();

    /// <summary>
    /// Set by SetWeaponUI on each enable and passed to SetRedState for every badge.
    /// </summary>
    private int m_weaponID;

    private GameObject m_noMaters;
    private GameObject m_needMaters;
    private Image m_partIcon;
    private Text m_levelText;

    /// <summary>
    /// Every Find path must exist in the prefab hierarchy, or the GetComponent call that follows
    /// throws during Awake.
    /// </summary>
    void Awake()
    {
        m_partPrefab = transform.Find("part/grid/partItem").GetComponent<Button>();
        m_partGrid = transform.Find("part/grid").GetComponent<GridLayoutGroup>();

        m_curLevel = transform.Find("partInfo/level/curText").GetComponent<Text>();
        m_nextLevel = transform.Find("partInfo/level/nextText").GetComponent<Text>();
        m_curFire = transform.Find("partInfo/fire/curText").GetComponent<Text>();
        m_nextFire = transform.Find("partInfo/fire/nextText").GetComponent<Text>();
        m_curDamage = transform.Find("partInfo/damage/curText").GetComponent<Text>();
        m_nextDamage = transform.Find("partInfo/damage/nextText").GetComponent<Text>();
        m_curAccuracy = transform.Find("partInfo/accuracy/curText").GetComponent<Text>();
        m_nextAccuracy = transform.Find("partInfo/accuracy/nextText").GetComponent<Text>();
        m_needGold = transform.Find("partInfo/buttonGrid/upgradeButton/gold/costGoldNumber").GetComponent<Text>();
        m_partInfoNameText = transform.Find("partInfo/localize/Text_4").GetComponent<Text>();

        m_upgradeBtn = transform.Find("partInfo/buttonGrid/upgradeButton").GetComponent<Button>();
        m_diamondUpgradeBtn = transform.Find("partInfo/buttonGrid/diamondUpgrade").GetComponent<Button>();
        m_diamondText = transform.Find("partInfo/buttonGrid/diamondUpgrade/numText").GetComponent<Text>();

        m_horizontalGrid = transform.Find("partInfo/grid").GetComponent<HorizontalLayoutGroup>();

        m_typeName = transform.Find("name/typeNameText").GetComponent<Text>();
        m_weaponName = transform.Find("name/weaponNameText").GetComponent<Text>();

        m_starArray = transform.Find("start").GetComponentsInChildren<Transform>();
        m_nameText = transform.Find("partInfo/nameText").GetComponent<Text>();
        m_arrows = transform.Find("partInfo/arrow");
        m_gold = transform.Find("partInfo/buttonGrid/upgradeButton/gold");
        m_max = transform.Find("partInfo/max").gameObject;

        m_onceButton = transform.Find("onceButton").GetComponent<Button>();
        m_allButton = transform.Find("allButton").GetComponent<Button>();
        // These stay hidden until the first UpdatePartInfoUI decides whether each one applies.
        transform.Find("onceButton").gameObject.SetActive(false);
        transform.Find("allButton").gameObject.SetActive(false);

        m_upgradeBtn.onClick.AddListener(UpgradePart);
        m_diamondUpgradeBtn.onClick.AddListener(DiamondUpgrade);
        m_onceButton.onClick.AddListener(OnceUpgrade);
        m_allButton.onClick.AddListener(ClickAllButton);

        m_noMaters = transform.Find("partInfo/noMaters").gameObject;
        m_needMaters = transform.Find("partInfo/needMaters").gameObject;
        m_partIcon = transform.Find("partInfo/particon").GetComponent<Image>();
        m_levelText = transform.Find("partInfo/levelText").GetComponent<Text>();

        m_audio = GetComponent<AudioSource>();

        m_partItems = new Button[PARTSNUM];
        // The loop runs from 1 so that i serves directly as the part index stored in the button
        // name; i - 1 fills the zero-based arrays.
        for (int i = 1; i <= PARTSNUM; i++)
        {

            GameObject part = Instantiate(m_partPrefab.gameObject);
            part.SetActive(true);
            part.transform.SetParent(m_partGrid.transform);
            part.transform.localPosition = Vector3.zero;
            part.transform.localEulerAngles = Vector3.zero;
            part.transform.localScale = Vector3.one;
            part.transform.Find("Text").GetComponent<Text>().text = partNames[i-1];
            // The handlers recover the part index from this name with int.TryParse, so renaming
            // the clones would break every lookup.
            part.name = i.ToString();
            m_partItems[i - 1] = part.GetComponent<Button>();

            Transform up = part.transform.Find("UpIdentify");
            m_upIdentify.Add(i - 1, up);
           
        }
       
        // The effect is instantiated once and reused: handlers re-activate it and call Play, and
        // OnDisable hides it again.
        GameObject upgradeEffect = Instantiate(UpgradeEffectPrefab);
        upgradeEffect.transform.SetParent(transform);
        m_upgradeParticle = upgradeEffect.GetComponent<ParticleSystem>();
        upgradeEffect.transform.localPosition = new Vector3(-200, 35, -160);
        upgradeEffect.SetActive(false);
       
    }

    void OnEnable()
    {
        // Clearing the clip here and in OnDisable keeps an effect clip from the previous visit out
        // of the shared AudioSource.
        m_audio.clip = null;
        SetWeaponUI();
        for (int i = 0; i < m_partItems.Length; i++)
        {
            Button btn = m_partItems[i];
            Image icon = m_partItems[i].transform.Find("iconImage").GetComponent<Image>();
            icon.sprite = WeaponDataManager.instance.GetPartIcon(i + 1);
            icon.SetNativeSize();
            // btn is declared inside the loop, so each lambda captures its own button; capturing
            // the for variable i would not give that. The listeners are added on every enable, so
            // OnDisable must remove them or the clicks would fire several times.
            m_partItems[i].onClick.AddListener(() => { UpdatePartInfoUI(btn); });
            SetRedState(m_weaponID, i);
        }

        // CurPartIndex is 1-based, so subtracting one maps it to m_partItems. This first call also
        // sets m_curSelectBtn, which the upgrade handlers read.
        UpdatePartInfoUI(m_partItems[(int)(WeaponDataManager.instance.CurPartIndex - 1)]);

        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, OnceUpdate);
        // Starts guide step 50 after half a second; UpgradePart sends the matching GUIDE_FINISH
        // for the same step.
        TimerUtil.In(0.5f,()=>{
            vp_GlobalEvent<int>.Send("GUIDE_START", 50);
        });
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Register(EventName.SDKPAYHANDLE, OnPayCallback);
    }

    /// <summary>
    /// Only a successful pay result for the all-parts-max kind triggers AllUpgrade; every other
    /// kind or state is ignored.
    /// </summary>
    void OnPayCallback(BuyManager.EN_KindType kindID, EN_PAYSTATE state)
    {
        if (kindID == BuyManager.EN_KindType.e_WEAPONALLMAX && state == EN_PAYSTATE.SUCCESS)
            AllUpgrade();
    }

    void SetRedState(int weaponID,int i)
    {
        bool isUp = WeaponDataManager.instance.IsPartUp(weaponID,i + 1);

        if (isUp)
            m_upIdentify[i].gameObject.SetActive(true);
        else
            m_upIdentify[i].gameObject.SetActive(false);
        
    }

    /// <summary>
    /// Reverses the two event registrations and the click listeners from OnEnable, so handlers
    /// never run while the panel is hidden.
    /// </summary>
    void OnDisable()
    {
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, OnceUpdate);
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Unregister(EventName.SDKPAYHANDLE, OnPayCallback);
        for (int i = 0; i < PARTSNUM; i++)
            m_partItems[i].onClick.RemoveAllListeners();
        // Resets the data manager's part choice to Barrel before the panel hides.
        WeaponDataManager.instance.ChoosePart( WeaponDataManager.EN_WEAPONPART.Barrel);
        m_audio.clip = null;
        // This dereferences m_curSelectBtn, which OnEnable has set through UpdatePartInfoUI;
        // clearing it afterwards makes the next enable take the first-selection branch, which
        // plays no click sound.
        m_curSelectBtn.transform.Find("selectImage").gameObject.SetActive(false);
        m_curSelectBtn = null;
        m_upgradeParticle.gameObject.SetActive(false);
    }

    void SetWeaponUI()
    {
        // The id is built from the type and the weapon slot, both 0-based; for example, type 0
        // with UI weapon 2 gives 1000 + 100 + 3 = 1103, which is the key for the wpnConfig
        // lookups.
        m_weaponID = 1000 + (WeaponDataManager.instance.m_currentWeaponType + 1) * 100 + WeaponDataManager.instance.m_currentUiWeapon+1;
        m_typeName.text = wpnConfig.Instance().getById(m_weaponID.ToString(), "wpn_name");
        m_weaponName.text = wpnConfig.Instance().getById(m_weaponID.ToString(), "type_name");

        for (int i = 0; i < m_starArray.Length; i++)
        {
            m_starArray[i].gameObject.SetActive(false);
        }
        int star = wpnConfig.Instance().getIntById(m_weaponID.ToString(), "highest_star");
        // The bound is inclusive, so star + 1 entries are enabled, e.g. highest_star 2 shows
        // three. m_starArray comes from GetComponentsInChildren, which also returns the "start"
        // transform itself at index 0.
        for (int i = 0; i <= star; i++)
        {
            m_starArray[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Rebuilds the whole detail pane for the part behind btn. It first restores the visible state
    /// used for a non-max part, so that moving from a maxed part back to an unmaxed one shows
    /// everything again; the max branch below then hides what does not apply.
    /// </summary>
    void UpdatePartInfoUI(Button btn)
    {
        if (WeaponDataManager.instance.IsWeaponPartAllMax())
            m_allButton.gameObject.SetActive(false);
        else
            m_allButton.gameObject.SetActive(true);

        m_onceButton.interactable = true;
        m_onceButton.gameObject.SetActive(true);
        m_nextLevel.gameObject.SetActive(true);
        m_nextFire.gameObject.SetActive(true);
        m_nextDamage.gameObject.SetActive(true);
        m_nextAccuracy.gameObject.SetActive(true);
        m_horizontalGrid.gameObject.SetActive(true);
        m_arrows.gameObject.SetActive(true);
        m_upgradeBtn.gameObject.SetActive(true);
        m_gold.gameObject.SetActive(true);
        m_max.SetActive(false);

        int index = 0;
        // The buttons are always named by Awake, so the parse succeeds with values 1 to 7.
        int.TryParse(btn.name,out index);

        // On the first selection no sound plays. Clicking another button plays the click and moves
        // the highlight. Clicking the same button only refreshes the pane.
        if (m_curSelectBtn == null)
        {
            m_curSelectBtn = btn;
            m_max.SetActive(false);
        }
        else if (m_curSelectBtn != btn)
        {
            AudioMusicManager.PlayEffectByID("UI_button",m_audio);
            m_curSelectBtn.transform.Find("selectImage").gameObject.SetActive(false);
            m_curSelectBtn = btn;
        }
        m_partIcon.sprite = WeaponDataManager.instance.GetPartIcon(index);
        btn.transform.Find("selectImage").gameObject.SetActive(true);

        // This must run before the reads below, because m_curPartData and m_nextPartData are
        // filled for the chosen part.
        WeaponDataManager.instance.ChosePartByWeapon( index );
        
        m_nameText.text = partNames[index - 1];
        m_levelText.text = string.Format("等级.{0}",WeaponDataManager.instance.m_curPartData.m_level);

        m_curLevel.text = (WeaponDataManager.instance.m_curPartData.m_level).ToString();
        m_curFire.text = (WeaponDataManager.instance.m_curPartData.m_combat).ToString();
        m_curDamage.text = (WeaponDataManager.instance.m_curPartData.m_attack).ToString();
        m_diamondText.text = WeaponDataManager.instance.m_curPartData.m_needDiamond.ToString();
        m_partInfoNameText.text = partInfoNames[index - 1];
        
        // The diamond button's visibility is set here, but the max branch runs later and hides it
        // regardless.
        m_diamondUpgradeBtn.gameObject.SetActive(WeaponDataManager.instance.IsShowQuickUpgrade());
        // Reads this part's own stat column from the row given by GetPartTrueID.
        float acc = wpn_parts.Instance().getFloatById(WeaponDataManager.instance.GetPartTrueID(index).ToString(), m_textExcelAtts[index-1]);
        // These two columns hold fractions, so the format "0.0%" turns, say, 0.125 into "12.5%";
        // the other columns print raw.
        if (m_textExcelAtts[index - 1] == "penetrate_add" || m_textExcelAtts[index - 1] == "crit_add")
        {
            m_curAccuracy.text = string.Format("{0:0.0%}",acc);
        }
        else
            m_curAccuracy.text = acc.ToString();

        LoadMaters(WeaponDataManager.instance.m_curPartData.m_reqestCount, WeaponDataManager.instance.m_curPartData);

        // For a maxed part the next-level texts, cost, materials and upgrade buttons are hidden
        // and the max marker shows.
        if (!WeaponDataManager.instance.IsWeaponPartMax(index))
        {
            m_nextLevel.text = (WeaponDataManager.instance.m_nextPartData.m_level).ToString();
            m_nextFire.text = (WeaponDataManager.instance.m_nextPartData.m_combat).ToString();
            m_nextDamage.text = (WeaponDataManager.instance.m_nextPartData.m_attack).ToString();
            // The cost is tinted red when it exceeds the player's gold; for example, a cost of 500
            // against 300 gold shows red, while a cost equal to the gold shows white.
            if (WeaponDataManager.instance.m_curPartData.m_needGold > PlayerDataManager.GetInstance().GoldMoney)
                m_needGold.text = string.Format("<color=#ff0000>{0}</color>", WeaponDataManager.instance.m_curPartData.m_needGold);
            else
                m_needGold.text = string.Format("<color=#ffffff>{0}</color>", WeaponDataManager.instance.m_curPartData.m_needGold);

            // The next-level value comes from the row whose id is one above the current part's
            // row.
            float nextAcc = wpn_parts.Instance().getFloatById((WeaponDataManager.instance.GetPartTrueID(index)+1).ToString(), m_textExcelAtts[index - 1]);
            if (m_textExcelAtts[index - 1] == "penetrate_add" || m_textExcelAtts[index - 1] == "crit_add")
            {
                m_nextAccuracy.text = string.Format("{0:0.0%}",nextAcc);
            }
            else
                m_nextAccuracy.text = nextAcc.ToString();

        }
        else
        {

            m_nextLevel.gameObject.SetActive(false);
            m_nextFire.gameObject.SetActive(false);
            m_nextDamage.gameObject.SetActive(false);
            m_nextAccuracy.gameObject.SetActive(false);
            m_horizontalGrid.gameObject.SetActive(false);
            m_arrows.gameObject.SetActive(false);
            m_upgradeBtn.gameObject.SetActive(false);
            m_diamondUpgradeBtn.gameObject.SetActive(false);
            m_gold.gameObject.SetActive(false);
            m_onceButton.gameObject.SetActive(false);
            m_max.SetActive(true);
            // LoadMaters ran earlier and may have turned on the "no materials" marker, so it is
            // turned off again for a maxed part.
            m_noMaters.SetActive(false);
        }
        // An upgrade can change which parts qualify, so all seven badges are refreshed rather than
        // only the selected one.
        for (int i = 0; i < m_partItems.Length; i++)
        {
            SetRedState(m_weaponID, i);
        }
    }
    //快捷升级满级
    void OnceUpgrade()
    {
        AudioMusicManager.PlayEffectByID("UI_button",m_audio);

        GuideManager.Instance().SetGuideModeStatus(1);
        // Sets the flag that OnceUpdate checks before it plays the level-up feedback, then starts
        // the purchase. The actual upgrade arrives later through the player-data change event.
        BuyManager.OnceUpgrade = 1;
        BuyManager.GetInstance().ShopBuy(BuyManager.EN_KindType.e_OnceMaxLevel);
        
    }

    /// <summary>
    /// Runs on every PLAYERDATACHANGE while the panel is enabled, so the pane stays current for any
    /// data change. The effect, sound and statistic (40) fire only when the selected part is now
    /// max and the purchase flag is set.
    /// </summary>
    void OnceUpdate()
    {
        UpdatePartInfoUI(m_curSelectBtn);
        int index = 0;
        int.TryParse(m_curSelectBtn.name, out index);
        if (WeaponDataManager.instance.IsWeaponPartMax(index)&&BuyManager.OnceUpgrade==1)
        {
            UDActMgr.Instance.StatisticsData(EN_CDTYPE.UpgradeWeaponPart, 40);
            AudioMusicManager.PlayEffectByID("UI_levelup_wpn", m_audio);
            m_upgradeParticle.gameObject.SetActive(true);
            m_upgradeParticle.Play();
        }
    }

    void ClickAllButton()
    {
        AudioMusicManager.PlayEffectByID("UI_button", m_audio);
        // Only starts the purchase; AllUpgrade runs when OnPayCallback receives a successful
        // result.
        BuyManager.GetInstance().ShopBuy(BuyManager.EN_KindType.e_WEAPONALLMAX);
    }

    /// <summary>
    /// Maxes every part through the data manager, redraws the selected part and records PARTSNUM *
    /// 40 = 280 for the statistic.
    /// </summary>
    void AllUpgrade()
    {
        GuideManager.Instance().SetGuideModeStatus(1);
        WeaponDataManager.instance.OnceUpgradeAllMax();
        UpdatePartInfoUI(m_curSelectBtn);
        UDActMgr.Instance.StatisticsData(EN_CDTYPE.UpgradeWeaponPart, PARTSNUM * 40);

        m_upgradeParticle.gameObject.SetActive(true);
        m_upgradeParticle.Play();
    }

    //部件升级
    void UpgradePart()
    {
        // Sends the finish for the guide step that OnEnable started, on every click, before any
        // checks.
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 50);
        
        AudioMusicManager.PlayEffectByID("UI_button",m_audio);

        int index = 0;
        int.TryParse(m_curSelectBtn.name, out index);
        // A maxed part returns here without any message; its upgrade button is hidden anyway.
        if (WeaponDataManager.instance.IsWeaponPartMax(index))
        {
            print("武器升级1111111");
            return;
        }

        // Materials are checked before gold, so a player short of both sees the materials dialog.
        // A false result from WeaponPartUpgrade leads to the gold toast.
        if (WeaponDataManager.instance.CheckMater())
        {
            print("武器升级22222222");
            if (WeaponDataManager.instance.WeaponPartUpgrade(index))
            {
                print("武器升级333333333");
                //升级之后
                UpdatePartInfoUI(m_curSelectBtn);
                AudioMusicManager.PlayEffectByID("UI_levelup_wpn", m_audio);
                m_upgradeParticle.gameObject.SetActive(true);
                m_upgradeParticle.Play();
                UDActMgr.Instance.StatisticsData(EN_CDTYPE.UpgradeWeaponPart, 1);
                
            }
            else
            {
                //升级失败,没有金币 弹出提示
                print("武器升级444444444");
                ADManager._instance.androidToast("金币不足");
            }
        }
        else
        {
            print("武器升级55555555");
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "升级材料不足，请前往关卡领取！");
        }
    }
    //钻石升级
    void DiamondUpgrade()
    {
        AudioMusicManager.PlayEffectByID("UI_button",m_audio);

        int index = 0;
        int.TryParse(m_curSelectBtn.name, out index);
        // The success or failure comes entirely from QuickPartUpgrade. There is no max check here,
        // because UpdatePartInfoUI hides this button for a maxed part.
        if (WeaponDataManager.instance.QuickPartUpgrade(index))
        {
            //升级之后
            UpdatePartInfoUI(m_curSelectBtn);
            AudioMusicManager.PlayEffectByID("UI_levelup_wpn", m_audio);
            m_upgradeParticle.gameObject.SetActive(true);
            m_upgradeParticle.Play();
            UDActMgr.Instance.StatisticsData(EN_CDTYPE.UpgradeWeaponPart,1);
        }
        else
        {
            //升级失败 提示 钻石不足
            ADManager._instance.androidToast("钻石不足");
        }
    }


    /// <summary>
    /// Shows requestCount material slots filled from data.m_requestMaters, which must hold at least
    /// requestCount entries for the final loop.
    /// </summary>
    void LoadMaters(int requestCount, WeaponDataManager.ST_WEAPONPART data)
    {
        // A count of zero shows only the "no materials" marker, and the method returns after
        // hiding the pooled slots.
        m_noMaters.SetActive(requestCount == 0);
        m_needMaters.SetActive(requestCount > 0);

        // Every pooled slot is hidden first, so a part that needs fewer materials than the last
        // one leaves no stale slots behind.
        for (int i = 0; i < m_materItems.Count; i++)
        {
            m_materItems[i].gameObject.SetActive(false);
        }

        if (requestCount == 0)
            return;

        // The template is fetched lazily from the grid's "materItem" child on the first non-empty
        // call, which also creates exactly requestCount slots.
        if(m_materItemPrefab == null)
        {
            m_materItemPrefab = m_horizontalGrid.transform.Find("materItem").gameObject;


            for (int i = 0; i < requestCount; i++)
            {
                GameObject item = Instantiate(m_materItemPrefab);
                EquipMaterItem it = item.GetComponent<EquipMaterItem>();
                item.gameObject.SetActive(true);
                item.transform.SetParent(m_horizontalGrid.transform);
                item.transform.localPosition = Vector3.zero;
                item.transform.localRotation = Quaternion.identity;
                item.transform.localScale = Vector3.one;
                m_materItems.Add(it);
            }
        }
        else
        {
            // When the pool is large enough, it only re-enables the first requestCount slots.
            if (requestCount <= m_materItems.Count)
            {
                for (int i = 0; i < requestCount; i++)
                    m_materItems[i].gameObject.SetActive(true);
            }
            else
            {
                // Shows the existing items, then appends requestCount - Count items, e.g. Count 2
                // and requestCount 4 gives i = 1 and 2, so two new items. The loop at the end runs
                // InitUIByPartDAta on all of them.
                for (int i = 0; i < m_materItems.Count; i++)
                    m_materItems[i].gameObject.SetActive(true);
                for (int i = m_materItems.Count - 1; i < requestCount-1; i++)
                {
                    GameObject item = Instantiate(m_materItemPrefab);
                    EquipMaterItem it = item.GetComponent<EquipMaterItem>();
                    item.gameObject.SetActive(true);
                    item.transform.parent = m_horizontalGrid.transform;
                    item.transform.localPosition = Vector3.zero;
                    item.transform.localRotation = Quaternion.identity;
                    item.transform.localScale = Vector3.one;
                    
                    m_materItems.Add(it);
                }
            }
        }
        // Each visible slot is refilled from the matching entry in m_requestMaters, because a
        // pooled slot may still show an earlier part's material.
        for (int i = 0; i < requestCount; i++)
            m_materItems[i].InitUIByPartDAta(data.m_requestMaters[i]);
    }

}
