using UnityEngine;
using UnityEngine.UI;

namespace VELVADOR.NFS
{
    /// <summary>
    /// One in-app purchase entry of the store: its texts and its buy button.
    /// </summary>
    public class IAPInformation : MonoBehaviour
    {
        public string ID;
        public Text TitleText;
        public Text DescriptionText;
        public Button BuyButton;

        public bool IsEnabled
        {
            get { return BuyButton.interactable; }
            set { BuyButton.interactable = value; }
        }
    }
}
