/*
 * Restores purchases: AppStoreBilling reports the owned product ids, each known id sets its pack
 * flag in PlayerDataManager, and unknown ids are ignored. Flags are only set here, never cleared,
 * so a pack missing from the store's list keeps its saved state. Once the store answers, done
 * always receives true.
 */
using UnityEngine;

//##########################################################

public class IapManager : Singleton<IapManager> {
    public const string TURBO_TAPPER_PACK_PRODUCT_ID = "turbo_tapper_pack";
    public const string NO_ADS_PACK_PRODUCT_ID = "no_ads_pack";

    //##########################################################
    // Asks the store which products are owned and marks those packs purchased.
    public void RestorePurchases(System.Action<bool> done) {
        AppStoreBilling.RestorePurchases((string[] ownedProductIds) => {
            PlayerDataManager playerData = Singleton<PlayerDataManager>.Instance;
            foreach (string productId in ownedProductIds) {
                if (productId == TURBO_TAPPER_PACK_PRODUCT_ID) {
                    playerData.turboTapperPackPurchased = true;
                }
                else if (productId == NO_ADS_PACK_PRODUCT_ID) {
                    playerData.noAdsPackPurchased = true;
                }
            }
            done(true);
        });
    }
}
