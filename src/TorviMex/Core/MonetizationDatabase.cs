/*
 * Holds the game's monetization settings as a ScriptableObject asset: ad codes keyed by provider
 * and ad type, a cross-promo URL, in-app purchase items and reward amounts. AdCode and IAPItem are
 * serializable records kept in its lists. Each getter returns a stored field unchanged, except
 * GetAdCode, which searches the codes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TorviMex.Core
{
    public enum enADProvideType
    {
        ADMOB
    }

    public enum enADType
    {
        INTERSTITIAL
    }

    [Serializable]
    public class AdCode
    {
        public enADProvideType Provider;
        public enADType Type;
        public string Code;
    }

    [Serializable]
    public class IAPItem
    {
        public string ID;
        public string Name;
        public string Description;
        public int AmountToGive;
    }

    /// <summary>
    /// Ad codes, the cross-promo URL and the in-app purchase items, loaded from Resources.
    /// </summary>
    public class MonetizationDatabase : ScriptableObject
    {
        /// <summary>
        /// Ads start enabled by default.
        /// </summary>
        public bool AdsEnabled = true;
        public List<AdCode> AdCodes = new List<AdCode>();
        public string CrossPromoUrl;
        /// <summary>
        /// There is no initializer, so GetIAPItems returns whatever was assigned, null included.
        /// </summary>
        public IAPItem[] IAPItems;
        public string SuperSonicApplicationKey;
        public int AmountForOfferWall;
        public int AmountForWatchingVideo;

        /// <summary>
        /// Scans the codes in list order and returns the first one matching both provider and type,
        /// so a later duplicate is never reached; when none match, the result is an empty string,
        /// not null.
        /// </summary>
        public string GetAdCode(enADProvideType provider, enADType type)
        {
            foreach (AdCode adCode in AdCodes)
            {
                if (adCode.Provider == provider && adCode.Type == type)
                    return adCode.Code;
            }
            return string.Empty;
        }

        public string GetCrossPromoUrl()
        {
            return CrossPromoUrl;
        }

        public IAPItem[] GetIAPItems()
        {
            return IAPItems;
        }

        public string GetSuperSonicApplicationKey()
        {
            return SuperSonicApplicationKey;
        }

        public int GetAmountForOfferWall()
        {
            return AmountForOfferWall;
        }

        public int GetAmountForWatchingVideo()
        {
            return AmountForWatchingVideo;
        }
    }
}
