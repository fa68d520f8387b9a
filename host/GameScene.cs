// Scene 2, the game, as its scene file would hold it: the objects the code finds by name, the controllers on them,
// the references between them, the data a designer typed into the inspector, and the animation clips with their events.
using System.Collections.Generic;
using System.Linq;
using Ads;
using Assets.Sources.Data;
using UIEditor.Node;
using UnityEngine;
using UnityEngine.UI;
using static Host.Scenes;

namespace Host
{
    /// <summary>
    /// Fill sets only fields that are still empty, so a reference assigned before a Fill call
    /// survives it, and objects Fill creates exist only after it returns.
    /// </summary>
    public static class GameScene
    {
        public static void Build()
        {
            Camera();
            var canvas = new GameObject("Canvas", typeof(RectTransform));

            var social = new GameObject("SocialHelper");
            Fill(social.AddComponent<Statistics>());
            social.AddComponent<SocialServicesHelper>();
            var gm = new GameObject("GMObjects");
            gm.AddComponent<GMSyncProgress>();
            gm.AddComponent<GMModulesMngr>().useFuseBoxx = true;
            new GameObject("GameTimer").AddComponent<GameTimer>();
            new GameObject("SoundManager").AddComponent<SoundManager>();

            var views = Child(canvas, "VeiwManager");
            var main = views.AddComponent<MainViewController>();
            // Fill also creates the game view's BuyMoneyPanel, which is hidden further down.
            main.game_VC = Fill(Child(views, "GameView").AddComponent<GameViewController>());
            main.hint_VC = Hints(views);
            main.option_VC = Fill(Child(views, "OptionsView").AddComponent<OptionsViewController>());
            // Options and end game stay active but start invisible through VisualNode, unlike the
            // pop-ups deactivated below.
            main.option_VC.gameObject.AddComponent<VisualNode>().IsVisible = false;
            main.error_VC = Fill(Child(views, "ErrorView").AddComponent<ErrorViewController>());
            main.endGame_VC = Fill(Child(views, "EndGameView").AddComponent<EndGameViewController>());
            main.endGame_VC.gameObject.AddComponent<VisualNode>().IsVisible = false;
            main.endGame_VC.gameObject.AddComponent<Animation>();
            // Fields of type View also get a child carrying a View component.
            main.endGamePromo_VC = Fill(Child(views, "EndGamePromoView").AddComponent<EndGamePromoViewController>(), typeof(View));
            main.update_VC = Child(views, "UpdateView").AddComponent<UpdateViewController>();
            main.rateUs_VC = Child(views, "RateUsView").AddComponent<RateUsViewController>();
            // The tutorial's two objects are set before Fill(tutorial), so Fill keeps them.
            var tutorial = Child(views, "TutorialView").AddComponent<TutorialViewController>();
            // Beside the pop-up, not in it: the code shows them while the pop-up is hidden.
            tutorial.tutorialView0 = Child(views, "tutorialView0");
            tutorial.tutorialArrow = Child(views, "tutorialArrow");
            main.tutorial_VC = Fill(tutorial);
            main.needUpdate_vc = Child(views, "NeedUpdateView").AddComponent<NeedUpdateViewController>();
            var ads = Child(views, "adManager");
            Fill(ads.AddComponent<AdManager>());
            main.adManager = ads;
            // Every controller on main is assigned before this Fill, so it only creates the rest,
            // such as wait_VC and the three banners hidden below.
            Fill(main);
            // Deactivated after all filling, so the pop-ups start hidden with their children
            // already built.
            foreach (var popup in new Component[] { main.hint_VC, main.error_VC, main.endGamePromo_VC, main.update_VC, main.rateUs_VC, main.needUpdate_vc })
                popup.gameObject.SetActive(false);
            // This list reads objects made by Fill(main) and by Fill on the game view, so it has
            // to stay after both.
            foreach (var hidden in new[] { main.wait_VC, ads, main.banner1, main.banner2, main.banner3, main.game_VC.BuyMoneyPanel, tutorial.tutorialView0, tutorial.tutorialArrow }) hidden.SetActive(false);

            var grid = new GameObject("Grid");
            grid.AddComponent<Core.Grid>();
            grid.AddComponent<GridSettings>();
            grid.AddComponent<GameControler>();
            grid.AddComponent<Animation>();

            Shop(canvas);
            var idle = Child(canvas, "Idle");
            Child(canvas, "ByteSpeedText").AddComponent<Text>();
            Child(canvas, "ByteEnergyText").AddComponent<Text>();
            // Left empty in the scene: Idle.Awake finds the shop and the texts by name. The arrows start hidden.
            var idleFound = new[] { "ShopMenu", "ByteSpeedText", "ByteEnergyText" };
            var idleScript = idle.AddComponent<Idle>();
            idleScript.ShopArrow = Child(canvas, "ShopArrow");
            // Fill skips the three names in idleFound and the ShopArrow set above; ByteEnergyPanel
            // is one it creates, then sized 400 by 40.
            Fill(idleScript, idleFound).ByteEnergyPanel.sizeDelta = new Vector2(400, 40);
            idleScript.ShopArrow.SetActive(false);
            // ShopItemArrow exists only because the Fill above created it.
            idleScript.ShopItemArrow.SetActive(false);
            var missions = Child(canvas, "MissionControler");
            missions.AddComponent<Animation>();
            missions.AddComponent<Image>();
            // typeof(Mission) lets Fill create the Mission fields, which the next line gathers in
            // the order cellLevel, combo, idleItem.
            var mc = Fill(missions.AddComponent<MissionControler>(), typeof(Mission));
            mc.missions = new[] { mc.cellLevel, mc.combo, mc.idleItem };
            mc.RunningLine.text = "Recieve more coins!";
            Farm(canvas);
            // promoBanner is set before Fill(promo), so it is kept.
            var promo = Child(canvas, "PromoView").AddComponent<PromoViewController>();
            promo.promoBanner = Child(canvas, "promoBanner");
            Fill(promo);
            // A second camera object, separate from the main one, carries SaveFieldCamera.
            new GameObject("SaveFieldCamera").AddComponent<Camera>().gameObject.AddComponent<SaveFieldCamera>();
        }

