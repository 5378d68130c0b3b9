namespace BELNOLIO.License
{
    /// <summary>
    /// Programmets licens. Licensregistret nås inte, så ingen funktion är licensierad.
    /// </summary>
    public class ProductLicense
    {
        public bool GetFeatureAsBool(string feature)
        {
            return false;
        }
    }
}
