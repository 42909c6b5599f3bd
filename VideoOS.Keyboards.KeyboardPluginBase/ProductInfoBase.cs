/// <summary>
/// Holds fixed product identity and version strings as compile-time constants. The abstract class
/// has no instance members, so callers read the values directly through the type name.
/// </summary>
public abstract class ProductInfoBase
{
    public const string Company = "Northwind Vision Ltd";
    public const string Copyright = "Copyright © 2000-2012 Northwind Vision Ltd. All rights reserved";
    public const string Manufacturer = "Northwind";
    public const string Trademark = "";

    public const string Major = "4";
    public const string Minor = "1";
    public const string Build = "0";
    public const string BuildDate = "";
    public const string Revision = "0";
    public const string ProductVersion = "4.1.0.0";

    public const string CommunicationVersion = "4.1";
}
