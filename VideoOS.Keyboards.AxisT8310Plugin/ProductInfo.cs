/// <summary>
/// Product, identifier and display-name strings as compile-time constants.
/// </summary>
public abstract class ProductInfo : ProductInfoBase
{
    public const string Product = "Northwind AxisT8310 keyboard plugin";

    public const string ProductID = "AxisT8310Keyboard";

    public const string ProductName = "Axis T8310 Keyboard";
}