        /// <summary>
        /// Eight items, Hint0 to Hint7; number is the index, item 0 gets an empty name and 1 to 7
        /// take Constant's hint names, the range HintType covers.
        /// </summary>
        static HintViewController Hints(GameObject views)
        {
            var view = Child(views, "HintView");
            var hints = view.AddComponent<HintViewController>();
            hints.hint = new List<HintItem>();
            for (int i = 0; i < 8; i++)
            {
                var item = Child(view, "Hint" + i).AddComponent<HintItem>();
                item.gameObject.AddComponent<Animation>();
                item.gameObject.AddComponent<Image>();
                item.number = i;
                item.name = i == 0 ? "" : Constant.GetHintName(i);
                Fill(item).mask.AddComponent<RectTransform>();
                hints.hint.Add(item);
            }
            // One placeholder sprite per hint, hintTutorial0 to hintTutorial7 by index.
            hints.hintTutorialPiclist = Enumerable.Range(0, 8).Select(i => new Sprite { name = "hintTutorial" + i }).ToList();
            // hintText exists only after Fill, so its Animation is added afterwards.
            Fill(hints).hintText.gameObject.AddComponent<Animation>();
            return hints;
        }

        static void Shop(GameObject canvas)
        {
            var shopObject = Child(canvas, "Shop");
            shopObject.AddComponent<Animation>();
            Child(shopObject, "ShopScrollArea");
            Child(Child(shopObject, "ShopContent"), "Items");
            // Reaches ShopContent by GameObject.Find, or through the shop's own transform when
            // Find returns null.
            var content = GameObject.Find("ShopContent") ?? shopObject.transform.Find("ShopContent").gameObject;
            // Builds one item under ShopContent with the inspector values in parameter order, then
            // fills its remaining references.
            ShopItem Item(string name, ShopItemType type, float startValue, float valueCoef, float startPrice, float priceCoef, int coinPrice, int maxLevel, int needLevel)
            {
                var item = Child(content, name).AddComponent<ShopItem>();
                item.gameObject.AddComponent<Animation>();
                item.Name = name; item.Type = type; item.StartValue = startValue; item.ValueCoef = valueCoef;
                item.StartPrice = startPrice; item.PriceCoef = priceCoef; item.CoinPrice = coinPrice;
                item.MaxLevel = maxLevel; item.NeedLevel = needLevel;
                return Fill(item);
            }
            var shop = shopObject.AddComponent<Shop>();
            // Read against Item's parameters: Energy has start value 30, value coefficient 30,
            // start price 64, price coefficient 1.5, coin price 0, max level 50 and needs level 1.
            var energy = Item("Energy", ShopItemType.Energy, 30, 30, 64, 1.5f, 0, 50, 1);
            var device1 = Item("Device1", ShopItemType.Device, 1, 1, 32, 1.15f, 0, 100, 1);
            var device2 = Item("Device2", ShopItemType.Device, 8, 8, 1024, 1.15f, 0, 100, 2);
            var buff1 = Item("Device1Buff", ShopItemType.DeviceBuff, 0.5f, 0.5f, 5, 0, 3, 10, 1);
            var buff2 = Item("Device2Buff", ShopItemType.DeviceBuff, 0.5f, 0.5f, 5, 0, 3, 10, 2);
            var energyBuff1 = Item("EnergyBuff1", ShopItemType.EnergyBuff, 0.1f, 0.1f, 100, 50, 5, 5, 1);
            var energyBuff2 = Item("EnergyBuff2", ShopItemType.EnergyBuff, 0.2f, 0.2f, 500, 100, 10, 5, 2);
            // Each device has a buff item and the first device leads to the second; the energy
            // buffs chain from 1 to 2 to EnergyBuffSoon.
            device1.buffingItem = buff1; device1.nextItem = device2;
            device2.buffingItem = buff2;
            energyBuff1.nextItem = energyBuff2;
            // EnergyBuffSoon has zero values and NeedLevel 99, and is reachable only as
            // energyBuff2.nextItem, since shopItems below leaves it out.
            energyBuff2.nextItem = Item("EnergyBuffSoon", ShopItemType.EnergyBuff, 0, 0, 0, 0, 0, 0, 99);
            // Seven items in this order, each device followed by its buff.
            shop.shopItems = new List<ShopItem> { energy, device1, buff1, device2, buff2, energyBuff1, energyBuff2 };
            var boost = Child(content, "Boost").AddComponent<ShopBoost>();
            boost.ValueCoef = 0.5f; boost.CoinsPrice = 5;
            shop.boostItem = Fill(boost);
            // One Font object serves all four fields.
            shop.Clear_sans1 = shop.Clear_sans2 = shop.Clear_sans3 = shop.Clear_sans4 = new Font("Clear_sans");
            Fill(shop);
        }

