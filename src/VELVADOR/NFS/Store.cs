/*
 * Runs the in-app purchase store. Awake loads the monetization and game databases and the
 * purchasable items. Buttons register through Subscribe. BtnHandler starts a Unibiller purchase by
 * item index and disables every registered button. The result then comes back through
 * UnibillerManager's event to onReceivePurchaseState, which re-enables the buttons and, on
 * success, credits the item's amount and turns ads off.
 */
using UnityEngine;
using System.Collections.Generic;
using TorviMex.Core;
using TorviMex.Racing;


namespace VELVADOR.NFS
{
    public class Store : MonoBehaviour 
    {
        private MonetizationDatabase database;
        private RaceGameDatabase gameDatabase;
        public bool DEBUG;

        private UnibillerManager uniBillerManager;
        public List<IAPInformation> iapInformations = new List<IAPInformation>();


        private bool isEnabled;

        /// <summary>
        /// Kept in the order of the database list; BtnHandler and SetInformation index into it by
        /// position.
        /// </summary>
        IAPItem[] iapItems;

        string superSonicID;
        int rewardForOfferwall;
        int rewardForVideo;


        void Awake()
        {
            database = (MonetizationDatabase)Resources.Load("MonetizationDatabase");

            gameDatabase = (RaceGameDatabase)Resources.Load("RaceGameDatabase");

            uniBillerManager = GetComponent<UnibillerManager>();

            // Without the monetization database, Awake stops here and leaves the items and reward
            // values unset.
            if(database == null)
            {
                return;
            }

            if(iapItems == null || iapItems.Length <= 0)
            {
                 iapItems = database.GetIAPItems();
            }

            superSonicID = database.GetSuperSonicApplicationKey();
            rewardForOfferwall = database.GetAmountForOfferWall();
            rewardForVideo = database.GetAmountForWatchingVideo();
        }

        void OnEnable()
        {
            uniBillerManager.OnReceivePurchaseState += onReceivePurchaseState;
            isEnabled = true;
        }

        void OnDisable()
        {
            uniBillerManager.OnReceivePurchaseState -= onReceivePurchaseState;
            isEnabled = false;
        }	

        void onReceivePurchaseState(bool succes, string id)
        {
            if(DEBUG) Debug.Log("STORE: Purchase with id: " + id + " is succes: " + succes);
            
            // The buttons are re-enabled whether the purchase succeeded or failed, so the store
            // can be used again after either outcome.
            isEnabled = true;
            SetAllButtons();

            // The loop does not stop at a match, so every item with the purchased ID is credited.
            // A failed purchase credits nothing.
            for(int i = 0; i < iapItems.Length; i++)
            {
                if(succes && iapItems[i].ID == id)
                {
                    AddMoney(iapItems[i].AmountToGive);
                    database.AdsEnabled = false;
                }
            }
        }

        void AddMoney(int amount)
        {
            Global.Money += amount;
        }

        void AddGold(int amount)
        {
            if(gameDatabase == null)
            {
                Debug.LogWarning("STORE: Could not add gold, could not find the RaceGameDatabase in the folder Assets/Game/A1.8/Shard/Resources/");
            }
        }

        void SetAllButtons()
        {
            foreach(IAPInformation info in iapInformations)
            {
                info.IsEnabled = isEnabled;
            }
        }

        /// <summary>
        /// Editor-only helper, started from the inspector context menu. It copies each item's name,
        /// description and ID onto the button at the same index, so iapInformations needs at least
        /// as many entries as there are items.
        /// </summary>
        [ContextMenu("Set Information")]
        void SetInformation()
        {
            if(gameDatabase == null)
            {
                database = (MonetizationDatabase)Resources.Load("MonetizationDatabase");
            }

            iapItems = database.GetIAPItems();

            for(int i = 0; i < iapItems.Length; i++)
            {
                IAPInformation info = iapInformations[i];
                IAPItem item   = iapItems[i];

                info.DescriptionText.text = item.Description; 
                info.TitleText.text = item.Name; 
                info.ID = item.ID;
            }
        }
        public void Subscribe(IAPInformation info)
        {
            iapInformations.Add(info);
        }

        void AddMoneyInEditor(int i)
        {
        }

        public void BtnHandler(int i)
        {
            AddMoneyInEditor(i);
            
            // While a purchase is pending, the buttons are flagged disabled and further presses
            // are ignored until onReceivePurchaseState runs.
            if(!isEnabled)
            {
                return;
            }

            Unibiller.initiatePurchase(iapItems[i].ID, string.Empty);            

            
            isEnabled = false;
            SetAllButtons();
        }

        public void ShowVideo()
        {
            
        }

        public void ShowOfferWall()
        {
            
        }
        public string GetIAPName(string id)
        {
            return GetIAPByID(id).Name;
        }
        public string GetIAPDescription(string id)
        {
            return GetIAPByID(id).Description;
        }
        public int GetIAPAmount(string id)
        {
            return GetIAPByID(id).AmountToGive;
        }
        /// <summary>
        /// Returns the last item whose ID matches, or null when nothing matches or no items are
        /// loaded; the three getters above read the result without a null check.
        /// </summary>
        public IAPItem GetIAPByID(string id)
        {
            if(iapItems == null || iapItems.Length <= 0)
            {
                return null;
            }

            IAPItem IAPToReturn = null;

            for(int i = 0; i < iapItems.Length; i++)
            {
                if(iapItems[i].ID == id)
                {
                     IAPToReturn = iapItems[i];
                }
            }

            return IAPToReturn;
        }
    }
}
