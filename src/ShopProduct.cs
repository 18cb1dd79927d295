/*
 * Wraps an EasyMobile IAPProduct, reading its coin amount and price text from Loc entries keyed by
 * the product's Name.
 */
using UnityEngine;
using EasyMobile;


public class ShopProduct {
	public ShopProduct ( IAPProduct iap_product ) {
		this.iap_product = iap_product ;
	}
	// EasyMobile IAP Product
	public IAPProduct iap_product { get; private set; }
	public int CoinAmount {
		get {
			string coin_config_key = string.Format( "product_{0}__coin_config", iap_product.Name ) ;
			return Loc.GetInt( coin_config_key ) ;
		}
	}
	public string Name {
		get {
			// The "#,##0" format groups thousands, so 12000 is shown as "12,000".
			return Loc.Get( "gold" ) + " " + CoinAmount.ToString( "#,##0" ) ;
		}
	}
	public string PriceDisplayName {
		get {
			string price_dp_key = string.Format( "product_{0}__price_display_name", iap_product.Name ) ;
			return Loc.Get( price_dp_key ) ;
		}
	}
}
