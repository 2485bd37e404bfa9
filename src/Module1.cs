/*
 * Turns a string into text by XORing each character with an integer key, returning null when the
 * call comes from a different assembly.
 */
using System.Reflection;
using System.Text;

internal class Module1
{
    public static string SERT(string text, int key)
    {
        if (Assembly.GetExecutingAssembly().FullName == Assembly.GetCallingAssembly().FullName)
        {
            StringBuilder builder = new StringBuilder();
            for (int index = 0; index < text.Length; index++)
            {
                // The cast to char keeps only the low 16 bits of the XOR result.
                builder.Append((char)(text[index] ^ key));
            }
            return builder.ToString();
        }

        return null;
    }
}
