/*
 * Builds the main menu scene in code. Three roots (Ads, Canvas, Interstitial) are made inactive by
 * Root, and every component under them is added and wired while they stay inactive. The closing
 * Activate call turns them on only after every field and listener is set, so each component's
 * Awake, OnEnable and Start see a finished layout. Menu, store and ad components are linked by
 * direct references and by matching numeric IDs, and the buttons are wired straight to the methods
 * of the components they serve.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using VELVADOR;
using VELVADOR.NFS;
using VELVADOR.UI;
using WelbeVel.UI;

namespace Example
{
    public static partial class Scenes
    {
        // Menu2: the main menu with its loading and store panels, the store, the rating prompt,
        // the garage's buy checker and stepper, and the ads.
        private static void BuildMenu()
        {
            GameObject ads = Root("Ads");
            ads.AddComponent<ShowAd>();
            ads.AddComponent<AdmobAdListener>();

            GameObject canvas = Root("Canvas");
            GameObject menuObject = Child("MainMenu", canvas);
            MainMenu menu = menuObject.AddComponent<MainMenu>();
            // The menu's start sound plays from its own child object, which stays active with the
            // menu.
            menu.StartLevelSound = Child("StartLevelSound", menuObject).AddComponent<AudioSource>();

            LoadingPanel loading = Child("LoadingPanel", canvas).AddComponent<LoadingPanel>();
            loading.PanelID = 1;
            // The container is created inactive through the helper's third argument, so the
            // loading text stays hidden until something turns the container on; the store
            // container below uses the default and starts active.
            loading.Container = Child("LoadingContainer", loading.gameObject, false);
            Text("LoadingText", loading.Container, "Loading...");
            menu.LoadingPanel = loading;

            StorePanel storePanel = Child("StorePanel", canvas).AddComponent<StorePanel>();
            storePanel.PanelID = 2;
            storePanel.Container = Child("StoreContainer", storePanel.gameObject);

            Button("Play", canvas, menu.PlayLevel);
            Button("Quit", canvas, menu.QuitGame);

            GameObject storeObject = Child("Store", canvas);
            storeObject.AddComponent<UnibillerManager>();
            Store store = storeObject.AddComponent<Store>();
            // Two purchase entries are built, each with a title, a description and a buy button
            // inside the store panel's container.
            for (int i = 0; i < 2; i++)
            {
                // The copy gives each lambda its own value: capturing the shared loop variable
                // would make both buttons pass 2, its value after the loop ends, instead of 0 and
                // 1.
                int index = i;
                IAPInformation info = Child("IAP" + i, storePanel.Container).AddComponent<IAPInformation>();
                info.TitleText = Text("IAP" + i + "Title", info.gameObject, string.Empty);
                info.DescriptionText = Text("IAP" + i + "Description", info.gameObject, string.Empty);
                info.BuyButton = Button("Buy" + i, info.gameObject, () => store.BtnHandler(index));
                // Entries are added in loop order, so the entry at list position 0 is the one
                // whose button passes index 0 to BtnHandler.
                store.iapInformations.Add(info);
            }
            // The texts as the store's "Set Information" context menu filled them in the editor.
            typeof(Store).GetMethod("SetInformation", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(store, null);

            // NotificationID 3 is the same number as the ID given to the NotEnoughMoney handler
            // just below, which is what ties the two together.
            BuyChecker buyChecker = Child("BuyChecker", canvas).AddComponent<BuyChecker>();
            buyChecker.Action = UIAction.CustomAction;
            buyChecker.ID = 2;
            buyChecker.SelectionID = 1;
            buyChecker.NotificationID = 3;
            buyChecker.BuyResultID = 4;
            BaseEventHandler notEnoughMoney = Child("NotEnoughMoney", canvas).AddComponent<BaseEventHandler>();
            notEnoughMoney.Action = UIAction.Notification;
            notEnoughMoney.ID = 3;
            BaseUpDown stepper = Child("UpgradeStepper", canvas).AddComponent<BaseUpDown>();
            stepper.UpDownID = 5;
            // SetMax runs while the canvas root is still inactive, before any of the stepper's
            // Awake or Start.
            stepper.SetMax(5);

            GameObject ratingObject = Child("RatingScript", canvas);
            RatingScript rating = ratingObject.AddComponent<RatingScript>();
            // The CanvasGroup sits on the same object as RatingScript; the show command prints its
            // alpha.
            rating.CanvasGroup = ratingObject.AddComponent<CanvasGroup>();
            Text("RatingText", ratingObject, "Enjoying the game? Rate it!");
            Button("NotNow", ratingObject, rating.Answer_NotNow);
            Button("Never", ratingObject, rating.Answer_Never);
            Button("Oke", ratingObject, rating.Answer_Oke);

            GameObject crossPromoObject = Child("CrossPromo", canvas);
            crossPromoObject.AddComponent<RawImage>();
            CrossPromo crossPromo = crossPromoObject.AddComponent<CrossPromo>();
            crossPromo.tempmat = new Material();
            // The Button is added directly, without the Image that the Button helper adds, and
            // clicking it calls the promo's Click.
            crossPromoObject.AddComponent<Button>().onClick.AddListener(crossPromo.Click);

            GameObject houseAdObject = Child("HouseAd", canvas);
            houseAdObject.AddComponent<RawImage>();
            houseadnew houseAd = houseAdObject.AddComponent<houseadnew>();
            houseAd.tempmat = new Material();
            houseAdObject.AddComponent<Button>().onClick.AddListener(houseAd.OnClick);

            // The interstitial is a root of its own, so its canvas lies outside the main Canvas
            // and is activated separately.
            GameObject interstitialObject = Root("Interstitial");
            vg_interstitial interstitial = interstitialObject.AddComponent<vg_interstitial>();
            interstitial.BundleId = "com.example.racing";
            interstitial.AdId = 1;
            interstitial.instcanvas = Child("InterstitialCanvas", interstitialObject);
            interstitial.instcanvas.AddComponent<CanvasScaler>();
            // The Image that the Button helper puts on InterstitialImage becomes instImage, so the
            // picture and its clicked listener share one object.
            interstitial.instImage = Button("InterstitialImage", interstitial.instcanvas, interstitial.clicked).image;
            Button("InterstitialClose", interstitial.instcanvas, interstitial.closenow);

            // Roots turn on in this order, so the ad components' Awake and OnEnable run before the
            // canvas's, and the interstitial's run last.
            Activate(ads, canvas, interstitialObject);
        }
    }
}
