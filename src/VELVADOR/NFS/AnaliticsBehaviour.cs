// The analytics service is not here: each event is reported with Debug.Log.
using UnityEngine;

namespace VELVADOR.NFS
{
    public class AnaliticsBehaviour : MonoBehaviour
    {
        public void RaceWon()
        {
            Debug.Log("Analytics: RaceWon");
        }

        public void RaceLost()
        {
            Debug.Log("Analytics: RaceLost");
        }

        public void PlayerBusted()
        {
            Debug.Log("Analytics: PlayerBusted");
        }
    }
}
