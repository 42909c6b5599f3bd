/*
 * Abstract holder of the product's identifying strings on top of ProductInfoBase; its protected
 * constructor leaves instantiation to derived types.
 */
using VideoOS.Keyboards.KeyboardPluginBase;

public abstract class ProductInfo : ProductInfoBase
{
	public const string Product = "Northwind Panasonic WV-CU950 Keyboard";
	public const string ProductID = "PanasonicWVCU950Keyboard";
	public const string ProductName = "Panasonic WV-CU950 Keyboard";

	protected ProductInfo() { }
}