        static void Farm(GameObject canvas)
        {
            var farmObject = Child(canvas, "Farm");
            var farm = farmObject.AddComponent<Farm>();
            farm.farmItems = new List<FarmItem>();
            // Twelve items, FarmItem0 to FarmItem11, each with an Image beside its FarmItem.
            for (int i = 0; i < 12; i++) {
                var item = Child(farmObject, "FarmItem" + i);
                item.AddComponent<Image>();
                farm.farmItems.Add(Fill(item.AddComponent<FarmItem>()));
            }
            Fill(farm);
        }

        /// <summary>The cell prefab, the capacity icons (blank placeholders) and the clips whose events call methods.</summary>
        public static void RegisterAssets()
        {
            // Passes the CellPrefab method, not a built object; CellPrefab builds the prefab once
            // and caches it.
            Resources.Register("Prefabs/" + Constant.CellPrefabName, CellPrefab);
            // Each clip is name, length in seconds, loop flag, then events as time and method;
            // UpdateLevelCell's second event at 0.49 s lands just before its 0.5 s end.
            AnimationClip.Register("AppearShineGrid", 1f, false, (0.1f, "StartShineAnimation"));
            AnimationClip.Register("UpdateLevelCell", 0.5f, false, (0.25f, "changeCellNextLevel"), (0.49f, "FinishUpdateLevelAnimation"));
            // The booster's end plays it column by column 0.2 s apart and lowers Level after the last: every step comes after that.
            AnimationClip.Register("DecreaseLevelCell", 0.8f, false, (0.75f, "changeCellPreLevel"));
            // OnVisible fires at time 0, the clip's start.
            AnimationClip.Register("ShopVisible", 0.5f, false, (0f, "OnVisible"));
            AnimationClip.Register("DeleteCell", 0.5f, false, (0.49f, "FinishDeleteAnimation"));
            // Three looping 0.5 s clips, each with endLoopAnimation at 0.49 s.
            foreach (var loop in new[] { "FearCell", "BlinkAlphaCell", "BlinkAlphaCellBack" })
                AnimationClip.Register(loop, 0.5f, true, (0.49f, "endLoopAnimation"));
        }

        /// <summary>
        /// Cache for the cell prefab, held in a static field for the process.
        /// </summary>
        static GameObject prefab;
        static GameObject CellPrefab()
        {
            // Later calls return the same object for as long as it does not compare equal to null.
            if (prefab != null) return prefab;
            // The prefab is made inside Engine.BuildAsset rather than directly in the loaded
            // scene.
            Engine.BuildAsset(() =>
            {
                prefab = new GameObject(Constant.CellPrefabName);
                // A square sprite BlankSize on a side, with its pivot at the centre.
                prefab.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(Texture2D.BlankSize, Texture2D.BlankSize) { name = "cell" }, new Rect(0, 0, Texture2D.BlankSize, Texture2D.BlankSize), new Vector2(0.5f, 0.5f));
                prefab.AddComponent<BoxCollider2D>();
                prefab.AddComponent<Animation>();
                // Shine, textMesh, textMesh2 and Sprite sit under the Node.Cell object, which is
                // how Screenshot keeps cell texts out of its text list.
                var cell = prefab.AddComponent<Node.Cell>();
                cell.Shine = new GameObject("Shine");
                cell.Shine.transform.SetParent(prefab.transform, false);
                cell.textMesh = Text(prefab, "textMesh");
                cell.textMesh2 = Text(prefab, "textMesh2");
                var sprite = new GameObject("Sprite");
                sprite.transform.SetParent(prefab.transform, false);
                cell.Sprite = sprite.AddComponent<SpriteRenderer>();
                cell.Sprite.sprite = new Sprite { name = "byte" };
            });
            return prefab;
        }
        /// <summary>
        /// A plain child with a TextMesh and no RectTransform.
        /// </summary>
        static TextMesh Text(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go.AddComponent<TextMesh>();
        }
    }
}
