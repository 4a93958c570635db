using System;
using System.Drawing.Text;
using System.Windows.Forms;
using DortaRio.Configuration;

namespace DortaRio.UI
{
    /// <summary>
    /// Static helpers that persist window and list layout under keys built from the form's full
    /// type name, so every instance of one form class shares a single stored layout.
    /// </summary>
    public class UIHelper
    {
        #region Private constructor

        /// <summary>
        /// Private so the class is used only through its static members.
        /// </summary>
        private UIHelper() { }

        #endregion

        #region SaveFormLocation

        /// <summary>
        /// Saves the current Position and size for a form to the user settings.
        /// </summary>
        /// <param name="formToStore">The form with the position and size you would like to save.</param>
        /// <param name="settings">The Settings Database.</param>
        public static void SaveFormLocation(Form formToStore, UserSettings settings)
        {
            // The full type name is the key prefix, so renaming or moving the form class orphans
            // its saved values.
            string formName = formToStore.GetType().FullName;
            // A minimized form's bounds are those of its icon, off screen, so its normal bounds are
            // written instead.
            System.Drawing.Rectangle bounds = formToStore.WindowState == FormWindowState.Minimized ? formToStore.RestoreBounds : formToStore.Bounds;

            settings.WriteSetting(formName + "_StartPosition_Top", bounds.Top.ToString());
            settings.WriteSetting(formName + "_StartPosition_Left", bounds.Left.ToString());
            settings.WriteSetting(formName + "_StartPosition_Height", bounds.Height.ToString());
            settings.WriteSetting(formName + "_StartPosition_Width", bounds.Width.ToString());
            // Bounds are written even when maximized, so they hold the maximized size rather than
            // the normal one.
            settings.WriteSetting(formName + "_StartPosition_Maximized", formToStore.WindowState == FormWindowState.Maximized ? "true" : "false");
        }

        /// <summary>
        /// Saves the current Position and size for a form to the user settings.
        /// </summary>
        /// <param name="formToStore">The form with the position and size you would like to save.</param>
        public static void SaveFormLocation(Form formToStore)
        {
            UserSettings settings = UserSettings.GetUserSettings();
            SaveFormLocation(formToStore, settings);
        }

        #endregion

        #region RestoreFormLocation

        /// <summary>
        /// Restores the last saved position and size for a form from the user settings.
        /// </summary>
        /// <param name="formToRestore">The form to restore the position and size to.</param>
        /// <param name="settings">The Settings Object.</param>
        public static void RestoreFormLocation(Form formToRestore, UserSettings settings)
        {
            string formName = formToRestore.GetType().FullName;

            // An empty string means the key was never written; the code relies on ReadSetting
            // returning empty rather than null.
            string values = settings.ReadSetting(formName + "_StartPosition_Maximized");
            if (values.Length > 0)
            {
                if (values == "true")
                {
                    formToRestore.WindowState = FormWindowState.Maximized;
                    // When maximized, the stored bounds are skipped, because they would be the
                    // maximized bounds anyway.
                    return;
                }
            }

            values = settings.ReadSetting(formName + "_StartPosition_Top");
            if (values.Length > 0)
            {
                // Convert.ToInt32 throws on a non-numeric stored value, and no check keeps the
                // restored window on a visible screen.
                formToRestore.Top = Convert.ToInt32(values);
            }

            values = settings.ReadSetting(formName + "_StartPosition_Left");
            if (values.Length > 0)
            {
                formToRestore.Left = Convert.ToInt32(values);
            }

            values = settings.ReadSetting(formName + "_StartPosition_Height");
            if (values.Length > 0)
            {
                formToRestore.Height = Convert.ToInt32(values);
            }

            values = settings.ReadSetting(formName + "_StartPosition_Width");
            if (values.Length > 0)
            {
                formToRestore.Width = Convert.ToInt32(values);
            }

        }

        /// <summary>
        /// Restores the last saved position and size for a form from the user settings.
        /// </summary>
        /// <param name="formToRestore">The form to restore the position and size to.</param>
        public static void RestoreFormLocation(Form formToRestore)
        {
            UserSettings settings = UserSettings.GetUserSettings();
            RestoreFormLocation(formToRestore, settings);
        }

        #endregion

        #region RestoreListViewColumnSettings

        /// <summary>
        /// Restores the user's layout of columns for a list.
        /// </summary>
        /// <param name="list">The ListView to restore the column layout to.</param>
        /// <param name="settings">The settings Database.</param>
        public static void RestoreListViewColumnSettings(ListView list, UserSettings settings)
        {
            // FindForm returns null for a list that is not yet on a form, so this must run after
            // the list is parented.
            string formType = list.FindForm().GetType().FullName;
            string listName = formType + "_" + list.Name;

            foreach (ColumnHeader header in list.Columns)
            {
                // Widths are keyed by column index, so reordering or inserting columns applies old
                // widths to different headers.
                string columnWidth = settings.ReadSetting(string.Format("{0}_Column_{1}_Width", listName, header.Index));

                if (columnWidth.Length != 0)
                {
                    header.Width = Convert.ToInt32(columnWidth);
                }

            }

        }

        #endregion

        #region SaveListViewColumnSettings

        /// <summary>
        /// Saves the widths of the columns to the settings.
        /// </summary>
        /// <param name="list">The ListView to capture the layout of.</param>
        /// <param name="settings">The Settings Database.</param>
        public static void SaveListViewColumnSettings(ListView list, UserSettings settings)
        {
            // The key must match the restore side exactly, as form type, list name and column
            // index.
            string formType = list.FindForm().GetType().FullName;
            string listName = formType + "_" + list.Name;

            foreach (ColumnHeader header in list.Columns)
            {
                settings.WriteSetting(string.Format("{0}_Column_{1}_Width", listName, header.Index), header.Width.ToString());
            }
        }

        #endregion

    }

}
