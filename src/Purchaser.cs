/*
 * Sells one non-consumable and three consumable in-app products through Unity IAP, and shows store
 * state in child UI objects under "Bg". Start begins initialization only when no store controller
 * is held yet. OnInitialized stores the controller, fills price labels and marks remove-ads as
 * owned. The buy methods show a "Contacting" overlay and start a purchase; ProcessPurchase or
 * SetError then hides it again. The controller and extension provider are static, so they are
 * shared by every Purchaser and kept across instances until Destroy clears them.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public partial class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Product ids, set in the static constructor; OnInitialized also uses them to find UI children
    /// named after the id, such as "Bg/100_coins".
    /// </summary>
    static string remove_ads, coins_100, coins_220, coins_450;
    /// <summary>
    /// Static, so a later Purchaser reuses a store connection made by an earlier one; IsInitialized
    /// needs both this and the extension provider to be set.
    /// </summary>
    static IStoreController m_StoreController;
    static IExtensionProvider m_StoreExtensionProvider;
    /// <summary>
    /// Per instance, true once remove-ads is known to be owned; it stops RemoveAds from starting
    /// another purchase and hides the success message on a repeat grant.
    /// </summary>
    bool removeAdshasReceipt;

    static Purchaser()
    {
        remove_ads = "remove_ads";
        coins_100 = "100_coins";
        coins_220 = "220_coins";
        coins_450 = "450_coins";
    }

    private void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing(false);
        }

        // The Restore button is shown only on Apple platforms, the same ones RestorePurchases
        // accepts.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            transform.Find("Bg/remove_ads/Restore")
                .gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Clears the shared store objects so the next Start or InitializePurchasing call connects
    /// again.
    /// </summary>
    public void Destroy()
    {
        m_StoreController = null;
        m_StoreExtensionProvider = null;
    }

    /// <summary>
    /// With tryAgain true this reconnects even when already initialized; the error panel is hidden
    /// first so that a new failure can show it again through SetError.
    /// </summary>
    public void InitializePurchasing(bool tryAgain)
    {
        if (IsInitialized() &&
            !tryAgain)
        {
            return;
        }

        transform.Find("Bg/Error")
            .gameObject.SetActive(false);
        var action = ConfigurationBuilder.Instance(
            StandardPurchasingModule.Instance());
        action.AddProduct(remove_ads,
            ProductType.NonConsumable);
        action.AddProduct(coins_100,
            ProductType.Consumable);
        action.AddProduct(coins_220,
            ProductType.Consumable);
        action.AddProduct(coins_450,
            ProductType.Consumable);
        // Asynchronous: the result arrives later through OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, action);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null &&
               m_StoreExtensionProvider != null;
    }

    public void RemoveAds()
    {
        if (!removeAdshasReceipt)
        {
            BuyProductID(remove_ads);
        }
    }

    public void Coins100()
    {
        BuyProductID(coins_100);
    }

    public void Coins220()
    {
        BuyProductID(coins_220);
    }

    public void Coins450()
    {
        BuyProductID(coins_450);
    }

    /// <summary>
    /// The Contacting overlay is shown before any check; SetError hides it on failure and
    /// ProcessPurchase hides it on success, so each path clears it.
    /// </summary>
    private void BuyProductID(string productId)
    {
        transform.Find("Bg/Contacting")
            .gameObject.SetActive(true);
        if (IsInitialized())
        {
            var product = m_StoreController.products.WithID(productId);
            if (product != null &&
                product.availableToPurchase)
            {
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                // A missing or unavailable product offers no retry, while an uninitialized store
                // passes tryAgain so the Try button appears.
                SetError(
                    "Not purchasing product, either is not found or is not available for purchase",
                    false);
            }
        }
        else
        {
            SetError("Error, stroe not initialized", true);
        }
    }

    /// <summary>
    /// Does nothing off Apple platforms or before initialization; restored products are delivered
    /// back through ProcessPurchase, and the callback passed here does nothing.
    /// </summary>
    public void RestorePurchases()
    {
        if (Application.platform != RuntimePlatform.IPhonePlayer &&
            Application.platform != RuntimePlatform.OSXPlayer)
        {
            return;
        }

        if (!IsInitialized())
        {
            return;
        }

        IAppleExtensions arg = m_StoreExtensionProvider
            .GetExtension<IAppleExtensions>();
        arg.RestoreTransactions(OnTransactionsRestored);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Stored first so IsInitialized becomes true before any UI work below.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        transform.Find("Bg/LoadingStore")
            .gameObject.SetActive(false);
        foreach (Product product in controller.products.all)
        {
            // On Android a receipt on the remove-ads product marks it owned and hides the
            // RemoveAds button in the settings header.
            if (Application.platform ==
                RuntimePlatform.Android &&
                product.definition.id == remove_ads &&
                product.hasReceipt)
            {
                Prefs.member = false;
                removeAdshasReceipt = true;
                transform.Find("Bg/remove_ads/hasReceipt")
                    .gameObject.SetActive(true);
                GameObject.Find("UI/SettingsPanel/Header")
                    .transform.Find("RemoveAds")
                    .gameObject.SetActive(false);
            }

            // Only products with a matching child get a price; for example "220_coins" writes its
            // localized price into "Bg/220_coins/Price". A missing child makes Find return null,
            // which tests false.
            if (transform.Find("Bg/" + (
                    !(product.definition.id == remove_ads)
                        ? product.definition.id
                        : "remove_ads")))
            {
                transform.Find("Bg/" + (
                        !(product.definition.id == remove_ads)
                            ? product.definition.id
                            : "remove_ads") + "/Price")
                    .GetComponent<UnityEngine.UI.Text>()
                    .text = product.metadata.localizedPriceString;
            }
        }

        // On Apple platforms ownership comes from Prefs.member rather than a receipt: when it is
        // false, remove-ads is shown as owned and Restore is hidden.
        if (Application.platform != RuntimePlatform.IPhonePlayer &&
            Application.platform != RuntimePlatform.OSXPlayer)
        {
            return;
        }

        if (Prefs.member)
        {
            return;
        }

        removeAdshasReceipt = true;
        transform.Find("Bg/remove_ads/hasReceipt")
            .gameObject.SetActive(true);
        GameObject.Find("UI/SettingsPanel/Header")
            .transform.Find("RemoveAds")
            .gameObject.SetActive(false);
        transform.Find("Bg/remove_ads/Restore")
            .gameObject.SetActive(false);
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        SetError("Error Initializing Store", true);
    }

    /// <summary>
    /// Product ids are matched by ordinal string comparison; the purchase is reported Complete in
    /// every branch, including an unrecognized id.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (string.Equals(args.purchasedProduct.definition.id,
                remove_ads, StringComparison.Ordinal))
        {
            // Granting remove-ads clears Prefs.member, destroys any loaded banner view, and
            // disables the Banner and Interstitial objects under "Assets/Ads".
            Prefs.member = false;
            transform.Find("Bg/remove_ads/hasReceipt")
                .gameObject.SetActive(true);

            var banner = GameObject.Find("Assets/Ads")
                .transform
                .Find("Banner")
                .GetComponent<BannerAd>();
            if (banner.bannerView != null)
            {
                banner.bannerView.Destroy();
            }

            GameObject.Find("Assets/Ads").transform
                .Find("Banner")
                .gameObject.SetActive(false);
            GameObject.Find("Assets/Ads").transform
                .Find("Interstitial")
                .gameObject.SetActive(false);
            // The success message appears only when remove-ads was not already owned; the flag is
            // set afterwards, at the end of this branch.
            if (!removeAdshasReceipt)
            {
                transform.Find("Bg/Message")
                    .gameObject.SetActive(true);
            }

            GameObject.Find("UI/SettingsPanel/Header")
                .transform
                .Find("RemoveAds")
                .gameObject.SetActive(false);
            transform.Find("Bg/remove_ads/Restore")
                .gameObject.SetActive(false);
            removeAdshasReceipt = true;
        }
        else if (string.Equals(args.purchasedProduct.definition.id,
                     coins_100, StringComparison.Ordinal))
        {
            // Each coin pack adds its own amount; "100_coins" adds 100000 to Prefs.Money, and the
            // balance label is then redrawn with TsTools.MoneyStr.
            Prefs.Money += 100000f;
            transform.parent.Find("Navigation/Panel/Profile/Panel/Balance")
                .GetComponent<UnityEngine.UI.Text>()
                .text = TsTools.MoneyStr(Prefs.Money, null);
            transform.Find("Bg/Message")
                .gameObject.SetActive(true);
        }
        else if (string.Equals(args.purchasedProduct.definition.id,
                     coins_220, StringComparison.Ordinal))
        {
            Prefs.Money += 220000f;
            transform.parent.Find("Navigation/Panel/Profile/Panel/Balance")
                .GetComponent<UnityEngine.UI.Text>()
                .text = TsTools.MoneyStr(Prefs.Money, null);
            transform.Find("Bg/Message")
                .gameObject.SetActive(true);
        }
        else if (string.Equals(args.purchasedProduct.definition.id,
                     coins_450, StringComparison.Ordinal))
        {
            Prefs.Money += 450000f;
            transform.parent.Find("Navigation/Panel/Profile/Panel/Balance")
                .GetComponent<UnityEngine.UI.Text>()
                .text = TsTools.MoneyStr(Prefs.Money, null);
            transform.Find("Bg/Message")
                .gameObject.SetActive(true);
        }
        else
        {
            SetError("ProcessPurchase: FAIL. Unrecognized product", false);
        }

        transform.Find("Bg/Contacting")
            .gameObject.SetActive(false);
        // Complete tells Unity IAP the purchase is finished, so a consumable is not delivered
        // again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product,
        PurchaseFailureReason failureReason)
    {
        // The failure reason's enum name is shown below two blank lines; no retry is offered.
        SetError($"Error purchasing \r\n\r\n Reason : {failureReason}", false);
    }

    /// <summary>
    /// tryAgain chooses the buttons: Close and Try for errors that can be retried, CloseError
    /// otherwise; in both cases Contacting is hidden and the Error panel is shown.
    /// </summary>
    public void SetError(string message, bool tryAgain)
    {
        transform.Find("Bg/Error/Text")
            .GetComponent<UnityEngine.UI.Text>()
            .text = message;
        if (tryAgain)
        {
            transform.Find("Bg/Error/Close")
                .gameObject.SetActive(true);
            transform.Find("Bg/Error/Try")
                .gameObject.SetActive(true);
            transform.Find("Bg/Error/CloseError")
                .gameObject.SetActive(false);
        }
        else
        {
            transform.Find("Bg/Error/Close")
                .gameObject.SetActive(false);
            transform.Find("Bg/Error/Try")
                .gameObject.SetActive(false);
            transform.Find("Bg/Error/CloseError")
                .gameObject.SetActive(true);
        }

        transform.Find("Bg/Contacting")
            .gameObject.SetActive(false);
        transform.Find("Bg/Error")
            .gameObject.SetActive(true);
    }

    private static void OnTransactionsRestored(bool result)
    {
    }
}
