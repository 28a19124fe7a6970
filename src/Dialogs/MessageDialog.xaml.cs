using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Utils.Properties;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxDefaultButton = System.Windows.Forms.MessageBoxDefaultButton;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

namespace Utils.Dialogs
{
    public partial class MessageDialog : Window, IDisposable
    {
        /// <summary>
        /// Drives which buttons ActiveButtons holds; set once in the constructor.
        /// </summary>
        private MessageBoxButtons Buttons { get; set; }
        private MessageBoxDefaultButton DefaultButton { get; set; }
        private Button[] ActiveButtons { get; set; }
        private DialogResult SelectedResult { get; set; }

        /// <summary>
        /// Construct the dialog window
        /// </summary>
        /// <param name="text">Text of message box</param>
        /// <param name="caption">Message box caption</param>
        /// <param name="buttons">Buttons to be shown</param>
        /// <param name="icon">Icon to be shown</param>
        /// <param name="details">Information for more details</param>
        /// <param name="defaultButton">Default button of this message box</param>
        public MessageDialog(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, string details = null, MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
        {
            InitializeComponent();
            Buttons = buttons;
            Title = caption;
            DefaultButton = defaultButton;

            // The array order defines Button1, Button2 and Button3 for DefaultButton. For example,
            // YesNoCancel gives Yes = 0, No = 1, Cancel = 2. All buttons start Collapsed in XAML,
            // so only these appear.
            ActiveButtons = Buttons == MessageBoxButtons.OK ? new Button[] { OK } :
                Buttons == MessageBoxButtons.OKCancel ? new Button[] { OK, Cancel } :
                Buttons == MessageBoxButtons.AbortRetryIgnore ? new Button[] { Abort, Retry, Ignore } :
                Buttons == MessageBoxButtons.YesNoCancel ? new Button[] { Yes, No, Cancel } :
                Buttons == MessageBoxButtons.YesNo ? new Button[] { Yes, No } :
                Buttons == MessageBoxButtons.RetryCancel ? new Button[] { Retry, Cancel } : new Button[0];

            foreach (Button item in ActiveButtons)
            {
                item.Visibility = Visibility.Visible;
                // Every shown button shares one handler, which reads the result from the button's
                // Tag.
                item.Click += Button_Click;
            }

            // Button1 maps to index 0, Button2 to 1, and anything else to 2. The chosen default
            // therefore needs at least that many buttons in the set, or indexing fails.
            ActiveButtons[DefaultButton == MessageBoxDefaultButton.Button1 ? 0 :
                DefaultButton == MessageBoxDefaultButton.Button2 ? 1 : 2].IsDefault = true;

            // Icons are looked up in window resources keyed by the MessageBoxIcon value. A missing
            // key leaves the image empty rather than failing.
            var source = Resources[icon] as BitmapImage;
            if (source != null)
                Image.Source = source;

            Text.Text = text;

            // The details toggle appears only for non-empty details. Null and empty strings are
            // treated alike.
            if (!string.IsNullOrEmpty(details))
            {
                ToggleButton.Visibility = Visibility.Visible;
                Details.Text = details;
            }
            else
            {
                // Hidden, not Collapsed, so the toggle still reserves its space and the button row
                // keeps its layout.
                ToggleButton.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Dispose this message dialog
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Show message box with a specified message
        /// </summary>
        /// <param name="text">Text for message box</param>
        /// <returns>The DialogResult</returns>
        public static DialogResult Show(string text)
        {
            return Show(text, string.Empty);
        }

        /// <summary>
        /// Show message box with specified content and caption
        /// </summary>
        /// <param name="text">Text for message box</param>
        /// <param name="caption">Caption for message box</param>
        /// <returns>The DialogResult</returns>
        public static DialogResult Show(string text, string caption)
        {
            return Show(text, caption, MessageBoxButtons.OK);
        }

        /// <summary>
        /// Show message box with specified content and caption, and the buttons shown
        /// </summary>
        /// <param name="text">Text for message box</param>
        /// <param name="caption">Caption for message box</param>
        /// <param name="buttons">Buttons to be shown</param>
        /// <returns>The DialogResult</returns>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            return Show(text, caption, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, null);
        }

        /// <summary>
        /// Show the details of message box
        /// </summary>
        /// <param name="text">Text of message box</param>
        /// <param name="caption">Title of message box</param>
        /// <param name="defaultButton">Default button of message box</param>
        /// <param name="buttons">Buttons to be shown</param>
        /// <param name="details">Details of message box</param>
        /// <param name="icon">Icon to be shown</param>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon,
            MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1, string details = null)
        {
            // Returned whenever the window closes without a true DialogResult, such as from the
            // title bar.
            var result = System.Windows.Forms.DialogResult.None;
            using (var dialog = new MessageDialog(text, caption, buttons, icon, details, defaultButton))
            {
                var dialogResult = dialog.ShowDialog();
                // ShowDialog yields a nullable bool. Only a true value, set by Button_Click,
                // carries the pressed button's result out.
                if (dialogResult != null && (bool)dialogResult)
                    return dialog.SelectedResult;
            }

            return result;
        }

        /// <summary>
        /// Show the message box with specified content, caption and image
        /// </summary>
        /// <param name="text">Text for message box</param>
        /// <param name="caption">Caption for message box</param>
        /// <param name="buttons">Buttons to be shown</param>
        /// <param name="icon">Icon to be shown</param>
        /// <param name="details">More information</param>
        /// <returns>The DialogResult</returns>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, string details)
        {
            return Show(text, caption, buttons, icon, MessageBoxDefaultButton.Button1, details);
        }

        /// <summary>
        /// Show message box
        /// </summary>
        /// <param name="e">Exception for showing</param>
        /// <param name="text">Text to be shown</param>
        /// <returns>The result of dialog</returns>
        public static DialogResult Show(Exception e, string text = null)
        {
            // The message line follows the caller's text, or the generic unhandled-exception text
            // when none is given. The full exception string, with stack trace, goes into the
            // expandable details.
            return Show(text != null ? string.Format("{0}\n{1}", text, e.Message) : string.Format("{0}\n{1}", Resource.UnhandledException, e.Message), Resource.Error,
                MessageBoxButtons.OK, MessageBoxIcon.Error, e.ToString().Trim());
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (sender != null && sender is Button)
            {
                // The Tag holds a Windows Forms DialogResult set in XAML, so the cast depends on
                // every wired button having one.
                SelectedResult = (DialogResult)((Button)sender).Tag;
                // Setting the WPF DialogResult to true closes the modal window and makes
                // ShowDialog return true.
                DialogResult = true;
            }
        }

        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
        }
    }

    /// <summary>
    /// Maps a bool to Visible or Collapsed for the details panel bound to the toggle's IsChecked.
    /// </summary>
    internal class VisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType == typeof(Visibility))
            {
                if (value is bool)
                {
                    // Collapsed, so the unchecked details panel takes no space and SizeToContent
                    // shrinks the window.
                    return (bool)value ? Visibility.Visible : Visibility.Collapsed;
                }
            }
            // Any non-Visibility target or non-bool value throws, including a null IsChecked.
            throw new NotSupportedException();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The binding is one-way only; converting back is not supported.
            throw new NotSupportedException();
        }
    }
}
