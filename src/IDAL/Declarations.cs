/*
 * Shared constants; CODE_PAGE.SHIFT_JIS holds Windows code page 932 for Shift JIS encoding.
 */
namespace IDAL
{
    public static class Declarations
    {
        public static class CODE_PAGE
        {
            public const int SHIFT_JIS = 932;
        }
    }
}
