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

    // Ready once initialized; a shown ad always finishes.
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

        // A query: prints nothing.
        public static bool IsReady(string placementId)
        {
            return initialized;
        }

        // Prints the request; the ad then plays to its end and options.resultCallback gets Finished at the
        // end of the current frame (as a real ad answers after it was shown, not inside Show).
        public static void Show(string placementId, ShowOptions options)
        {
            Console.Out.WriteLine("[Ads] Show " + placementId);
            Action<ShowResult> callback = options.resultCallback;
            if (!tickerAdded)
            {
                tickerAdded = true;
                Engine.AddTicker(RunPending);
            }
            pending.Add(() => callback(ShowResult.Finished));
        }

        private static void RunPending()
        {
            Action[] calls = pending.ToArray();
            pending.Clear();
            foreach (Action call in calls) call();
        }
    }
}

// The phone's share sheet.
public class NativeShare
{
    private string subject, title, text, file;

    public NativeShare SetSubject(string subject)
    {
        this.subject = subject;
        return this;
    }

    public NativeShare SetTitle(string title)
    {
        this.title = title;
        return this;
    }

    public NativeShare SetText(string text)
    {
        this.text = text;
        return this;
    }

    public NativeShare AddFile(string filePath)
    {
        file = filePath;
        return this;
    }

    public void Share()
    {
        Console.Out.WriteLine("[Share] Share title=" + title + " subject=" + subject + " text=" + text + " file=" + file);
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }

    // Signs in as the machine's user.
    internal sealed class LocalUser : ILocalUser
    {
        public string userName { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            userName = Environment.UserName;
            Console.Out.WriteLine("[Social] Authenticate " + userName + ": signed in");
            callback(true);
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
            callback(true);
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

    // The app store's billing. No payment ever goes through: every purchase answers unpaid.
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

        // Decides whether a purchase of this product id is paid: always unpaid, unless test code replaces it.
        public static Func<string, bool> PaymentApproval = id => false;

        public static void Initialize(string[] productIds)
        {
            Console.Out.WriteLine("[Store] Initialize " + string.Join(" ", productIds));
        }

        // The product of that id, or null for an id the store doesn't sell.
        public static Product GetProduct(string id)
        {
            foreach (Product p in catalogue)
                if (p.id == id) return p;
            return null;
        }

        // Answers through onResult: paid → (true, null); unpaid → (false, "unpaid").
        public static void Purchase(string productId, Action<bool, string> onResult)
        {
            bool paid = PaymentApproval(productId);
            Console.Out.WriteLine("[Store] Purchase " + productId + ": " + (paid ? "paid" : "unpaid"));
            if (paid)
            {
                if (!GetProduct(productId).consumable && !ownedNonConsumables.Contains(productId)) ownedNonConsumables.Add(productId);
                onResult(true, null);
            }
            else
            {
                onResult(false, "unpaid");
            }
        }

        // Succeeds with the non-consumables bought in this run (none unless a purchase was paid).
        public static void RestorePurchases(Action<bool, string[]> onResult)
        {
            string[] ids = ownedNonConsumables.ToArray();
            Console.Out.WriteLine("[Store] RestorePurchases: " + (ids.Length == 0 ? "nothing to restore" : string.Join(" ", ids)));
            onResult(true, ids);
        }
    }
}
