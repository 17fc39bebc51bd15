using UnityEngine;

namespace VELVADOR.NFS
{
    /// <summary>
    /// The player's money, kept in PlayerPrefs.
    /// </summary>
    public static class Global
    {
        const string MONEY_PREFIX = "Money_Prefix";

        public static int Money
        {
            get { return PlayerPrefs.GetInt(MONEY_PREFIX, 0); }
            set { PlayerPrefs.SetInt(MONEY_PREFIX, value); }
        }
    }
}
