using System.Globalization;

namespace PRUtility
{
    public static class GeneralFunc
    {
        //The retailer number trimmed; true for a positive whole number, else false with the reason in err
        public static bool checkRetailerNumber(ref string retailerNumber, ref string err)
        {
            retailerNumber = (retailerNumber ?? "").Trim();
            long NUMBER;
            if (!long.TryParse(retailerNumber, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out NUMBER))
            {
                err = "Retailer number '" + retailerNumber + "' is not a whole number";
                return false;
            }
            if (NUMBER <= 0)
            {
                err = "Retailer number '" + retailerNumber + "' is not positive";
                return false;
            }
            return true;
        }
    }
}
