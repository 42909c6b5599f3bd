/// <summary>
/// Holds the fixed product strings; the configuration reports ProductID and ProductName from these
/// constants.
/// </summary>
public abstract class ProductInfo : ProductInfoBase
{	
	public const string Product = "Contoso Bosch Intuikey keyboard plugin";
	public const string ProductID = "BoschIntuikeyKeyboard";
	public const string ProductName = "Bosch Intuikey Keyboard";

	protected ProductInfo()
	{				
	} 
}
