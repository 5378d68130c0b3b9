namespace BELNOLIO.License
{
    /// <summary>
    /// The program's licence. The licence registry is not reached, so no feature is licensed.
    /// </summary>
    public class ProductLicense
    {
        public bool GetFeatureAsBool(string feature)
        {
            return false;
        }
    }
}
