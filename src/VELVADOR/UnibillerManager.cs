/*
 * Wraps Unibiller for the store. Awake turns the object off when no inventory resource exists, and
 * Start then initialises Unibiller. OnEnable and OnDisable attach and detach the Unibiller
 * callbacks. Completed and failed purchases are passed on as OnReceivePurchaseState(success, item
 * ID).
 */
using UnityEngine;

namespace VELVADOR{
	public class UnibillerManager : MonoBehaviour {

		public bool DEBUG;

		public delegate void PurchaseState(bool succes, string id);
        public event PurchaseState OnReceivePurchaseState;


        void Awake()
		{
			// Deactivating here stops Start from running while the object is inactive, so
			// Unibiller is not initialised without an inventory.
			if(Resources.Load("unibillInventory.json") == null) {
				if(DEBUG) Debug.LogError("You must define your purchasable inventory within the inventory editor!");
                gameObject.SetActive(false);
				return;
			}
			
		}

		void Start()
		{
			// Initialisation runs in Start, after OnEnable has attached the handlers, so the ready
			// callback has a listener.
			Unibiller.Initialise(null);
		}

		void OnEnable(){
            Unibiller.onBillerReady           += onBillerReady;
            Unibiller.onTransactionsRestored  += onTransactionsRestored;
            Unibiller.onPurchaseFailed        += onFailed;
            Unibiller.onPurchaseCompleteEvent += onPurchased;
        }

        void OnDisable(){
            Unibiller.onBillerReady           -= onBillerReady;
            Unibiller.onTransactionsRestored  -= onTransactionsRestored;
            Unibiller.onPurchaseFailed        -= onFailed;
            Unibiller.onPurchaseCompleteEvent -= onPurchased;
        }

        void onBillerReady(UnibillState state)
		{
            if(DEBUG)
            {
                Debug.Log("onBillerReady: " + state);
            }
		}
		
		void onTransactionsRestored(bool succes)
		{
            if(DEBUG)
            {
			    Debug.Log("Transactions restored");
            }
		}

        void onPurchased(Unibill.PurchaseEvent e)
        {
            if(DEBUG)
            {
                Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
                Debug.Log(string.Format("{0} has now been purchaed {1} times.", e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));
            }

            // Raises the event only when it has subscribers, because invoking a delegate with no
            // listeners would throw.
            if(OnReceivePurchaseState != null)
            {
                OnReceivePurchaseState(true, e.PurchasedItem.Id);
            }
            
        }

		void onCancelled(PurchasableItem item)
		{
            if(DEBUG)
            {
                Debug.Log("Purchase cancelled: " + item.Id);
            }

            if(OnReceivePurchaseState != null)
            {
                OnReceivePurchaseState(false, item.Id);
            }
		}

		void onFailed(Unibill.PurchaseFailedEvent e)
		{
            if(DEBUG)
            {
                Debug.Log("Purchase failed: " + e.PurchasedItem.Id);
            }

            if(OnReceivePurchaseState != null)
            {
                OnReceivePurchaseState(false, e.PurchasedItem.Id);
            }
		}
	}
}
