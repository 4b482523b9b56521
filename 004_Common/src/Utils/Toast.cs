namespace Common.Utils
{
    public class Toast
    {
        /// <summary>
        /// Shows the message for two seconds; the ToastWindow shows and closes itself.
        /// </summary>
        public static void Show(string message)
        {
            new ToastWindow(message, 2);
        }
    }
}
