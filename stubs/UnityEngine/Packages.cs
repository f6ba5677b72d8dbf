// Stand-ins for the Unity packages that the game imports: the ads service (Monetization), the
// legacy Advertisements namespace and the store (Purchasing). No network: an ad is ready only
// where the host says so (Host.SetAdReady), a shown ad ends as the host says (Host.AdResult), and
// the store grants nothing; only the host's Host.Product builds a Product with a receipt, and a
// codeless IAPButton is answered paid only while the host says the store pays (Host.StorePays).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Monetization
{
    public enum ShowResult { Failed, Skipped, Finished }
    public delegate void ShowAdFinishCallback(ShowResult finishState);

    public class ShowAdCallbacks
    {
        public ShowAdFinishCallback finishCallback;
    }

    public class PlacementContent
    {
        internal PlacementContent(string placementId) { this.placementId = placementId; }
        public string placementId { get; }
        public bool ready => Monetization.IsReady(placementId);
    }

    public class ShowAdPlacementContent : PlacementContent
    {
        internal ShowAdPlacementContent(string placementId) : base(placementId) { }

        /// <summary>Ends at once with the host's result, or Failed when the ad is not ready.</summary>
        public void Show(ShowAdCallbacks showAdCallbacks)
        {
            Monetization.shown.Add(placementId);
            showAdCallbacks?.finishCallback?.Invoke(ready ? Monetization.result : ShowResult.Failed);
        }
    }

    public static class Monetization
    {
        internal static readonly HashSet<string> readyPlacements = new HashSet<string>();
        internal static readonly List<string> shown = new List<string>();
        internal static ShowResult result = ShowResult.Finished;

        public static bool isSupported => true;
        public static bool isInitialized { get; internal set; }
        public static void Initialize(string gameId, bool testMode) => isInitialized = true;
        public static bool IsReady(string placementId) => readyPlacements.Contains(placementId);
        public static PlacementContent GetPlacementContent(string placementId) => new ShowAdPlacementContent(placementId);
    }
}

namespace UnityEngine.Advertisements
{
    /// <summary>Only imported by the scripts; this type makes the namespace exist.</summary>
    public static class Advertisement { }
}

namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        internal ProductDefinition(string id) { this.id = id; }
        public string id { get; }
    }

    public class Product
    {
        internal Product(string id, bool hasReceipt) { definition = new ProductDefinition(id); this.hasReceipt = hasReceipt; }
        public ProductDefinition definition { get; }
        public bool hasReceipt { get; }
    }

    /// <summary>
    /// A codeless store button: a press of the Button on its object asks the store for productId.
    /// Unpaid, it answers onPurchaseFailed and grants nothing; while Host.StorePays, it answers
    /// onPurchaseComplete with a Product that has a receipt.
    /// </summary>
    public class IAPButton : MonoBehaviour
    {
        public string productId;
        public UnityEvent<Product> onPurchaseComplete = new UnityEvent<Product>();
        public UnityEvent<Product> onPurchaseFailed = new UnityEvent<Product>();

        void Awake() => GetComponent<Button>().onClick.AddListener(Purchase);

        void Purchase()
        {
            if (Host.StorePays) onPurchaseComplete.Invoke(new Product(productId, true));
            else onPurchaseFailed.Invoke(new Product(productId, false));
        }
    }
}
