/*
 * Reports whether a string parses as a decimal number.
 */
namespace BatchProcess.Core.Support
{
    public class MathHelper
    {
        public static bool IsNumber(string num)
        {
            decimal test;
            return decimal.TryParse(num, out test);
        }
    }
}
