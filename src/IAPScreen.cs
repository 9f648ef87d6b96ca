/*
 * Sells hint packs through Unity IAP and turns the results into coins. Start registers each
 * product as a consumable and initializes purchasing, and OnInitialized keeps the store controller
 * that buy taps need. A buy tap passes its product's id to InitiatePurchase. Unity IAP answers
 * through ProcessPurchase or OnPurchaseFailed, and both end in Purchased. GetIAPScreen builds the
 * panel once, keeping the GameManager, GUIBaseClass, skin and UserData those later calls use, and
 * slides the panel in each time it opens.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

/// <summary>
/// The hint shop: one row per hint pack, sold through Unity IAP as consumables. A processed purchase
/// adds the pack's hints; either way the message screen opens and onPurchaseListener tells the
/// result.
/// </summary>
public class IAPScreen : MonoBehaviour, IStoreListener
{
	public delegate void OnPurchaseListener(bool status);
	public static event OnPurchaseListener onPurchaseListener;

	// Product id and the hints it adds.
	static readonly (string id, int hints)[] products = { ("hints_10", 10), ("hints_30", 30), ("hints_100", 100) };

	UserData data;
	SkinManager skin;
	GUIBaseClass GuiBaseClass;
	GameManager gameManager;
	/// <summary>
	/// Null until OnInitialized runs; buy taps check it before they call the store.
	/// </summary>
	IStoreController controller;

	GameObject iapScreen, Base, backBt;

	void PurchaseListener(bool status)
	{
		if (onPurchaseListener != null)
			onPurchaseListener(status);
	}

	void OnEnable()
	{
		GUIBaseClass.onButtonClickListener += ButtonClickListener;
		GUIBaseClass.onButtonClickCallBackEvent += ButtonClickCallBackEvent;
	}

	void OnDisable()
	{
		GUIBaseClass.onButtonClickListener -= ButtonClickListener;
		GUIBaseClass.onButtonClickCallBackEvent -= ButtonClickCallBackEvent;
	}

	void Start()
	{
		// Start runs once for this component, so the products are registered whether or not the
		// shop is ever opened.
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (var product in products)
			builder.AddProduct(product.id, ProductType.Consumable);
		UnityPurchasing.Initialize(this, builder);
	}

	void ButtonClickListener(GameObject go)
	{
		if (go == backBt)
		{
			gameManager.PlaySound(Audio.Button_Click);
			// Closing goes through the screen stack, so it hides whatever screen is on top, which
			// is normally the shop.
			gameManager.BackButtonListener();
		}
	}

	// Buy buttons are owned by the shop, with their product's index.
	void ButtonClickCallBackEvent(GameObject go, int index)
	{
		if (go == iapScreen)
		{
			gameManager.PlaySound(Audio.Button_Click);
			// Before the store is ready, or after its initialization failed, a tap reports failure
			// at once instead of calling the store.
			if (controller == null)
				Purchased(false);
			else
				controller.InitiatePurchase(products[index].id);
		}
	}

	public void OnInitialized(IStoreController c, IExtensionProvider extensions)
	{
		controller = c;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("IAP not ready: " + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		// Only the matching product adds its hints to the coins. An id not in products adds
		// nothing but is still reported as a success.
		foreach (var product in products)
		{
			if (product.id == e.purchasedProduct.definition.id)
				data.SetCoins(data.GetCoins() + product.hints);
		}
		Purchased(true);
		// Returning Complete tells Unity IAP the purchase is finished, so the consumable is not
		// delivered again.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		Purchased(false);
	}

	// The message screen is opened first so that it is there to show the result.
	void Purchased(bool status)
	{
		// The message screen and the event both run on the success path and on the failure path.
		gameManager.GetMessageScreen(gameManager, GuiBaseClass, skin, data);
		PurchaseListener(status);
	}

	public GameObject GetIAPScreen(GameManager gm, GUIBaseClass bc, SkinManager s, UserData d)
	{
		if (iapScreen == null)
		{
			skin = s;
			data = d;
			GuiBaseClass = bc;
			gameManager = gm;
			CreateIAPScreen();
		}
		iapScreen.SetActive(true);
		iapScreen.transform.SetAsLastSibling();
		// Base starts one screen height (1920) above the center and slides to 0 over one second,
		// with no delay.
		Base.transform.localPosition = new Vector3(0, Constants.height, 0);
		gameManager.AnimatePosition(Base, new Vector3(0, 0, 0), 0, 1);
		return iapScreen;
	}

	void CreateIAPScreen()
	{
		iapScreen = GuiBaseClass.CreatePanel("IAPScreen", skin.darkSemi);
		iapScreen.GetComponent<Image>().sprite = skin.bg;
		iapScreen.GetComponent<Image>().type = Image.Type.Tiled;

		Base = GuiBaseClass.CreateSprite("Base", iapScreen.transform, GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.sWidth_19, Constants.width), new Vector3(0, 0, 0), skin.white);
		Base.GetComponent<Image>().sprite = skin.packCatBg;

		backBt = GuiBaseClass.CreateButton("Back", Base.transform, GUIBaseClass.alignment.TopRight, new Vector2(Constants.sWidth_7, Constants.sWidth_7), new Vector3(-Constants.sWidth_12, -Constants.sWidth_12, 0), skin.white);
		backBt.GetComponent<Image>().sprite = skin.closeBt;

		GameObject header = GuiBaseClass.CreateSprite("Header", Base.transform, GUIBaseClass.alignment.TopCenter, new Vector2(Constants.sWidth_19 - Constants.sWidth_12, Constants.itemHeight11), new Vector3(-Constants.sWidth_16, -Constants.sWidth_5, 0), skin.blue);
		GuiBaseClass.CreateText("HINT SHOP", header.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.width - Constants.itemHeight, Constants.itemHeight), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, Constants.fontSize3, skin.white);

		for (int i = 0; i < products.Length; i++)
		{
			// Rows sit 200 apart below the header: for the three products y is -360, -560 and
			// -760.
			GameObject row = GuiBaseClass.CreateSprite("Row" + i, Base.transform, GUIBaseClass.alignment.TopCenter, new Vector2(Constants.sWidth_19 - Constants.sWidth_12, Constants.itemHeight), new Vector3(0, -(Constants.sWidth_3 + i * Constants.itemHeight15), 0));
			row.GetComponent<Image>().sprite = skin.packCatBase;
			GuiBaseClass.CreateText(products[i].hints + " Hints", row.transform, skin.font[0], GUIBaseClass.alignment.MiddleLeft, new Vector2(Constants.sWidth_3, Constants.itemHeight), new Vector3(Constants.sWidth_12, 0, 0), GUIBaseClass.textalign.Left, Constants.fontSize4, skin.black);
			// Each buy button is owned by the shop and carries its row's index, which is also the
			// product's index in products.
			GameObject buyBt = GuiBaseClass.CreateButton("Buy" + i, row.transform, GUIBaseClass.alignment.MiddleRight, new Vector2(Constants.sWidth_4, Constants.sWidth_9), new Vector3(-Constants.sWidth_12, 0, 0), skin.white, iapScreen, i);
			buyBt.GetComponent<Image>().sprite = skin.playBt;
			GuiBaseClass.CreateText("Buy", buyBt.transform, skin.font[0], GUIBaseClass.alignment.MiddleCenter, new Vector2(Constants.sWidth_4, Constants.sWidth_9), new Vector3(0, 0, 0), GUIBaseClass.textalign.Middle, Constants.fontSize4, skin.white);
		}
	}
}
