// Stand-in for the Android in-app billing plugin's listener interface: the callbacks that the
// billing stand-in (AndroidInAppPurchases) makes to the game's purchase screen.
namespace GSSAndroidInApp
{
    public partial interface IinAppPurchaseEvents
    {
        /// <summary>A purchase of this product went through.</summary>
        void PurchaseSuccessful(string id);
        /// <summary>A restore found this product already paid for.</summary>
        void transactionSuccessfulEvent(string restoreID);
        /// <summary>A restore finished (after one transactionSuccessfulEvent per paid product).</summary>
        void RestoreSuccessful();
    }
}
