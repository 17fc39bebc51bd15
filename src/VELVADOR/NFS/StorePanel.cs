/*
 * Derives from BasePanel and overrides UpdatePanel with an empty body.
 */
using UnityEngine;
using WelbeVel.UI;

namespace VELVADOR.NFS
{
    public class StorePanel : BasePanel 
    {
        public override void UpdatePanel ()
        {
            
        }
    }
}
