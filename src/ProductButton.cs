/*
 * A shop entry button: ShopWindow fills it with a ShopProduct through Show, and a tap hands the
 * button back to ShopWindow.OnProductButtonClick to start the purchase.
 */
using UnityEngine;
using EasyMobile;

public class ProductButton : MonoBehaviour {
	public ShopWindow shop_window;
	public tk2dButton button;
	public tk2dTextMesh product_name_label;
	public tk2dTextMesh product_price_label;
	/// <summary>
	/// Stays null until Show runs, and the purchase path reads it.
	/// </summary>
	public ShopProduct shop_product {get; private set;}

	void OnEnable() {
		button.ButtonPressedEvent += OnButtonClick;
	}
	void OnDisable() {
		button.ButtonPressedEvent -= OnButtonClick;
	}


	public void Show (ShopProduct shop_product)
	{
		this.shop_product = shop_product;
		product_name_label.text = shop_product.Name;
		product_price_label.text = shop_product.PriceDisplayName;
	}

	void OnButtonClick (tk2dButton btn)
	{
		shop_window.OnProductButtonClick (this);
	}
}
