/*
 * Lists the three kinds of product the virtual store distinguishes.
 */
namespace Muneris.VirtualStore
{
	public enum ProductType 
	{
		Consumable,
		NonConsumable,
		Subscription
	}
}
