/*
 * An in-app purchase shop window. While IAP is uninitialized, Show refuses with a toast. Otherwise
 * it fills one ProductButton per configured product and opens the window. A product tap stores its
 * ShopProduct and starts the purchase; on completion, that stored product's coins are added, ads
 * are removed and a result panel appears for two seconds. Purchase events are subscribed only
 * while the component is enabled.
 */
using UnityEngine;
using EasyMobile;

public class ShopWindow : MonoBehaviour {
	public Transform root;
	public tk2dButton background;
	public tk2dButton close_button;
	public ProductButton[] product_buttons;
	public tk2dTextMesh coin_label;
	public tk2dTextMesh coin_box_3_sale_label;
	public JuicyWindow juicy_win;

	[Header("Result win")]
	public GameObject result_root;
	public tk2dSprite result_image;
	public tk2dTextMesh result_msg_label;
	public AudioClip thank_you_sound;
	public ParticleSystem result_ps;
	[Header("Null OK")]
	public tk2dButton shop_button;

	void OnEnable () {
		close_button.ButtonPressedEvent += OnButtonClick;
		background.ButtonPressedEvent += OnButtonClick;
		// shop_button is optional, as its header says, so both subscribing and unsubscribing check
		// it first.
		if (shop_button != null) {
			shop_button.ButtonPressedEvent += OnButtonClick;
		}
		IAPManager.PurchaseCompleted += PurchaseCompletedHandler;
		IAPManager.PurchaseFailed += PurchaseFailedHandler;
	}
	void OnDisable () {
		close_button.ButtonPressedEvent -= OnButtonClick;
		background.ButtonPressedEvent -= OnButtonClick;
		if (shop_button != null) {
			shop_button.ButtonPressedEvent -= OnButtonClick;
		}
		IAPManager.PurchaseCompleted -= PurchaseCompletedHandler;
		IAPManager.PurchaseFailed -= PurchaseFailedHandler;
	}

	public void Show ()
	{
		bool isInitialized = IAPManager.IsInitialized ();
		if (!isInitialized) {
			Debug.Log("IAP sorry...");
			MobileNativeUI.ShowToast ( Loc.Get("iap_not_init_msg"), false);
			return;
		}
		_Show ();
	}

	void _Show ()
	{
		// The List of IAP Products
		IAPProduct[] products = EM_Settings.InAppPurchasing.Products;
		Debug.Log ("#iap# prooduct count : " + products.Length );
		// product_buttons must have at least products.Length entries, and any extra buttons keep
		// their earlier contents.
		for (int i=0; i < products.Length; i++) {
			ShopProduct shop_product = new ShopProduct (products [i]);
			Debug.Log ("#iap# " + products[i].Name);
			product_buttons[i].Show (shop_product);
		}
		juicy_win.PlayOpen ();
		AndroidBackKey.AddHandler (OnAndroidBackKey);
	}

	void Hide ()
	{
		juicy_win.PlayClose ();
		AndroidBackKey.RemoveHandler (OnAndroidBackKey);
	}
	void OnAndroidBackKey ()
	{
		Hide ();
	}

	void OnButtonClick (tk2dButton btn)
	{
		if (btn == shop_button) {
			Show ();
		} else if (btn == close_button || btn == background) {
			Hide ();
		} 
	}

	/// <summary>
	/// Kept between the tap and the completion event, because the completion handler credits coins
	/// from this object.
	/// </summary>
	ShopProduct curr_shop_product;
	public void OnProductButtonClick (ProductButton product_button)
	{
		curr_shop_product = product_button.shop_product;
		Debug.Log ("#iap# try purchase.. : " + curr_shop_product.iap_product.Name);
		IAPManager.Purchase (curr_shop_product.iap_product.Name);
	}

	void PurchaseCompletedHandler (IAPProduct product)
	{
		Hide ();
		thank_you_sound.Play ();
		result_ps.Play ();
		// Coins come from the product tapped last, not from the product argument, which sets only
		// the result image and name.
		DB.Coin += curr_shop_product.CoinAmount;
		coin_label.text = DB.Coin.ToString ("#,##0");
		// Any completed purchase also removes ads, whatever product was bought.
		AdManager.RemoveAds ();
		result_root.transform.SetX (0f);
		result_image.SetSprite (product.Name);
		ShopProduct sp = new ShopProduct (product);
		result_msg_label.text = sp.Name;
		// After two seconds, HideResultWindow moves the result panel back to x = 20.
		Invoke ("HideResultWindow", 2f);
	}
	void HideResultWindow ()
	{
		result_root.transform.SetX (20f);
	}

	void PurchaseFailedHandler (IAPProduct product)
	{
		Debug.Log ("The purchase of product " + product.Name + " has failed.");
		MobileNativeUI.ShowToast ("The purchase of product " + product.Name + " has failed.", false);
	}
}
