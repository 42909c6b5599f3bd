using VideoOS.Keyboards.KeyboardPluginBase;

/// <summary>
/// This class contains product specific (static) information
/// </summary>
public abstract class ProductInfo : ProductInfoBase
{
    /// <summary>
    /// The name of this product implementation
    /// </summary>
    public const string Product = "Contoso PelcoKBD300A keyboard plugin";
    
    /// <summary>
    /// The id of this product
    /// </summary>
    public const string ProductID = "PelcoKBD300AKeyboard";
    
    /// <summary>
    /// The user friendly name of this product
    /// </summary>
    public const string ProductName = "PelcoKBD300A Keyboard";
}
