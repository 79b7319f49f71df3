using Obremex.CommonLib.App;
using System.Windows.Forms;

namespace Obremex.Framework.UI.WinForm
{
    public enum Selection
    {
        None,
        Abort,
    }

    public static class WinFormHelper
    {
        /// <summary>
        /// The text for FormName.key from the language file, else text.
        /// </summary>
        public static string s(Form form, string key, string text)
        {
            Config texts = MultiLanguage.texts();
            return texts == null ? text : texts.getStringValue(form.Name + "." + key, text);
        }
    }
}
