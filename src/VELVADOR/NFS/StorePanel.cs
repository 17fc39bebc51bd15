using UnityEngine;

namespace VELVADOR.NFS
{
    public class StorePanel : BasePanel 
    {
        public override void UpdatePanel ()
        {
            
        }
    }
}
