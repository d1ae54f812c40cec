namespace Turbine
{
    /// <summary>
    /// Made by PreInit and held in the public Version field.
    /// </summary>
    public class VersionClass
	{
	}
}
