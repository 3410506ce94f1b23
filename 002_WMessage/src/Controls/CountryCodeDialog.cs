/*
 * Builds a MahApps custom dialog entirely in code that asks for a country code with one text box
 * and two buttons. Both buttons close the dialog through the parent window. The OK button first
 * copies the typed text into Result, and the cancel button sets Result to null. Result therefore
 * only means something after a button has been clicked.
 */
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Windows;
using System.Windows.Controls;

namespace WMessage.Controls
{
    public class CountryCodeDialog : CustomDialog
    {
        private TextBox _countryCodeTextBox;
        private string _result;
        /// <summary>
        /// Hiding goes through this window, so it should be the window the dialog was shown on.
        /// </summary>
        private readonly MetroWindow _parentWindow;

        /// <summary>
        /// Stays null until a button is clicked, and is null again after cancel.
        /// </summary>
        public string Result => _result;

        public CountryCodeDialog(MetroWindow parentWindow)
        {
            _parentWindow = parentWindow;

            Title = "Ülke Kodu";

            var stackPanel = new StackPanel { Margin = new Thickness(15) };

            var titleText = new TextBlock 
            { 
                Text = "Ülke Kodunu Giriniz",
                Margin = new Thickness(0, 0, 0, 10),
                FontSize = 14
            };

            _countryCodeTextBox = new TextBox 
            { 
                Margin = new Thickness(0, 0, 0, 15),
                Style = (Style)Application.Current.FindResource("MahApps.Styles.TextBox")
            };

            var buttonsPanel = new StackPanel 
            { 
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Right
            };

            var okButton = new Button 
            { 
                Content = "Tamam",
                Style = (Style)Application.Current.FindResource("MahApps.Styles.Button.Square.Accent"),
                Width = 80,
                Height = 35,
                Margin = new Thickness(0, 0, 10, 0)
            };
            okButton.Click += async (s, e) => 
            {
                // The text is stored untrimmed and unchecked, so an empty box yields an empty
                // string rather than null.
                _result = _countryCodeTextBox.Text;
                await DialogManager.HideMetroDialogAsync(_parentWindow, this);
            };

            var cancelButton = new Button 
            { 
                Content = "İptal",
                Style = (Style)Application.Current.FindResource("MahApps.Styles.Button.Square"),
                Width = 80,
                Height = 35
            };
            cancelButton.Click += async (s, e) => 
            {
                // Null is what marks a cancel, as distinct from an OK with an empty box.
                _result = null;
                await DialogManager.HideMetroDialogAsync(_parentWindow, this);
            };

            buttonsPanel.Children.Add(okButton);
            buttonsPanel.Children.Add(cancelButton);

            stackPanel.Children.Add(titleText);
            stackPanel.Children.Add(_countryCodeTextBox);
            stackPanel.Children.Add(buttonsPanel);

            Content = stackPanel;
        }
    }
}
