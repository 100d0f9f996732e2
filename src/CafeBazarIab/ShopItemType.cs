/*
 * Declares the two shop item kinds, inapp and subs, for the CafeBazarIab namespace.
 */
namespace CafeBazarIab
{
    public enum ShopItemType
    {
        inapp,
        subs
    };
}
