using UnityEngine;

// Store product element in the store
// Holds informations to display and purchasing effects
public class ShopProduct : MonoBehaviour
{
	public bool	isIAP;
	public string productId;
	public int amountReceived;
	public int priceInCoins;
	public UILabel priceBox;
	[SerializeField] private LocalizationNode LCK_PRODUCT_AMOUNT;

	// Update lanaguage
	public void UpdateLocalization()
	{
		// The amount is passed as text into the localized template and has to be set again
		// whenever amountReceived changes.
		LCK_PRODUCT_AMOUNT.Set("SHOP_PRODUCT_AMOUNT", amountReceived.ToString());
	}
}
