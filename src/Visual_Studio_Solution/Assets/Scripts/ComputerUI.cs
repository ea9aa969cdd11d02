/*
 * Runs the in-game computer screen: a shop, a mailbox and a contract list, each made of buttons
 * created at runtime that call back into this component. All the managers it reads and changes
 * come from the object tagged GameController, found once in Awake, and it redraws itself when
 * static EventManager events fire. Managers supply data through InitShop, CreateMails and
 * InitContracts, and the buttons send clicks back through BuyItem, SelectMail and StartContract.
 * Which shop buttons show depends on activeShopPanelID, and the mail actions depend on SelectMail
 * having set ActiveMail.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComputerUI : MonoBehaviour
{
    //references
    ContractManager contractManager;
    MailManager mailManager;
    TargetManager targetManager;
    PlayerInventory playerInventory;
    PlayerMoney playerMoney;
    PlayerStats playerStats;
    PropManager propManager;

    //panels
    public GameObject[] PanelObjs;

    //Player Texts
    public Text MoneyText;
    public Text SuspicionText;
    public Text ContentText;

    //Shop
    public ShopButton[] ShopButtons;
    public GameObject ShopButtonObj;
    public Transform ShopButtonPanel;
    /// <summary>
    /// Only shop buttons whose PanelID equals this are shown; it is 0 until SelectShopPanel changes
    /// it.
    /// </summary>
    int activeShopPanelID;
    public Scrollbar Scrollbar;

    //Mails
    public GameObject MailButtonPrefab;
    public Transform MailButtonsTransform;
    public MailButton[] MailButtons;
    public GameObject ConfirmButtonObj;
    public Text MailSenderText;
    public Text MailContentText;
    /// <summary>
    /// Set by SelectMail; CollectReward acts on it, so a mail must be selected before a reward is
    /// collected.
    /// </summary>
    public Mail ActiveMail;

    //Contracts
    public ContractButton[] ContractButtons;
    public GameObject ContractButtonObj;
    public Transform ContractButtonPanel;
    int selectedContractID;

    void Awake()
    {
        // Every manager comes from the same GameController-tagged object, so that object must
        // exist in the scene and carry all seven components.
        contractManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<ContractManager>();
        mailManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<MailManager>();
        targetManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<TargetManager>();
        playerMoney = GameObject.FindGameObjectWithTag("GameController").GetComponent<PlayerMoney>();
        playerStats = GameObject.FindGameObjectWithTag("GameController").GetComponent<PlayerStats>();
        playerInventory = GameObject.FindGameObjectWithTag("GameController").GetComponent<PlayerInventory>();
        propManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<PropManager>();
    }

    void Start()
    {
        CheckTexts();
        CheckInventory();
        CheckShopButtons();

        // Shows the panel at index 2 of PanelObjs and hides the rest; StartContract returns to the
        // same index.
        SelectPanel(2);
    }

    void OnEnable()
    {
        // Money changes refresh both the header texts and which shop items can be bought; each +=
        // needs its matching -= in OnDisable.
        EventManager.OnMoneyChange += CheckTexts;
        EventManager.OnInventoryChange += CheckInventory;
        EventManager.OnMoneyChange += CheckShopButtons;
        EventManager.OnPropUnlock += CheckShopButtons;
        EventManager.OnStatsChange += CheckTexts;
        // Redraws at once because values may have changed while the object was disabled and
        // received no events.
        CheckTexts();
        CheckInventory();
        CheckShopButtons();
    }

    void OnDisable()
    {
        EventManager.OnMoneyChange -= CheckTexts;
        EventManager.OnInventoryChange -= CheckInventory;
        EventManager.OnMoneyChange -= CheckShopButtons;
        EventManager.OnPropUnlock -= CheckShopButtons;
        EventManager.OnStatsChange -= CheckTexts;
    }

    /// <summary>
    /// Creates one button per prop in array order, parented with worldPositionStays false so it
    /// keeps its prefab layout, then applies the panel filter and the buy rules.
    /// </summary>
    public void InitShop(Prop[] props)
    {
        ShopButtons = new ShopButton[props.Length];

        for (int i = 0; i < ShopButtons.Length; i++)
        {
            GameObject shopButtonObj = Instantiate(ShopButtonObj);
            ShopButton shopButton = shopButtonObj.GetComponent<ShopButton>();
            shopButton.Init(this, props[i]);
            shopButtonObj.transform.SetParent(ShopButtonPanel, false);
            ShopButtons[i] = shopButton;
        }

        CheckShopButtons();
    }

    void CheckInventory()
    {
        for(int i = 0; i < ShopButtons.Length; i++)
        {
            ShopButtons[i].SetInventoryText(playerInventory.GetAmount(ShopButtons[i].PropID));
        }
    }

    /// <summary>
    /// Shows only the buttons on the active panel and enables one when money is at least the price
    /// and level is at least the required level, e.g. price 50 with 40 money stays disabled; a
    /// LimitedToOne prop already owned is always disabled.
    /// </summary>
    void CheckShopButtons()
    {
        for (int i = 0; i < ShopButtons.Length; i++)
        {
            if (ShopButtons[i].PanelID == activeShopPanelID)
            {
                Prop prop = propManager.GetProp(ShopButtons[i].PropID);
            
                ShopButtons[i].gameObject.SetActive(true);
                ShopButtons[i].Button.interactable = playerMoney.Money >= prop.Price && playerStats.Level >= prop.RequiredLevel;

                if(prop.LimitedToOne && playerInventory.GetAmount(prop.UniqueID) != 0)
                {
                    ShopButtons[i].Button.interactable = false;
                }

            }
            else
            {
                ShopButtons[i].gameObject.SetActive(false);
            }
        }

        CheckInventory();
    }

    /// <summary>
    /// Takes the prop's current price and adds one unit; the only check that the player can afford
    /// it is the button's interactable state.
    /// </summary>
    public void BuyItem(int propID)
    {
        playerMoney.RemoveMoney(propManager.GetProp(propID).Price);
        playerInventory.AddToInventory(propID, 1);
    }

    public void BuyAll()
    {
        playerInventory.BuyAll();
    }

    /// <summary>
    /// Switches shop tab and applies the same rules as CheckShopButtons; the scrollbar resets to 1
    /// when any button is on the new panel.
    /// </summary>
    public void SelectShopPanel(int panelID)
    {
        activeShopPanelID = panelID;

        for(int i = 0; i < ShopButtons.Length; i++)
        {
            if (ShopButtons[i].PanelID == activeShopPanelID)
            {
                Prop prop = propManager.GetProp(ShopButtons[i].PropID);

                ShopButtons[i].gameObject.SetActive(true);
                ShopButtons[i].Button.interactable = playerMoney.Money >= prop.Price && playerStats.Level >= prop.RequiredLevel;

                if (prop.LimitedToOne && playerInventory.GetAmount(prop.UniqueID) != 0)
                {
                    ShopButtons[i].Button.interactable = false;
                }
                Scrollbar.value = 1;
            }
            else
            {
                ShopButtons[i].gameObject.SetActive(false);
            }
        }

        CheckInventory();
    }

    /// <summary>
    /// Builds one hidden button per mail; a button only becomes visible when SendMail is called
    /// with its mail's UniqueID.
    /// </summary>
    public void CreateMails(Mail[] mails)
    {
        MailButtons = new MailButton[mails.Length];

        for(int i = 0; i < MailButtons.Length; i++)
        {
            GameObject mailButtonObj = Instantiate(MailButtonPrefab);
            mailButtonObj.transform.SetParent(MailButtonsTransform, false);
            MailButton mailButton = mailButtonObj.GetComponent<MailButton>();
            mailButton.Init(this, mails[i].UniqueID, mails[i].Title);
            MailButtons[i] = mailButton;
            mailButtonObj.SetActive(false);
        }
    }

    public void CheckTexts()
    {
        // Formats, e.g., 250 money as "Money\n$250"; suspicion and content are shown out of 100.
        MoneyText.text = "Money\n$" + playerMoney.Money.ToString();
        SuspicionText.text = "Suspicion\n" + playerStats.Suspicion.ToString() + "/100";
        ContentText.text = "Content\n" + playerStats.Content.ToString() + "/100";
    }

    /// <summary>
    /// Activates only the panel whose index equals panelID, so an out-of-range ID hides every
    /// panel.
    /// </summary>
    public void SelectPanel(int panelID)
    {
        for (int i = 0; i < PanelObjs.Length; i++)
        {
            PanelObjs[i].SetActive(i == panelID);
        }
    }

    /// <summary>
    /// Marks the mail sent and reveals the first button with that ID; an unknown ID changes
    /// nothing.
    /// </summary>
    public void SendMail(int mailID)
    {
        for(int i = 0; i < MailButtons.Length; i++)
        {
            if(MailButtons[i].MailID == mailID)
            {
                mailManager.GetMail(mailID).HasBeenSent = true;
                MailButtons[i].gameObject.SetActive(true);
                return;
            }
        }
    }
    
    public void SelectMail(int mailID)
    {
        ActiveMail = mailManager.GetMail(mailID);
        MailSenderText.text = "FROM: " + ActiveMail.Sender;
        MailContentText.text = ActiveMail.Content;

        // The confirm button appears only for a collectable mail that has not been collected yet.
        if(ActiveMail.CanCollect && !ActiveMail.HasBeenCollected)
        {
            ConfirmButtonObj.SetActive(true);
        }
        else
        {
            ConfirmButtonObj.SetActive(false);
        }
    }

    public void CollectReward()
    {
        // Contract mails pay the Payment of the contract found by ContractID; mails of every type
        // apply their content and suspicion changes.
        if(ActiveMail.MailType == MailType.Contract)
        {
            playerMoney.AddMoney(contractManager.GetContract(ActiveMail.ContractID).Payment);
        }

        playerStats.ChangeContent(ActiveMail.ContentChange);
        playerStats.ChangeSuspicion(ActiveMail.SuspicionChange);

        // Marking the mail collected and hiding the button together block a second claim when this
        // mail is selected again.
        ActiveMail.HasBeenCollected = true;
        ConfirmButtonObj.SetActive(false);
    }

    /// <summary>
    /// Each button gets its Target from TargetManager by TargetID, which it needs to fill in its
    /// name and image.
    /// </summary>
    public void InitContracts(Contract[] contracts)
    {
        ContractButtons = new ContractButton[contracts.Length];

        for (int i = 0; i < ContractButtons.Length; i++)
        {
            GameObject contractButtonObj = Instantiate(ContractButtonObj);
            ContractButton contractButton = contractButtonObj.GetComponent<ContractButton>();
            contractButton.Init(this, contracts[i], targetManager.GetTarget(contracts[i].TargetID));
            contractButton.transform.SetParent(ContractButtonPanel, false);
            ContractButtons[i] = contractButton;
        }
    }

    /// <summary>
    /// Sets visibility on every button whose ContractID matches; ContractManager.CheckContracts
    /// drives this.
    /// </summary>
    public void SetContractButton(int uniqueID, bool isActive)
    {
        for (int i = 0; i < ContractButtons.Length; i++)
        {
            if (ContractButtons[i].ContractID == uniqueID)
                ContractButtons[i].gameObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// Hands the contract to ContractManager, which starts it on the stage, then switches back to
    /// panel 2.
    /// </summary>
    public void StartContract(int contractID)
    {
        selectedContractID = contractID;
        contractManager.StartContract(selectedContractID); 
        SelectPanel(2);
    }
}
