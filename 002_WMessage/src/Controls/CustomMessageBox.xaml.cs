/*
 * Shows a styled WPF dialog in place of the standard message box. A constructor sets the title and
 * text, fills the brush properties from a theme, picks an icon, shows one group of buttons and
 * sizes the window from the text. Because DataContext is the window itself, the markup can read
 * those brushes. Each button handler stores its own answer in DialogResult and closes the window.
 * An optional one-shot timer closes the dialog from a thread-pool thread through the UI
 * dispatcher, and OnClosed disposes it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MahApps.Metro.IconPacks;
using System.Threading;

namespace WMessage.Controls
{
    public partial class CustomMessageBox
    {
        /// <summary>
        /// One-shot timer behind the auto-close feature; null until a timeout is set, and reset to
        /// null again in OnClosed.
        /// </summary>
        private System.Threading.Timer _autoCloseTimer;
        /// <summary>
        /// Delay before auto-close; a null value means the dialog stays open until the user
        /// answers.
        /// </summary>
        private TimeSpan? _autoCloseTimeout;
        
        /// <summary>
        /// Backing store for the answer the caller reads after the dialog closes; it stays None if
        /// the window is closed with no button.
        /// </summary>
        private DialogResult _result = WMessage.Controls.DialogResult.None;
        
        /// <summary>
        /// Answer recorded when the timer closes the dialog; only the auto-close constructor sets
        /// it, so setting AutoCloseTimeout directly leaves it at None.
        /// </summary>
        private DialogResult _autoCloseResult = WMessage.Controls.DialogResult.None;

        /// <summary>
        /// Hides the base window's bool? DialogResult with a richer answer, while still setting the
        /// base value so a modal caller's ShowDialog sees a result.
        /// </summary>
        public DialogResult DialogResult
        {
            get => _result;
            private set
            {
                _result = value;
                // Before the window is loaded and visible, only the field is written, so a result
                // assigned early never touches the base window property.
                if (IsLoaded && IsVisible)
                {
                    // None maps to false and every other answer maps to true; for example No or
                    // Cancel still make ShowDialog return true, so callers must check this
                    // property for the specific button.
                    base.DialogResult = value != DialogResult.None;
                }
            }
        }

        /// <summary>
        /// Each value names the group of buttons that SetupButtons makes visible, in the order
        /// shown.
        /// </summary>
        public enum MessageBoxButtons
        {
            OK,
            OKCancel,
            YesNo,
            YesNoCancel,
            RetryAbortIgnore,
            SelectedRowsAllRowsRowCancel,
        }
        
        /// <summary>
        /// Chooses the glyph in SetupIcon; None hides the icon area entirely and Custom takes
        /// CustomIconKind.
        /// </summary>
        public enum MessageBoxIcon
        {
            None,
            Information,
            Question,
            Warning,
            Error,
            Success,
            Custom
        }
        
        /// <summary>
        /// Each value is a fixed palette applied by SetTheme; Custom currently gets the same values
        /// as Light.
        /// </summary>
        public enum MessageBoxTheme
        {
            Light,
            Dark,
            WhatsApp,
            Danger,
            Success,
            Info,
            Custom
        }
        
        // Proprietà per personalizzazione
        public SolidColorBrush AccentColor { get; set; }
        /// <summary>
        /// These and AccentColor are plain auto-properties that SetTheme overwrites as a group, so
        /// a value assigned before a constructor's SetTheme call would be replaced.
        /// </summary>
        public SolidColorBrush BackgroundColor { get; set; }
        public SolidColorBrush TitleColor { get; set; }
        public SolidColorBrush ButtonColor { get; set; }
        public SolidColorBrush ButtonHoverColor { get; set; }
        public SolidColorBrush ButtonPressedColor { get; set; }
        public SolidColorBrush TextColor { get; set; }
        public SolidColorBrush IconColor { get; set; }
        public SolidColorBrush IconBackgroundColor { get; set; }

        /// <summary>
        /// Setting a value restarts the timer at once, so the countdown runs from this assignment,
        /// not from when the dialog appears; setting null stores null but does not stop a timer
        /// already running.
        /// </summary>
        public TimeSpan? AutoCloseTimeout
        {
            get => _autoCloseTimeout;
            set
            {
                _autoCloseTimeout = value;
                if (_autoCloseTimeout.HasValue)
                {
                    StartAutoCloseTimer();
                }
            }
        }

        /// <summary>
        /// The initializer runs for each instance, so every dialog gets its own shadow object that
        /// can be changed without affecting other dialogs.
        /// </summary>
        public System.Windows.Media.Effects.DropShadowEffect WindowEffect { get; set; } = new System.Windows.Media.Effects.DropShadowEffect
        {
            Color = Colors.Black,
            Direction = 315,
            ShadowDepth = 5,
            Opacity = 0.3,
            BlurRadius = 10
        };
        
        /// <summary>
        /// Read only when SetupIcon runs with MessageBoxIcon.Custom inside a constructor; changing
        /// it afterwards does not change the shown icon.
        /// </summary>
        public PackIconMaterialKind CustomIconKind { get; set; } = PackIconMaterialKind.Information;

        /// <summary>
        /// Applies only the Light palette; icon, buttons and size stay as the markup defines them.
        /// </summary>
        public CustomMessageBox()
        {
            InitializeComponent();
            DataContext = this;
            SetDefaultTheme(MessageBoxTheme.Light);
        }

        /// <summary>
        /// The order matters: title and text are set first because AdjustSizeToContent measures
        /// MessageText.Text.
        /// </summary>
        public CustomMessageBox(string title, string message, MessageBoxIcon icon = MessageBoxIcon.Information, 
                               MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxTheme theme = MessageBoxTheme.Light)
        {
            InitializeComponent();
            DataContext = this;
            
            Title = title;
            MessageText.Text = message;
            
            SetTheme(theme);
            SetupIcon(icon);
            SetupButtons(buttons);
            AdjustSizeToContent();
        }

        /// <summary>
        /// Always uses the Light theme; the extra parameters only set up auto-close, and
        /// autoCloseResult is ignored when no timeout is given.
        /// </summary>
        public CustomMessageBox(string title, string message, 
                               MessageBoxIcon icon = MessageBoxIcon.None, 
                               MessageBoxButtons buttons = MessageBoxButtons.OK,
                               TimeSpan? autoCloseTimeout = null,
                               DialogResult autoCloseResult = DialogResult.None)
        {
            InitializeComponent();
            DataContext = this;
            
            Title = title;
            MessageText.Text = message;
            
            // Imposta un tema predefinito
            SetTheme(MessageBoxTheme.Light);
            SetupIcon(icon);
            SetupButtons(buttons);
            AdjustSizeToContent();
            
            // Configura il timer di chiusura automatica se specificato
            if (autoCloseTimeout.HasValue)
            {
                // The result field is set before the timer starts so the callback can never read a
                // stale None.
                _autoCloseTimeout = autoCloseTimeout;
                _autoCloseResult = autoCloseResult;
                StartAutoCloseTimer();
            }
        }

        /// <summary>
        /// Collapsing all ten buttons first means only the group chosen below stays visible; an
        /// unknown value leaves none shown.
        /// </summary>
        private void SetupButtons(MessageBoxButtons buttons)
        {
            // Nascondi tutti i pulsanti prima
            OKButton.Visibility = Visibility.Collapsed;
            YesButton.Visibility = Visibility.Collapsed;
            NoButton.Visibility = Visibility.Collapsed;
            CancelButton.Visibility = Visibility.Collapsed;
            RetryButton.Visibility = Visibility.Collapsed;
            AbortButton.Visibility = Visibility.Collapsed;
            IgnoreButton.Visibility = Visibility.Collapsed;
            SelectedRowsButton.Visibility = Visibility.Collapsed;
            AllRowsButton.Visibility = Visibility.Collapsed;
            RowCancelButton.Visibility = Visibility.Collapsed;
            
            // Mostra solo quelli richiesti
            switch (buttons)
            {
                case MessageBoxButtons.OK:
                    OKButton.Visibility = Visibility.Visible;
                    break;
                    
                case MessageBoxButtons.OKCancel:
                    OKButton.Visibility = Visibility.Visible;
                    CancelButton.Visibility = Visibility.Visible;
                    break;
                    
                case MessageBoxButtons.YesNo:
                    YesButton.Visibility = Visibility.Visible;
                    NoButton.Visibility = Visibility.Visible;
                    break;
                    
                case MessageBoxButtons.YesNoCancel:
                    YesButton.Visibility = Visibility.Visible;
                    NoButton.Visibility = Visibility.Visible;
                    CancelButton.Visibility = Visibility.Visible;
                    break;
                    
                case MessageBoxButtons.RetryAbortIgnore:
                    RetryButton.Visibility = Visibility.Visible;
                    AbortButton.Visibility = Visibility.Visible;
                    IgnoreButton.Visibility = Visibility.Visible;
                    break;
                    
                case MessageBoxButtons.SelectedRowsAllRowsRowCancel:
                    SelectedRowsButton.Visibility = Visibility.Visible;
                    AllRowsButton.Visibility = Visibility.Visible;
                    RowCancelButton.Visibility = Visibility.Visible;
                    break;
            }
        }
        
        /// <summary>
        /// Only None touches IconContainer, so other values rely on it being visible as the markup
        /// defines it.
        /// </summary>
        private void SetupIcon(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.None:
                    IconContainer.Visibility = Visibility.Collapsed;
                    break;
                    
                case MessageBoxIcon.Information:
                    MessageIcon.Kind = PackIconMaterialKind.Information;
                    break;
                    
                case MessageBoxIcon.Question:
                    MessageIcon.Kind = PackIconMaterialKind.HelpCircle;
                    break;
                    
                case MessageBoxIcon.Warning:
                    MessageIcon.Kind = PackIconMaterialKind.Alert;
                    break;
                    
                case MessageBoxIcon.Error:
                    MessageIcon.Kind = PackIconMaterialKind.CloseCircle;
                    break;
                    
                case MessageBoxIcon.Success:
                    MessageIcon.Kind = PackIconMaterialKind.CheckCircle;
                    break;
                    
                case MessageBoxIcon.Custom:
                    MessageIcon.Kind = CustomIconKind;
                    break;
            }
        }
        
        /// <summary>
        /// Only forwards to SetTheme; it does not touch _result or any other state.
        /// </summary>
        private void SetDefaultTheme(MessageBoxTheme theme)
        {
            // Imposta il tema predefinito senza cambiare il risultato
            SetTheme(theme);
        }
        
        /// <summary>
        /// Replaces all nine brushes with new instances for the chosen theme; a value not listed
        /// leaves the current brushes as they were.
        /// </summary>
        private void SetTheme(MessageBoxTheme theme)
        {
            switch (theme)
            {
                case MessageBoxTheme.Light:
                    AccentColor = new SolidColorBrush(Color.FromRgb(25, 118, 210));
                    BackgroundColor = new SolidColorBrush(Colors.White);
                    TitleColor = new SolidColorBrush(Colors.White);
                    ButtonColor = new SolidColorBrush(Color.FromRgb(25, 118, 210));
                    ButtonHoverColor = new SolidColorBrush(Color.FromRgb(13, 71, 161));
                    ButtonPressedColor = new SolidColorBrush(Color.FromRgb(0, 96, 182));
                    TextColor = new SolidColorBrush(Color.FromRgb(51, 51, 51));
                    IconColor = new SolidColorBrush(Colors.White);
                    IconBackgroundColor = new SolidColorBrush(Color.FromRgb(25, 118, 210));
                    break;
                    
                case MessageBoxTheme.Dark:
                    AccentColor = new SolidColorBrush(Color.FromRgb(66, 66, 66));
                    BackgroundColor = new SolidColorBrush(Color.FromRgb(33, 33, 33));
                    TitleColor = new SolidColorBrush(Colors.White);
                    ButtonColor = new SolidColorBrush(Color.FromRgb(66, 66, 66));
                    ButtonHoverColor = new SolidColorBrush(Color.FromRgb(97, 97, 97));
                    ButtonPressedColor = new SolidColorBrush(Color.FromRgb(33, 33, 33));
                    TextColor = new SolidColorBrush(Colors.White);
                    IconColor = new SolidColorBrush(Colors.White);
                    IconBackgroundColor = new SolidColorBrush(Color.FromRgb(66, 66, 66));
                    break;
                    
                case MessageBoxTheme.WhatsApp:
                    AccentColor = new SolidColorBrush(Color.FromRgb(37, 211, 102));
                    BackgroundColor = new SolidColorBrush(Colors.White);
                    TitleColor = new SolidColorBrush(Colors.White);
                    ButtonColor = new SolidColorBrush(Color.FromRgb(37, 211, 102));
                    ButtonHoverColor = new SolidColorBrush(Color.FromRgb(18, 140, 126));
                    ButtonPressedColor = new SolidColorBrush(Color.FromRgb(7, 94, 84));
                    TextColor = new SolidColorBrush(Color.FromRgb(51, 51, 51));
                    IconColor = new SolidColorBrush(Colors.White);
                    IconBackgroundColor = new SolidColorBrush(Color.FromRgb(37, 211, 102));
                    break;
                    
                case MessageBoxTheme.Danger:
                    AccentColor = new SolidColorBrush(Color.FromRgb(244, 67, 54));
                    BackgroundColor = new SolidColorBrush(Colors.White);
                    TitleColor = new SolidColorBrush(Colors.White);
                    ButtonColor = new SolidColorBrush(Color.FromRgb(244, 67, 54));
                    ButtonHoverColor = new SolidColorBrush(Color.FromRgb(211, 47, 47));
                    ButtonPressedColor = new SolidColorBrush(Color.FromRgb(198, 40, 40));
                    TextColor = new SolidColorBrush(Color.FromRgb(51, 51, 51));
                    IconColor = new SolidColorBrush(Colors.White);
                    IconBackgroundColor = new SolidColorBrush(Color.FromRgb(244, 67, 54));
                    break;
                    
                case MessageBoxTheme.Success:
                    AccentColor = new SolidColorBrush(Color.FromRgb(76, 175, 80));
                    BackgroundColor = new SolidColorBrush(Colors.White);
                    TitleColor = new SolidColorBrush(Colors.White);
                    ButtonColor = new SolidColorBrush(Color.FromRgb(76, 175, 80));
                    ButtonHoverColor = new SolidColorBrush(Color.FromRgb(56, 142, 60));
                    ButtonPressedColor = new SolidColorBrush(Color.FromRgb(46, 125, 50));
                    TextColor = new SolidColorBrush(Color.FromRgb(51, 51, 51));
                    IconColor = new SolidColorBrush(Colors.White);
                    IconBackgroundColor = new SolidColorBrush(Color.FromRgb(76, 175, 80));
                    break;
                    
                case MessageBoxTheme.Info:
                    AccentColor = new SolidColorBrush(Color.FromRgb(3, 169, 244));
                    BackgroundColor = new SolidColorBrush(Colors.White);
                    TitleColor = new SolidColorBrush(Colors.White);
                    ButtonColor = new SolidColorBrush(Color.FromRgb(3, 169, 244));
                    ButtonHoverColor = new SolidColorBrush(Color.FromRgb(2, 136, 209));
                    ButtonPressedColor = new SolidColorBrush(Color.FromRgb(1, 87, 155));
                    TextColor = new SolidColorBrush(Color.FromRgb(51, 51, 51));
                    IconColor = new SolidColorBrush(Colors.White);
                    IconBackgroundColor = new SolidColorBrush(Color.FromRgb(3, 169, 244));
                    break;
                    
                case MessageBoxTheme.Custom:
                    AccentColor = new SolidColorBrush(Color.FromRgb(25, 118, 210));
                    BackgroundColor = new SolidColorBrush(Colors.White);
                    TitleColor = new SolidColorBrush(Colors.White);
                    ButtonColor = new SolidColorBrush(Color.FromRgb(25, 118, 210));
                    ButtonHoverColor = new SolidColorBrush(Color.FromRgb(13, 71, 161));
                    ButtonPressedColor = new SolidColorBrush(Color.FromRgb(0, 96, 182));
                    TextColor = new SolidColorBrush(Color.FromRgb(51, 51, 51));
                    IconColor = new SolidColorBrush(Colors.White);
                    IconBackgroundColor = new SolidColorBrush(Color.FromRgb(25, 118, 210));
                    break;
            }
        }
        
        /// <summary>
        /// Width steps by character count: above 300 gives 550, 151 to 300 gives 450, and 300 or
        /// fewer gives 380, so a 200-character message gets 450.
        /// </summary>
        private void AdjustSizeToContent()
        {
            // Aggiusta la larghezza in base alla quantità di testo
            if (MessageText.Text.Length > 300)
            {
                Width = 550;
            }
            else if (MessageText.Text.Length > 150)
            {
                Width = 450;
            }
            else
            {
                Width = 380;
            }
            
            // Calcola l'altezza necessaria (stima)
            int lines = MessageText.Text.Split('\n').Length;
            // Allows 200 for title, icon and buttons plus 20 per line; counting only explicit line
            // breaks, a three-line message gives 260, and an empty one still counts as one line,
            // giving 220. Wrapped long lines are not counted.
            int estimatedHeight = 200 + (lines * 20);
            
            // Clamps the estimate to the window's MinHeight and MaxHeight, checking the minimum
            // first.
            if (estimatedHeight < MinHeight)
                Height = MinHeight;
            else if (estimatedHeight > MaxHeight)
                Height = MaxHeight;
            else
                Height = estimatedHeight;
        }

        #region Event Handlers

        /// <summary>
        /// Does nothing when no timeout is stored, so it is safe to call unconditionally.
        /// </summary>
        private void StartAutoCloseTimer()
        {
            if (_autoCloseTimeout.HasValue)
            {
                // Disposing the previous timer first means setting the timeout again restarts the
                // countdown instead of leaving two timers that would both close the window.
                _autoCloseTimer?.Dispose();
                // An infinite period makes the timer fire once; its callback runs on a thread-pool
                // thread, not the UI thread.
                _autoCloseTimer = new System.Threading.Timer(
                    OnAutoCloseTimerElapsed,
                    null,
                    _autoCloseTimeout.Value,
                    System.Threading.Timeout.InfiniteTimeSpan);
            }
        }

        /// <summary>
        /// Runs off the UI thread, so every window member is touched only inside the dispatcher
        /// call; Invoke blocks the timer thread until the close is done.
        /// </summary>
        private void OnAutoCloseTimerElapsed(object state)
        {
            // Run on UI thread
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Set the data result and close the window
                if (IsLoaded && IsVisible)
                {
                    // The result is only applied while the window is shown, and the setter also
                    // pushes it to the base DialogResult; if the timer fires before the dialog
                    // appears, the window just closes with None.
                    DialogResult = _autoCloseResult;
                }
                Close();
            });
        }

        /// <summary>
        /// Disposing here stops a pending timer when the user answers first, so a later callback
        /// cannot try to close a window that is already closed.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            _autoCloseTimer?.Dispose();
            _autoCloseTimer = null;
        }
        
        /// <summary>
        /// Lets the custom title area drag the window; the left-button check matters because
        /// DragMove requires the left button to be down.
        /// </summary>
        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                DragMove();
        }
        
        /// <summary>
        /// With the base DialogResult never set, a modal caller's ShowDialog returns false here.
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Closing without an answer leaves the result at None.
            Close();
        }
        
        /// <summary>
        /// Like the other answer handlers, it sets the result before Close so it is stored before
        /// closing begins and the caller reads it after ShowDialog returns.
        /// </summary>
        private void RowCancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = WMessage.Controls.DialogResult.RowCancel;
            Close();
        }
        
        /// <summary>
        /// Paired with CancelButton in the OKCancel group and shown alone in the OK group.
        /// </summary>
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = WMessage.Controls.DialogResult.OK;
            Close();
        }
        
        /// <summary>
        /// Shared by the OKCancel and YesNoCancel groups, so the result alone does not reveal which
        /// group was shown.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = WMessage.Controls.DialogResult.Cancel;
            Close();
        }
        
        /// <summary>
        /// Shown only by the YesNo and YesNoCancel groups.
        /// </summary>
        private void YesButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = WMessage.Controls.DialogResult.Yes;
            Close();
        }
        
        /// <summary>
        /// Like every button except close, this still maps to true in the base DialogResult.
        /// </summary>
        private void NoButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = WMessage.Controls.DialogResult.No;
            Close();
        }
        
        /// <summary>
        /// Part of the RetryAbortIgnore group, together with the next two handlers.
        /// </summary>
        private void RetryButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = WMessage.Controls.DialogResult.Retry;
            Close();
        }
        
        private void AbortButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = WMessage.Controls.DialogResult.Abort;
            Close();
        }
        
        private void IgnoreButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = WMessage.Controls.DialogResult.Ignore;
            Close();
        }

        /// <summary>
        /// Part of the SelectedRowsAllRowsRowCancel group, whose cancel button sets RowCancel
        /// rather than Cancel.
        /// </summary>
        private void SelectedRowsButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = WMessage.Controls.DialogResult.SelectedRows;
            Close();
        }

        /// <summary>
        /// Last answer of the row group; like the others it closes the window right after storing
        /// its result.
        /// </summary>
        private void AllRowsButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = WMessage.Controls.DialogResult.AllRows;
            Close();
        }
        #endregion
    }
}
