using Soomla.Store;

/// <summary>
/// The store's assets: the no-ads lifetime item, whose purchase unlocks every bus.
/// </summary>
public class SoomlaIAPScript : IStoreAssets {
	public const string NO_ADS_LIFETIME_PRODUCT_ID = "no_ads_lifetime";
}
