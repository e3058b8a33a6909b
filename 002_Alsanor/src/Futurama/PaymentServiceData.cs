/*
 * Holds one settable ShopBundle reference for a purchase, with no other state or logic.
 */
namespace Alsanor.Futurama
{
    public class PaymentServiceData
    {
        public PaymentServiceData()
        { }

        public ShopBundle bundleToPurchase { get; set; }
    }
}
