// Stand-in for PlasticGui.PlasticLocalization of the host program's GUI assembly: the English
// text of each name the library uses.
using System.Collections.Generic;

namespace PlasticGui
{
    public static class PlasticLocalization
    {
        public enum Name
        {
            ButtonOk,
            ButtonCancel,
            ButtonYes,
            ButtonNo,
            DialogDontAskAgain,
            EditorFontSelectFont,
            SelectFontToUse,
            ChooseFontExplanation,
            RestoreDefaultFont,
            DialogPreview,
            DisableAllHelp,
            NameColumn
        }

        public static string GetString(Name name)
        {
            return mTexts[name];
        }

        static readonly Dictionary<Name, string> mTexts = new Dictionary<Name, string>
        {
            { Name.ButtonOk, "OK" },
            { Name.ButtonCancel, "Cancel" },
            { Name.ButtonYes, "Yes" },
            { Name.ButtonNo, "No" },
            { Name.DialogDontAskAgain, "Don't ask me again" },
            { Name.EditorFontSelectFont, "Select font" },
            { Name.SelectFontToUse, "Select the font to use" },
            { Name.ChooseFontExplanation, "The font is used in the text editors." },
            { Name.RestoreDefaultFont, "Restore default font" },
            { Name.DialogPreview, "The quick brown fox jumps over the lazy dog" },
            { Name.DisableAllHelp, "Disable all help" },
            { Name.NameColumn, "Name" }
        };
    }
}
