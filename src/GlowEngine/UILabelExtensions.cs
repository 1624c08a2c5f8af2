/*
 * Extension methods for NGUI labels. They set a label's text from LanguageManager's value for a
 * key, optionally filling one string.Format argument, and switch its font to the language font
 * only when that font is set.
 */
namespace GlowEngine
{
    /// <summary>
    /// Localized texts and fonts for NGUI labels.
    /// </summary>
    public static class UILabelExtensions
    {
        public static void SetLocalizedText(this UILabel label, string key)
        {
            label.text = LanguageManager.Instance.getValue(key);
        }

        public static void SetLocalizedText(this UILabel label, string key, object arg)
        {
            label.text = string.Format(LanguageManager.Instance.getValue(key), arg);
        }

        public static void SetLocalizationFont(this UILabel label)
        {
            if (LanguageManager.Instance.Font != null)
                label.font = LanguageManager.Instance.Font;
        }
    }
}
