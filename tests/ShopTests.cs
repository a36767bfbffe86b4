/*
 * Builds the upgrade shop and the armory by hand from the project's components and checks
 * purchases, ads, equipping and paging through clicks. Upgrades wires a confirm panel, a
 * seven-slot level display and one button per upgrade in the save; Armory wires an info card, four
 * item buttons and a currency label. Private fields are filled by name through Host.SetField.
 * Results are then checked in the save after Restart and in the level's gun sprites, which Guns
 * builds and Shown reads.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class ShopTests : MenuTest
{
    /// <summary>
    /// UI parts kept for the asserts; Upgrades or Armory sets them before any test reads them.
    /// </summary>
    GameObject panel, watch;
    Text title, desc, confirm, cost, funds, adsTitle;
    Image image;
    upgradeLevels levels;
    UpdateMenuUI ui;

    GameSaveManager Upgrades()
    {
        var save = PersistentManagers();
        var confirmPanel = (panel = new GameObject("ConfirmPanel")).AddComponent<ConfrimPanel>();
        var ads = Child("Ads", panel);
        watch = Button("WatchAd", ads, confirmPanel.WatchAdsToUpgrade).gameObject;
        // Each pair names a private ConfrimPanel field and the object it should hold; the
        // assignments inside the list also keep the labels for the asserts.
        foreach (var (field, value) in new (string, object)[] {
            ("confirmTextRef", confirm = Label("Text", Button("Confirm", panel, confirmPanel.OnConfirm).gameObject)),
            ("cancelTextRef", Label("Text", Button("Cancel", panel, confirmPanel.OnCancel).gameObject)),
            ("titleTextRef", title = Label("Title", panel)), ("descriptionTextRef", desc = Label("Description", panel)),
            ("imageRef", image = Child("Image", panel).AddComponent<Image>()), ("adsPanelRef", ads),
            ("adsTitleTextRef", adsTitle = Label("AdsTitle", ads)), ("watchAdsButtonRef", watch) })
            Host.SetField(confirmPanel, field, value);
        // Hidden until an upgrade button is clicked.
        panel.SetActive(false);
        levels = new GameObject("Levels").AddComponent<upgradeLevels>();
        (levels.empty, levels.fill, cost, funds) = (Blank(), Blank(), Label("Cost", null), Label("Funds", null));
        // The fields are named slot1 to slot7, so i runs from 1 to 7.
        for (int i = 1; i < 8; i++) Host.SetField(levels, "slot" + i, Child("Slot", levels.gameObject).AddComponent<Image>());
        // One button per upgrade in the save, named after it so that Click can find it.
        foreach (var upgrade in save.allUpgrade.allUpgrades)
        {
            var button = Child(upgrade.upgradeName, null).AddComponent<UpgradeButton>();
            (button.upgrade, button.confirmPanelRef, button.infoRef, button.costText, button.currencyText) = (upgrade, confirmPanel, levels, cost, funds);
            button.buttonName = Label("Name", button.gameObject);
            button.gameObject.AddComponent<Button>().onClick.AddListener(button.OnClicked);
        }
        Host.Step(2);
        return save;
    }

    // x filled, o empty.
    string Slots() => string.Concat(levels.GetComponentsInChildren<Image>().Select(s => s.sprite == levels.fill ? "x" : "o"));

    static void Buy(string upgrade, int times = 1)
    {
        // Each time clicks the upgrade, then Confirm.
        for (int i = 0; i < times; i++) { Click(upgrade); Click("Confirm"); }
    }

    [Fact]
    public void AnUpgradeReachesTheShipButNeedsTheCurrency()
    {
        var save = Upgrades();
        Click("Max Health");
        // Max Health shows its name, description, a cost of 100 and the upgrade label on Confirm.
        Assert.Equal("Max Health,Max Health upgrade,100,升级", string.Join(",", title.text, desc.text, cost.text, confirm.text));
        Assert.Same(save.allUpgrade.allUpgrades[0].upgradeImage, image.sprite);
        Click("Confirm");
        // Starting with 100, the purchase empties the funds, closes the panel and fills the first
        // slot; only active slot images are counted, five here.
        Assert.Equal((false, "0", "xoooo"), (panel.activeSelf, funds.text, Slots()));
        Click("Armor");
        // Armor costs more than the remaining 0, so Confirm shows the shortage text and changes
        // nothing.
        Assert.Equal("金币不足", confirm.text);
        Click("Confirm");
        Assert.Equal((0, 0), (save.GetUpgradeLevel("Armor"), save.Currency));
        // After Restart the save still holds the level, and a new ship gets 50 + 10 = 60 health.
        Assert.Equal(1, Restart().GetUpgradeLevel("Max Health"));
        Camera();
        var ship = Ship();
        Host.Step();
        Assert.Equal(60, ship.GetComponent<ShipStats>().health);
    }

    [Fact]
    public void UpgradesApplyByCurrencyOrAnAdUntilMaxed()
    {
        // Ads are on, so the confirm panel offers the watch-ad route.
        Remote("EnableAds=true");
        var save = Upgrades();
        // The assert below expects the balance at 10100 once this flag has been read.
        save.addCurrency = true;
        Host.Step();
        // Cancel leaves Armor at 0.
        Click("Armor"); Click("Cancel");
        Click("Damage");
        // The ad upgrades Damage without spending, uses up the only ad and closes the panel.
        Click("WatchAd");
        Assert.Equal((0, 1, 10100, 0, false), (save.GetUpgradeLevel("Armor"), save.GetUpgradeLevel("Damage"), save.Currency, AdsManager.Instance.UpgradeAdsLeft, panel.activeSelf));
        // One level of each; Damage is now at 2, and the expected values are the save's current
        // stats at these levels.
        foreach (var upgrade in save.allUpgrade.allUpgrades) Buy(upgrade.upgradeName);
        Assert.Equal(new[] { 60, 1.25f, 3, 0.75f, 6 }, new[] { save.CurrentMaxHealth, save.CurrentArmor, save.CurrentDamage, save.CurrentEnergyRegen, save.CurrentTotalEnergy });
        // With no ads left the watch button hides and the ads title counts down from a day; only
        // the first 12 characters are compared, since the seconds move.
        Assert.Equal((false, "下一次: 23:59:5"), (watch.activeSelf, adsTitle.text.Remove(12)));
        // Four more Armor buys reach the maximum; the balance has fallen by 3600 in all to 6500,
        // and clicking a maxed upgrade no longer opens the panel.
        Buy("Armor", 4);
        Click("Armor");
        Assert.Equal(("MAXED", "xxxxx", false, 6500), (GameObject.Find("Armor").GetComponentInChildren<Text>().text, Slots(), panel.activeSelf, save.Currency));
    }

    /// <summary>
    /// Item ids; index 3 is the only one made with type 1.
    /// </summary>
    static readonly string[] items = { "Basic Cannon", "Vulcan Repeater", "Tri Shot", "Dumbfire Rockets" };

    void Armory()
    {
        PersistentManagers();
        ui = new GameObject("Armory").AddComponent<UpdateMenuUI>();
        var card = ui.infoPanel = Child("Card", ui.gameObject);
        (ui.nameTextRef, ui.descriptionTextRef, ui.currencyTextRef, cost) = (Label("Name", card), Label("Description", card), Label("Funds", null), Label("Cost", card));
        ui.updateImageRef = Child("Image", card).AddComponent<Image>();
        ui.equipButtonRef = Button("Equip", card, ui.OnEquipClicked).gameObject;
        ui.purchaseButtonRef = Button("Purchase", card, ui.OnPurchaseClicked).gameObject;
        card.SetActive(false);
        // Prices by item are 0, 100, 500 and 0; Dumbfire Rockets gets type 1 and the others type
        // 0.
        foreach (var (id, price) in items.Zip(new[] { 0, 100, 500, 0 }))
        {
            var item = Child(id, ui.gameObject).AddComponent<UpdateItemButton>();
            item.info = new UpdateItemButton.UpdateItemUIInfo { itemId = id, itemName = id, unlockCost = price, descriptionText = id + "!",
                type = (UpdateItemButton.UpdateType)(id == items[3] ? 1 : 0) };
            (item.regularButton, item.Selected, item.cost) = (Blank(), Blank(), cost);
            item.iconRef = item.gameObject.AddComponent<Image>();
            item.nameTextRef = Label("Label", item.gameObject);
        }
        new GameObject("Currency").AddComponent<Currency>().currencyText = funds = Label("Balance", null);
        Host.Step();
    }

    // The balance, then each item locked, owned or equipped.
    string States() => ui.currencyTextRef.text + " " + string.Concat(items.Select(id => GameObject.Find(id).GetComponent<UpdateItemButton>())
        .Select(b => b.iconRef.color == Color.grey ? "L" : b.iconRef.sprite == b.Selected ? "E" : "O"));

    /// <summary>
    /// Names of the GunSpriteManager fields, each set to a child of the same name.
    /// </summary>
    static readonly string[] guns = { "basicCannon", "vulcanRepeater", "triShot", "boomer", "dumbfire", "parrotLauncher", "heavyCannon", "steamLazer" };

    public static void Guns()
    {
        var manager = new GameObject("Guns").AddComponent<GunSpriteManager>();
        foreach (var gun in guns)
        {
            var sprite = Child(gun, manager.gameObject);
            // Each sprite starts hidden, so Shown reports only those the manager turns on.
            sprite.SetActive(false);
            Host.SetField(manager, gun, sprite);
        }
    }

    /// <summary>
    /// GameObject.Find skips inactive objects, so this lists the shown guns in field order.
    /// </summary>
    public static string[] Shown() => guns.Where(g => GameObject.Find(g)).ToArray();

    [Fact]
    public void PurchasesAndEquipsReachTheLevelsGuns()
    {
        Armory();
        // At the start: 100 funds, Basic Cannon equipped and the other three locked, Dumbfire too
        // despite its 0 price.
        Assert.Equal(("100 ELLL", "100"), (States(), funds.text));
        Click("Vulcan Repeater");
        Assert.Equal(("Vulcan Repeater", "Vulcan Repeater!", "100", true, false),
            (ui.nameTextRef.text, ui.descriptionTextRef.text, cost.text, ui.purchaseButtonRef.activeSelf, ui.equipButtonRef.activeSelf));
        // Vulcan at 100 is bought and equipped, Tri Shot at 500 can't be paid, and free Dumbfire
        // is equipped beside it as type 1, giving "0 OELE".
        foreach (var id in items.Skip(1)) { Click(id); Click("Purchase"); }
        Assert.Equal("0 OELE", States());
        Click("Basic Cannon");
        // Equipping Basic Cannon swaps only the type 0 choice.
        Click("Equip");
        Assert.Equal("0 EOLE", States());
        var save = Restart();
        Assert.Equal((0, true, false), (save.Currency, save.IsUpdateUnlocked(items[1]), save.IsUpdateUnlocked(items[2])));
        Guns();
        Host.Step();
        // In the level, the equipped type 0 and type 1 guns are the ones turned on.
        Assert.Equal(new[] { "basicCannon", "dumbfire" }, Shown());
    }

    [Fact]
    public void ADragMovesOnePage()
    {
        var view = new GameObject("View", typeof(RectTransform));
        var pages = view.AddComponent<PagedScrollHorizontal>();
        pages.initialPagesCount = 1;
        (pages.pageSizeRect = (RectTransform)view.transform).sizeDelta = new Vector2(800, 600);
        pages.viewContentRect = (RectTransform)new GameObject("Content", typeof(RectTransform)).transform;
        pages.viewContentRect.position = new Vector3(-500, 0);
        var page = Host.Prefab("Page").AddComponent<RectTransform>().gameObject;
        Host.Step();
        pages.AddPage(page);
        // After two AddPage calls there are three pages, and the content is 3 × 800 = 2400 wide.
        Assert.Equal((2000f, 3, 2400f), (pages.AddPage(page).transform.localPosition.x, pages.CurrentPagesCount, pages.viewContentRect.sizeDelta.x));
        var scroll = view.GetComponent<ScrollRect>();
        // Each drag aims at a normalized position and moves at most one page: from page 0, 0.9
        // lands on 1, not 2; another drag to 1 reaches 2, and going back takes two drags to reach
        // 0. With three pages, index i rests at i / 2.
        foreach (var (to, index) in new[] { (0.9f, 1), (1f, 2), (1f, 2), (0f, 1), (0f, 0), (0f, 0) })
        {
            pages.StartDrag();
            scroll.horizontalNormalizedPosition = to;
            pages.OnDrag(); pages.StopDrag();
            Host.StepSeconds(2);
            Assert.Equal((index, index / 2f), (pages.CurrentShowPageIndex, Mathf.Round(scroll.horizontalNormalizedPosition * 1000) / 1000));
        }
    }
}
