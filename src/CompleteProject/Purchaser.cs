using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CompleteProject
{
    // Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.

    public class Purchaser : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Static, so the controller outlives this component and any scene reload. Both references
        /// stay null until OnInitialized runs.
        /// </summary>
        private static IStoreController m_StoreController;          // The Unity Purchasing system.
        private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

        public Text totalCoinsText;
        public Text totalShieldsText;
        public Text totalLifeJacketsText;
        public Text[] storePriceTags;
        public Text armourChestText;
        public Text champWalletText;
        public Text coinsChestText;
        public Text coinSackText;
        public Text coinsBountyText;
        public Text coinsDenText;
        public Text coinsVaultText;
        public Text comboPackText;
        public Text doublecoinsText;
        public Text propackText;
        public Text shieldCaseText;
        public Text shieldbucketText;
        public Text shieldHeapText;

        /// <summary>
        /// highlight1 repeats the Combo Pack price and highlight2 the Double Coins price; both are
        /// filled in LocalPriceShow.
        /// </summary>
        public Text highlight1;
        public Text highlight2;


        public GameObject successPurchasePanel;
        // Product identifiers for all products capable of being purchased: 
        // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
        // counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
        // also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)
        // General product identifiers for the consumable
        public string Armour_Chest = "armour_chest";

        /// <summary>
        /// These fields are public, so a value serialized in the scene replaces the default. The
        /// same string feeds AddProduct, the Buy methods and the ProcessPurchase match, so all
        /// three must stay equal and match the store's product ids.
        /// </summary>
        public string Champ_Wallet = "champ_wallet";

        public string Coins_Chest = "coin_chest";

        public string Coins_Sack = "coin_sack.115";

        public string Coins_Bounty = "coin_bounty.75000";

        public string Coins_Den = "coin_den";

        public string Coins_Vault = "coin_vault";

        public string Combo_Pack = "combo_pack.110";

        public string Double_Coins = "double_coin.pickup";

        public string Pro_Pack = "pro_pack";

        /// <summary>
        /// The three Keys_ products are shown in the shield*Text labels but grant life jackets in
        /// ProcessPurchase.
        /// </summary>
        public string Keys_Case = "keys_10";

        public string Keys_Bucket = "key_bucket";

        public string Keys_Heap = "keys_heap";

        private void Start()
        {
            // Only the first start after launch initializes; later instances see the static
            // controller already set and skip this.
            if (m_StoreController == null)
            {
                // Begin to configure our connection to Purchasing
                this.InitializePurchasing();
            }

            // These placeholders are written after the initialize call returns. The call is
            // asynchronous, so OnInitialized replaces them with localized prices later.
            armourChestText.text= "Buy";
            champWalletText.text = "Buy";
            coinsChestText.text = "Buy";
            coinSackText.text = "Buy";
            coinsBountyText.text = "Buy";
            coinsDenText.text = "Buy";
            coinsVaultText.text = "Buy";
            comboPackText.text = "Buy";
            doublecoinsText.text = "Buy";
            propackText.text = "Buy";
            shieldCaseText.text = "Buy";
            shieldbucketText.text = "Buy";
            shieldHeapText.text = "Buy";

            highlight1.text = "Buy";
            highlight2.text = "Buy";

        }

        /// <summary>
        /// Runs only after m_StoreController is set. Every id read here must have been added in
        /// InitializePurchasing.
        /// </summary>
        void LocalPriceShow()
        {
            armourChestText.text = m_StoreController.products.WithID(Armour_Chest).metadata.localizedPrice.ToString();
            champWalletText.text = m_StoreController.products.WithID(Champ_Wallet).metadata.localizedPrice.ToString();
            coinsChestText.text = m_StoreController.products.WithID(Coins_Chest).metadata.localizedPrice.ToString();
            coinSackText.text = m_StoreController.products.WithID(Coins_Sack).metadata.localizedPrice.ToString();
            coinsBountyText.text = m_StoreController.products.WithID(Coins_Bounty).metadata.localizedPrice.ToString();
            coinsDenText.text = m_StoreController.products.WithID(Coins_Den).metadata.localizedPrice.ToString();
            coinsVaultText.text = m_StoreController.products.WithID(Coins_Vault).metadata.localizedPrice.ToString();
            comboPackText.text = m_StoreController.products.WithID(Combo_Pack).metadata.localizedPrice.ToString();
            doublecoinsText.text= m_StoreController.products.WithID(Double_Coins).metadata.localizedPrice.ToString();
            propackText.text = m_StoreController.products.WithID(Pro_Pack).metadata.localizedPrice.ToString();
            shieldCaseText.text= m_StoreController.products.WithID(Keys_Case).metadata.localizedPrice.ToString();
            shieldbucketText.text=m_StoreController.products.WithID(Keys_Bucket).metadata.localizedPrice.ToString();
            shieldHeapText.text=m_StoreController.products.WithID(Keys_Heap).metadata.localizedPrice.ToString();


            highlight1.text = m_StoreController.products.WithID(Combo_Pack).metadata.localizedPrice.ToString();
            highlight2.text = m_StoreController.products.WithID(Double_Coins).metadata.localizedPrice.ToString();

        }
        public void InitializePurchasing()
        {
            // If we have already connected to Purchasing ...
            if (IsInitialized())
            {
                // ... we are done here.
                return;
            }

            // Create a builder, first passing in a suite of Unity provided stores.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            // Add a product to sell / restore by way of its identifier, associating the general identifier
            // with its store-specific identifiers.
            builder.AddProduct(Armour_Chest, ProductType.Consumable);
            builder.AddProduct(Champ_Wallet, ProductType.Consumable);
            builder.AddProduct(Coins_Chest, ProductType.Consumable);
            builder.AddProduct(Coins_Sack, ProductType.Consumable);
            builder.AddProduct(Coins_Bounty, ProductType.Consumable);
            builder.AddProduct(Coins_Den, ProductType.Consumable);
            builder.AddProduct(Coins_Vault, ProductType.Consumable);
            builder.AddProduct(Combo_Pack, ProductType.Consumable);
            // Double Coins is the only non-consumable, so the store may report it again on
            // restore. ProcessPurchase sets a flag for it rather than adding to a count.
            builder.AddProduct(Double_Coins, ProductType.NonConsumable);
            builder.AddProduct(Pro_Pack, ProductType.Consumable);
            builder.AddProduct(Keys_Case, ProductType.Consumable);
            builder.AddProduct(Keys_Bucket, ProductType.Consumable);
            builder.AddProduct(Keys_Heap, ProductType.Consumable);
            // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
            // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }


        /// <summary>
        /// OnInitialized assigns both references together, so checking both tests that single
        /// moment.
        /// </summary>
        private bool IsInitialized()
        {
            // Only say we are initialized if both the Purchasing references are set.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        //----------------------(Armour chest , chapm wallet ,coins chest, coins sack , coins bounty , coins den , coins vault , combo pack , pro pack)----------------------
        public void BuyArmourChest()
        {
            BuyProductID(Armour_Chest);
        }
        public void BuyChampWallet()
        {
            BuyProductID(Champ_Wallet);
        }
        public void BuyCoinsChest()
        {
            BuyProductID(Coins_Chest);
        }
        public void BuyCoinsSack()
        {
            BuyProductID(Coins_Sack);
        }
        public void BuyCoinsBounty()
        {
            BuyProductID(Coins_Bounty);
        }
        public void BuyCoinsDen()
        {
            BuyProductID(Coins_Den);
        }
        public void BuyCoinsVault()
        {
            BuyProductID(Coins_Vault);
        }
        public void BuyComboPack()
        {
            BuyProductID(Combo_Pack);
        }
        public void BuyDoubleCoins()
        {
            BuyProductID(Double_Coins);
        }
        public void BuyProPack()
        {
            BuyProductID(Pro_Pack);
        }
        public void BuyShieldCase()
        {
            BuyProductID(Keys_Case);
        }
        public void BuyShieldBucket()
        {
            BuyProductID(Keys_Bucket);
        }
        public void BuyShieldHeap()
        {
            BuyProductID(Keys_Heap);
        }

        /// <summary>
        /// Every failure path only logs and returns, with no change to the UI. The lookup yields
        /// null when the id was not configured for this store.
        /// </summary>
        void BuyProductID(string productId)
        {
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("OnInitialized: PASS");
            // Purchasing has succeeded initializing. Collect our Purchasing references.
            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;
            // Prices are filled only here, so after a failed initialization the labels keep "Buy".
            LocalPriceShow();
        }
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Nothing retries here, so BuyProductID keeps logging "Not initialized" until a later
            // InitializePurchasing call succeeds.
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {

            // Ordinal match, so ids must be equal exactly, including case. Each grant reads the
            // current PlayerPrefs value, which is 0 for a missing key, and writes back the sum.
            // For example, 1000 coins plus a Coins Sack gives 9000.
            if (String.Equals(args.purchasedProduct.definition.id, Armour_Chest, StringComparison.Ordinal))
            {
                Debug.Log("you just bought Armour chest");
                PlayerPrefs.SetInt("totalShields", PlayerPrefs.GetInt("totalShields") + 150);
                PlayerPrefs.SetInt("lifeJackets", PlayerPrefs.GetInt("lifeJackets") + 150);
               
                UpdatePurchases();
            }
            else if (String.Equals(args.purchasedProduct.definition.id, Champ_Wallet, StringComparison.Ordinal))
            {
                Debug.Log(" you just bought Champ wallet");
                PlayerPrefs.SetInt("totalCoins", PlayerPrefs.GetInt("totalCoins") + 100000);
                PlayerPrefs.SetInt("totalShields", PlayerPrefs.GetInt("totalShields") + 100);
                PlayerPrefs.SetInt("lifeJackets", PlayerPrefs.GetInt("lifeJackets") + 100);
                UpdatePurchases();
            }
            else if (String.Equals(args.purchasedProduct.definition.id, Coins_Chest, StringComparison.Ordinal))
            {
                Debug.Log(" you just bought coins chest");
                PlayerPrefs.SetInt("totalCoins", PlayerPrefs.GetInt("totalCoins") + 500000);
                UpdatePurchases();
            }
            else if (String.Equals(args.purchasedProduct.definition.id, Coins_Sack, StringComparison.Ordinal))
            {
                Debug.Log(" you just bought coins sack");
                PlayerPrefs.SetInt("totalCoins", PlayerPrefs.GetInt("totalCoins") + 8000);
                UpdatePurchases();
            }
            else if (String.Equals(args.purchasedProduct.definition.id, Coins_Bounty, StringComparison.Ordinal))
            {
                Debug.Log(" you just bought Coins Bounty");
                PlayerPrefs.SetInt("totalCoins", PlayerPrefs.GetInt("totalCoins") + 75000);
                UpdatePurchases();
            }
            else if (String.Equals(args.purchasedProduct.definition.id, Coins_Den, StringComparison.Ordinal))
            {
                Debug.Log(" you just bought Coins Den");
                PlayerPrefs.SetInt("totalCoins", PlayerPrefs.GetInt("totalCoins") + 150000);
                UpdatePurchases();
            }
            else if (String.Equals(args.purchasedProduct.definition.id, Coins_Vault, StringComparison.Ordinal))
            {
                Debug.Log(" you just bought Coins Vault");
                PlayerPrefs.SetInt("totalCoins", PlayerPrefs.GetInt("totalCoins") + 350000);
                UpdatePurchases();
            }
            else if (String.Equals(args.purchasedProduct.definition.id, Combo_Pack, StringComparison.Ordinal))
            {
                Debug.Log(" you just bought Combo Pack");
                PlayerPrefs.SetInt("totalCoins", PlayerPrefs.GetInt("totalCoins") + 5000);
                PlayerPrefs.SetInt("totalShields", PlayerPrefs.GetInt("totalShields") + 6);
                PlayerPrefs.SetInt("lifeJackets", PlayerPrefs.GetInt("lifeJackets") + 6);
                UpdatePurchases();
            }
            else if (String.Equals(args.purchasedProduct.definition.id, Double_Coins, StringComparison.Ordinal))
            {
                Debug.Log(" you just activated Double Coins");
                // The flag is set rather than incremented, so repeat deliveries leave the same
                // state. UpdatePurchases is not called, so this product shows no success panel.
                PlayerPrefs.SetInt("DCIAP", 1);
               
            }
            else if (String.Equals(args.purchasedProduct.definition.id, Pro_Pack, StringComparison.Ordinal))
            {
                Debug.Log(" you just bought Pro PaCK");
                PlayerPrefs.SetInt("totalCoins", PlayerPrefs.GetInt("totalCoins") + 40000);
                PlayerPrefs.SetInt("totalShields", PlayerPrefs.GetInt("totalShields") + 40);
                PlayerPrefs.SetInt("lifeJackets", PlayerPrefs.GetInt("lifeJackets") + 40);
                UpdatePurchases();
            }
            else if (String.Equals(args.purchasedProduct.definition.id, Keys_Case, StringComparison.Ordinal))
            {
                Debug.Log(" you just bought Life Jacket Case");
                PlayerPrefs.SetInt("lifeJackets", PlayerPrefs.GetInt("lifeJackets") + 30);
                UpdatePurchases();
            }
            else if (String.Equals(args.purchasedProduct.definition.id, Keys_Bucket, StringComparison.Ordinal))
            {
                Debug.Log(" you just bought Life Jacket Buckets");
                PlayerPrefs.SetInt("lifeJackets", PlayerPrefs.GetInt("lifeJackets") + 60);
                UpdatePurchases();
            }
            else if (String.Equals(args.purchasedProduct.definition.id, Keys_Heap, StringComparison.Ordinal))
            {
                Debug.Log(" you just bought Champ wallet");
                PlayerPrefs.SetInt("lifeJackets", PlayerPrefs.GetInt("lifeJackets") + 130);
                UpdatePurchases();
            }

            // Or ... an unknown product has been purchased by this user.
            else
            {
                // An unknown id still falls through to Complete, so the store treats it as
                // finished and does not deliver it again.
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            }
            // Return a flag indicating whether this product has completely been received, or if the application needs 
            // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
            // saving purchased products to the cloud, and when that save is delayed. 
            return PurchaseProcessingResult.Complete;
        }


        /// <summary>
        /// The log shows the store-specific id, which can differ from the general id used
        /// everywhere else in this class.
        /// </summary>
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
            // this reason with the user to guide their troubleshooting actions.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                product.definition.storeSpecificId, failureReason));
        }


        /// <summary>
        /// Refreshes the three balance labels from PlayerPrefs. It is called after every grant
        /// except Double Coins.
        /// </summary>
        void UpdatePurchases()
        {
            successPurchasePanel.SetActive(true);
            totalCoinsText.text= PlayerPrefs.GetInt("totalCoins").ToString();
            totalLifeJacketsText.text = PlayerPrefs.GetInt("lifeJackets").ToString();
            totalShieldsText.text = PlayerPrefs.GetInt("totalShields").ToString();
        }
        
    }
    

}
