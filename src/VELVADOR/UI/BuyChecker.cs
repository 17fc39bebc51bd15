/*
 * Checks whether the player can afford a purchase asked for by the UI and announces the outcome as
 * an event. A selection event with the matching SelectionID stores the chosen car config. A custom
 * action carrying a purchase label is then mapped to a price and a BuyType, and the price is
 * compared with the global money total. The result is raised as a CustomActionEvent with
 * BuyResultID. A Car purchase reads its price from the stored config, so the selection event has
 * to arrive first.
 */
using UnityEngine;
using WelbeVel.Events;
using System.Collections.Generic;
using TorviMex.Racing;


namespace VELVADOR.UI
{
    public class BuyChecker : WelbeVel.UI.BaseEventHandler
    {
        /// <summary>
        /// Only selection events whose ID equals this value replace the stored car config.
        /// </summary>
        public int SelectionID = 1;
        public int NotificationID = 1;
        /// <summary>
        /// ID set on the raised purchase-result event, so listeners can tell it apart from other
        /// custom actions.
        /// </summary>
        public int BuyResultID;
        private string buyType = string.Empty;
        private BuyType enBuyType;

        private CarConfig carConfig;

        /// <summary>
        /// Written by CheckIfCanBuy and read by HandlingBuying, which call each other in that
        /// order.
        /// </summary>
        private int cost;


        static Dictionary<string, int> upgradeIndexes = new Dictionary<string, int>() 
			{ 
				{"Acceleration", 0},{"TopSpeed", 1},{"Brakes", 2},{"Nitro", 3},{"HandBrake", 4},{"Wheels", 5} 
			};

        protected override void OnEnable()
        {
            base.OnEnable();
            EventSystem.Instance.AddListener<SelectionValueEvent>(OnChangeSelectionEvent);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            EventSystem.Instance.RemoveListener<SelectionValueEvent>(OnChangeSelectionEvent);
        }

        /// <summary>
        /// Gets the current car
        /// </summary>
        /// <param name="evt"></param>
        protected override void OnChangeSelectionEvent(SelectionValueEvent evt)
        {
            base.OnChangeSelectionEvent(evt);
            if (evt.ID != SelectionID) return;
            
            // Only a non-null first parameter replaces the config; a value that is not a CarConfig
            // makes the as-cast store null.
            if (evt.Parameters[0].Value != null)
            {
                carConfig = evt.Parameters[0].Value as CarConfig;
            }
        }

        protected override void OnCustomActionEvent(CustomActionEvent evt)
        {
            base.OnCustomActionEvent(evt);
            // While the handler is disabled the action is ignored, so no price check and no result
            // event take place.
            if (!IsEnabled) return;
            buyType = evt.Parameters[0].Value.ToString();
            CheckIfCanBuy();
        }

        void CheckIfCanBuy()
        {
            // Example: "Upgrade_Nitro" sets cost to 1000, so with 800 money the access flag is
            // false and the no-money notification fires.
            switch (buyType)
            {
                case "Car":
                    cost = carConfig.CarCost;
                    enBuyType = BuyType.Car;
                    break;
                case "Color":
                    cost = 0;
                    enBuyType = BuyType.Color;
                    break;
                case "Upgrade_Acceleration":
                    cost = 1000;
                    enBuyType = BuyType.Upgrade_Acceleration;
                    break;
                case "Upgrade_TopSpeed":
                    cost = 1000;
                    enBuyType = BuyType.Upgrade_TopSpeed;
                    break;
                case "Upgrade_Nitro":
                    cost = 1000;
                    enBuyType = BuyType.Upgrade_Nitro;
                    break;
            }

            HandlingBuying();
        }

        void HandlingBuying()
        {
            var newEvt = new CustomActionEvent();
            newEvt.ID = BuyResultID;
            // Listeners read slot 0 as the purchase type and slot 1 as the access flag.
            MetaData[] newInfo = new MetaData[2];
            MetaData data = new MetaData();
            MetaData hasAccess = new MetaData();

            data.EnumerationType = enBuyType;
            newInfo[0] = data;
            
            if (ReturnBuyCheck(cost, VELVADOR.NFS.Global.Money))
            { 
                hasAccess.BoolType = true;
                
            }
            else
            { 
                hasAccess.BoolType = false;
                // Raised before the result event, so the notification reaches listeners first.
                ShowNoMoneyNotification();
            }
            newInfo[1] = hasAccess;

            newEvt.Parameters = newInfo;
            EventSystem.Instance.Raise(newEvt);
        }

        void ShowNoMoneyNotification()
        {
            var evt = new NotificationEvent();
            evt.ID = NotificationID;
            EventSystem.Instance.Raise(evt);
        }

        bool ReturnBuyCheck(int cost, int currentMoney)
        { 
            // Equal amounts count as affordable: cost 1000 with 1000 money returns true.
            if(cost <= currentMoney)
                return true;
            return false;
        }
    }
}
