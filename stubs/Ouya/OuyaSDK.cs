// Stand-in for the OUYA SDK: listeners and a store that never takes payment (billing and sign-in are not rebuilt).
using System;
using System.Collections.Generic;

/// <summary>
/// Requests are answered the way the console's service answers them, later: OuyaGameObject's
/// Update delivers the queued answers. A purchase is never paid, receipts are empty and the gamer
/// is not signed in.
/// </summary>
public class OuyaSDK
{
    public enum OuyaPlayer { none, player1, player2 }

    public enum KeyEnum
    {
        BUTTON_O, BUTTON_U, BUTTON_Y, BUTTON_A, BUTTON_LB, BUTTON_RB, BUTTON_LT, BUTTON_RT, BUTTON_SYSTEM,
        BUTTON_DPAD_UP, BUTTON_DPAD_DOWN, BUTTON_DPAD_LEFT, BUTTON_DPAD_RIGHT,
        AXIS_LSTICK_X, AXIS_LSTICK_Y, AXIS_RSTICK_X, AXIS_RSTICK_Y
    }

    public class Purchasable { public string productId; }
    public class Product { public string identifier; }
    public class Receipt { public string identifier; }

    public interface IMenuButtonUpListener { }
    public interface IMenuAppearingListener { }
    public interface IPauseListener { }
    public interface IResumeListener { }

    public interface IFetchGamerInfoListener
    {
        void OuyaFetchGamerInfoOnFailure(int errorCode, string errorMessage);
    }

    public interface IPurchaseListener
    {
        void OuyaPurchaseOnFailure(int errorCode, string errorMessage);
    }

    public interface IGetProductsListener { }

    public interface IGetReceiptsListener
    {
        void OuyaGetReceiptsOnSuccess(List<Receipt> receipts);
    }

    static class Listeners<T>
    {
        internal static readonly List<T> All = new List<T>();
    }

    static readonly Queue<Action> answers = new Queue<Action>();

    public static void registerMenuButtonUpListener(IMenuButtonUpListener l) { Listeners<IMenuButtonUpListener>.All.Add(l); }
    public static void unregisterMenuButtonUpListener(IMenuButtonUpListener l) { Listeners<IMenuButtonUpListener>.All.Remove(l); }
    public static void registerMenuAppearingListener(IMenuAppearingListener l) { Listeners<IMenuAppearingListener>.All.Add(l); }
    public static void unregisterMenuAppearingListener(IMenuAppearingListener l) { Listeners<IMenuAppearingListener>.All.Remove(l); }
    public static void registerPauseListener(IPauseListener l) { Listeners<IPauseListener>.All.Add(l); }
    public static void unregisterPauseListener(IPauseListener l) { Listeners<IPauseListener>.All.Remove(l); }
    public static void registerResumeListener(IResumeListener l) { Listeners<IResumeListener>.All.Add(l); }
    public static void unregisterResumeListener(IResumeListener l) { Listeners<IResumeListener>.All.Remove(l); }
    public static void registerFetchGamerInfoListener(IFetchGamerInfoListener l) { Listeners<IFetchGamerInfoListener>.All.Add(l); }
    public static void unregisterFetchGamerInfoListener(IFetchGamerInfoListener l) { Listeners<IFetchGamerInfoListener>.All.Remove(l); }
    public static void registerPurchaseListener(IPurchaseListener l) { Listeners<IPurchaseListener>.All.Add(l); }
    public static void unregisterPurchaseListener(IPurchaseListener l) { Listeners<IPurchaseListener>.All.Remove(l); }
    public static void registerGetProductsListener(IGetProductsListener l) { Listeners<IGetProductsListener>.All.Add(l); }
    public static void unregisterGetProductsListener(IGetProductsListener l) { Listeners<IGetProductsListener>.All.Remove(l); }
    public static void registerGetReceiptsListener(IGetReceiptsListener l) { Listeners<IGetReceiptsListener>.All.Add(l); }
    public static void unregisterGetReceiptsListener(IGetReceiptsListener l) { Listeners<IGetReceiptsListener>.All.Remove(l); }

    /// <summary>No receipts: nothing was ever bought here.</summary>
    public static void requestReceiptList()
    {
        Answer<IGetReceiptsListener>(l => l.OuyaGetReceiptsOnSuccess(new List<Receipt>()));
    }

    /// <summary>The store is not rebuilt, so a purchase always fails unpaid.</summary>
    public static void requestPurchase(Purchasable purchasable)
    {
        Answer<IPurchaseListener>(l => l.OuyaPurchaseOnFailure(-1, "No store available: " + purchasable.productId + " was not bought"));
    }

    /// <summary>There is no sign-in, so no gamer info.</summary>
    public static void fetchGamerInfo()
    {
        Answer<IFetchGamerInfoListener>(l => l.OuyaFetchGamerInfoOnFailure(-1, "Not signed in"));
    }

    static void Answer<T>(Action<T> call)
    {
        answers.Enqueue(() =>
        {
            foreach (T l in Listeners<T>.All.ToArray()) call(l);
        });
    }

    /// <summary>Delivers the answers queued so far (OuyaGameObject calls this each frame).</summary>
    internal static void DeliverAnswers()
    {
        for (int n = answers.Count; n > 0; n--) answers.Dequeue()();
    }
}
