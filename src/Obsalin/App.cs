/*
 * Application-wide parts: the forms that follow a change of language, the current texts, and the
 * debug output.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Obsalin.LocantoAt
{
    /// <summary>
    /// Both types are shared by the whole process through static members. App keeps one list of
    /// forms and sends messages to the debug output. CT holds the current texts, which start out in
    /// English.
    /// </summary>
    public static class App
    {
        /// <summary>
        /// The list reference is readonly, but its contents can change, and nothing here removes
        /// entries; a form added stays referenced until its owner removes it.
        /// </summary>
        public static readonly List<Form> TranslateForms = new List<Form>();

        public static void Debug(string message, string title)
        {
            // Debug.WriteLine is compiled only in DEBUG builds, and it prints the title as a
            // category before the message.
            System.Diagnostics.Debug.WriteLine(message, title);
        }
    }

    public class CT
    {
        /// <summary>
        /// Replacing Current swaps every text at once. A control that copied a text earlier, such
        /// as the Options button, keeps the old text.
        /// </summary>
        public static CT Current { get; set; } = new CT();

        public string Options { get; set; } = "Options";
        public string Filters { get; set; } = "Filters";
        public string Login { get; set; } = "Login";
        public string Username { get; set; } = "Username";
        public string Password { get; set; } = "Password";
        public string IsSaveOnlyHasPhone { get; set; } = "Save only leads with a phone";
        public string Interval { get; set; } = "Interval";
        public string GetList { get; set; } = "Get list";
        public string GetDetail { get; set; } = "Get detail";
        public string NextPage { get; set; } = "Next page";
        public string Seconds { get; set; } = "seconds";
        public string FilterBlockedUrls { get; set; } = "Blocked URLs (comma or line separated)";
        public string ResetDefault { get; set; } = "Reset default";
        public string PhoneInitial { get; set; } = "phone initial";
    }
}
