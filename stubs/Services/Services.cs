// Stand-ins for the outside services (analytics, ads, share sheet, sign-in and leaderboard, app store billing), written for this project: each prints one line "[Service] what" on stdout for each thing asked of it.
using System;
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name)
        {
            Console.Out.WriteLine("[Analytics] LogEvent " + name);
        }

        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            Console.Out.WriteLine("[Analytics] LogEvent " + name + " " + parameterName + "=" + parameterValue);
        }

        public static void SetCurrentScreen(string screenName, string screenClass)
        {
            Console.Out.WriteLine("[Analytics] SetCurrentScreen " + screenName + " class=" + screenClass);
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    /// <summary>Ready once initialized; a shown ad always finishes.</summary>
    public static class Advertisement
    {
        private static bool initialized;
        private static readonly List<Action> pending = new List<Action>();
        private static bool tickerAdded;

        public static void Initialize(string gameId, bool testMode)
        {
            Console.Out.WriteLine("[Ads] Initialize " + gameId + " testMode=" + (testMode ? "true" : "false"));
            initialized = true;
        }

        /// <summary>A query: prints nothing.</summary>
        public static bool IsReady(string placementId)
        {
            return initialized;
        }

        /// <summary>
        /// Prints the request; the ad then plays to its end and options.resultCallback gets Finished once Show has
        /// returned, at the end of the current frame (as a real ad answers after it was shown, not inside Show).
        /// </summary>
        public static void Show(string placementId, ShowOptions options)
        {
            Console.Out.WriteLine("[Ads] Show " + placementId);
            Action<ShowResult> callback = options == null ? null : options.resultCallback;
            if (callback == null) return;
            if (!tickerAdded)
            {
                tickerAdded = true;
                Engine.AddTicker(RunPending);
            }
            pending.Add(() => callback(ShowResult.Finished));
        }

        private static void RunPending()
        {
            if (pending.Count == 0) return;
            Action[] calls = pending.ToArray();
            pending.Clear();
            foreach (Action call in calls) call();
        }
    }
}

/// <summary>The phone's share sheet.</summary>
public class NativeShare
{
    private string subject = "";
    private string title = "";
    private string text = "";
    private readonly List<string> files = new List<string>();

    public NativeShare SetSubject(string subject)
    {
        this.subject = subject ?? "";
        return this;
    }

    public NativeShare SetTitle(string title)
    {
        this.title = title ?? "";
        return this;
    }

    public NativeShare SetText(string text)
    {
        this.text = text ?? "";
        return this;
    }

    public NativeShare AddFile(string filePath)
    {
        if (filePath != null) files.Add(filePath);
        return this;
    }

    public void Share()
    {
        Console.Out.WriteLine("[Share] Share title=" + title + " subject=" + subject + " text=" + text + " file=" + string.Join(",", files));
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string userName { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    /// <summary>Signs in as the machine's user.</summary>
    internal sealed class LocalUser : ILocalUser
    {
        private string name = "";
        private bool signedIn;

        public string userName { get { return name; } }

        public bool authenticated { get { return signedIn; } }

        public void Authenticate(Action<bool> callback)
        {
            name = Environment.UserName;
            signedIn = true;
            Console.Out.WriteLine("[Social] Authenticate " + name + ": signed in");
            if (callback != null) callback(true);
        }
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        private static readonly LocalUser user = new LocalUser();

        public static ILocalUser localUser
        {
            get { return user; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.Out.WriteLine("[Social] ReportScore " + score + " to " + board);
            if (callback != null) callback(true);
        }
    }
}

namespace Stores
{
    public class Product
    {
        public Product(string id, string localizedPriceString, bool consumable)
        {
            this.id = id;
            this.localizedPriceString = localizedPriceString;
            this.consumable = consumable;
        }

        public string id { get; }
        public string localizedPriceString { get; }
        public bool consumable { get; }
    }

    /// <summary>The app store's billing. No payment ever goes through: every purchase answers unpaid.</summary>
    public static class AppStore
    {
        // The store console's product configuration.
        private static readonly Product[] catalogue =
        {
            new Product("gemspack", "$0.99", true),
            new Product("doubler", "$1.99", false),
            new Product("adremoval", "$2.99", false)
        };

        private static readonly List<string> ownedNonConsumables = new List<string>();

        /// <summary>
        /// Decides whether a purchase of this product id is paid. The store stand-in always answers unpaid;
        /// only test code may replace this (to play a paid purchase). Nothing else can make a purchase paid.
        /// </summary>
        public static Func<string, bool> PaymentApproval = id => false;

        public static void Initialize(string[] productIds)
        {
            Console.Out.WriteLine("[Store] Initialize " + (productIds == null ? "" : string.Join(" ", productIds)));
        }

        /// <summary>The product of that id, or null for an id the store doesn't sell.</summary>
        public static Product GetProduct(string id)
        {
            foreach (Product p in catalogue)
                if (p.id == id) return p;
            return null;
        }

        /// <summary>Answers through onResult: paid → (true, null); unpaid → (false, "unpaid").</summary>
        public static void Purchase(string productId, Action<bool, string> onResult)
        {
            Product product = GetProduct(productId);
            if (product == null)
            {
                Console.Out.WriteLine("[Store] Purchase " + productId + ": unknown product");
                if (onResult != null) onResult(false, "unknown product");
                return;
            }

            Func<string, bool> approval = PaymentApproval;
            bool paid = approval != null && approval(productId);
            Console.Out.WriteLine("[Store] Purchase " + productId + ": " + (paid ? "paid" : "unpaid"));
            if (paid)
            {
                if (!product.consumable && !ownedNonConsumables.Contains(productId)) ownedNonConsumables.Add(productId);
                if (onResult != null) onResult(true, null);
            }
            else
            {
                if (onResult != null) onResult(false, "unpaid");
            }
        }

        /// <summary>Succeeds with the non-consumables bought in this run (none unless a purchase was paid).</summary>
        public static void RestorePurchases(Action<bool, string[]> onResult)
        {
            string[] ids = ownedNonConsumables.ToArray();
            Console.Out.WriteLine("[Store] RestorePurchases: " + (ids.Length == 0 ? "nothing to restore" : string.Join(" ", ids)));
            if (onResult != null) onResult(true, ids);
        }
    }
}
