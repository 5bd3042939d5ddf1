/*
 * A subclass that adds no members; its constructor only runs the base class's parameterless
 * constructor.
 */
namespace Jalmevik.Forest.Tools.ShopExchange
{
    public class ShopExchange_xyt : ShopExchange_sx
    {
        public ShopExchange_xyt()
            : base()
        {
        }
    }
}
