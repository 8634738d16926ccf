// Stand-in for ICSharpCode.Core.MessageService: here only the product name the program shows.
namespace ICSharpCode.Core
{
    /// <summary>
    /// Message settings of the add-in core.
    /// </summary>
    public static class MessageService
    {
        static string productName = "";

        /// <summary>
        /// The product name shown in message titles.
        /// </summary>
        public static string ProductName
        {
            get { return productName; }
            set { productName = value ?? ""; }
        }
    }
}
