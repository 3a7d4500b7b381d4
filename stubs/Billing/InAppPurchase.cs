// Stand-in for the billing plug-in's product record, which EventsManager passes on.
namespace InAppPurchase
{
    public class IAPProduct
    {
    }
}
