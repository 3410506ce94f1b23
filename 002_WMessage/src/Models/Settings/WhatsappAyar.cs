/*
 * Holds process-wide settings as static string properties that any code can read or overwrite at
 * any time. No instance exists, so every reader sees the last value assigned. Each property starts
 * as null until something assigns it. Nothing here synchronises access between threads.
 */
namespace WMessage.Models.Settings
{
    public static class WhatsappAyar
    {
        /// <summary>
        /// These numbered settings carry no meaning in this class, which only stores them, and
        /// their use lies with the code that reads them.
        /// </summary>
        public static string WhatsappAyar1 { get; set; }
        public static string WhatsappAyar2 { get; set; }
        public static string WhatsappAyar3 { get; set; }
        public static string WhatsappAyar4 { get; set; }
        public static string WhatsappAyar5 { get; set; }
        public static string WhatsappAyar6 { get; set; }
        public static string WhatsappAyar7 { get; set; }
        public static string WhatsappAyar8 { get; set; }
        public static string WhatsappAyar9 { get; set; }
        public static string WhatsappAyar10 { get; set; }
        public static string WhatsappAyar11 { get; set; }
        public static string WhatsappAyar12 { get; set; }
        public static string WhatsappAyar13 { get; set; }
        public static string WhatsappAyar14 { get; set; }

        public static string WhatsappAyar15 { get; set; }
        public static string WhatsappAyar16 { get; set; }
        public static string WhatsappAyar17 { get; set; }
        public static string WhatsappAyar18 { get; set; }
        public static string WhatsappAyar19 { get; set; }

        /// <summary>
        /// A separate numbered group, stored the same way as the settings above with no link
        /// between the two groups.
        /// </summary>
        public static string MesajAyari1 { get; set; }
        public static string MesajAyari2 { get; set; }
        public static string MesajAyari3 { get; set; }

        /// <summary>
        /// The names mark some of these values as XPath expressions and others as CSS selectors,
        /// but the class stores them as plain strings and checks neither format.
        /// </summary>
        public static string AttachButtonXPath { get; set; }
        public static string FileInputXPath { get; set; }
        public static string MediaUploadXPath { get; set; }
        public static string MediaUploadIconCss { get; set; }
        public static string MediaUploadCompletedXPath { get; set; }
        public static string SendButtonXPath { get; set; }
        public static string MessageSentIconCss { get; set; }
    }
}
