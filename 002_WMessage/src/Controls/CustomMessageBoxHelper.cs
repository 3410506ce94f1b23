/*
 * Builds a CustomMessageBox with a fixed or caller-chosen icon, button set and theme, applies any
 * extra brushes, button captions or owner window, then shows it modally and returns its
 * DialogResult. Each method creates its own box and the class holds no fields, so calls share no
 * state. Every method follows the same order: construct, customize, set Owner, call ShowDialog,
 * then read DialogResult. ShowDialog blocks until the box closes, so any customization placed
 * after it would never be seen. The auto-close variants use a constructor overload that takes a
 * timeout and a result to report in place of a theme.
 */
using System;
using System.Windows;
using System.Windows.Media;
using MahApps.Metro.IconPacks;

namespace WMessage.Controls
{
    public static class CustomMessageBoxHelper
    {
        /// <summary>
        /// Information icon with a single OK button on the Info theme. The owner is attached before
        /// showing, and the result is read once the dialog has closed.
        /// </summary>
        public static DialogResult ShowInfo(Window owner, string title, string message)
        {
            var messageBox = new CustomMessageBox(
                title,
                message,
                CustomMessageBox.MessageBoxIcon.Information,
                CustomMessageBox.MessageBoxButtons.OK,
                CustomMessageBox.MessageBoxTheme.Info);

            // Owner is assigned without any check here and in every other method except ShowError,
            // which attaches the owner only when it is non-null and loaded.
            messageBox.Owner = owner;
            // ShowDialog does not return until the box is closed, so the DialogResult read on the
            // next line is the final outcome rather than a value taken while the box is still
            // open.
            messageBox.ShowDialog();
            return messageBox.DialogResult;
        }

        /// <summary>
        /// Yes/No buttons on the Light theme. The caller tells the two answers apart only through
        /// the returned DialogResult.
        /// </summary>
        public static DialogResult ShowQuestion(Window owner, string title, string message)
        {
            var messageBox = new CustomMessageBox(
                title,
                message,
                CustomMessageBox.MessageBoxIcon.Question,
                CustomMessageBox.MessageBoxButtons.YesNo,
                CustomMessageBox.MessageBoxTheme.Light);

            messageBox.Owner = owner;
            messageBox.ShowDialog();
            return messageBox.DialogResult;
        }

        /// <summary>
        /// Pairs the Warning icon with the Danger theme, the same theme that ShowError and
        /// ShowRetry use.
        /// </summary>
        public static DialogResult ShowWarning(Window owner, string title, string message)
        {
            var messageBox = new CustomMessageBox(    
                title,
                message,
                CustomMessageBox.MessageBoxIcon.Warning,
                CustomMessageBox.MessageBoxButtons.OK,
                CustomMessageBox.MessageBoxTheme.Danger);

            messageBox.Owner = owner;
            messageBox.ShowDialog();
            return messageBox.DialogResult;
        }

        /// <summary>
        /// Differs from the other non-timed methods in two ways: the box is centered on the screen
        /// rather than relative to an owner, and the owner is attached conditionally.
        /// </summary>
        public static DialogResult ShowError(Window owner, string title, string message)
        {
            var messageBox = new CustomMessageBox(
                title,
                message,
                CustomMessageBox.MessageBoxIcon.Error,
                CustomMessageBox.MessageBoxButtons.OK,
                CustomMessageBox.MessageBoxTheme.Danger)
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };

            // Sadece owner geçerliyse atama yap
            if (owner != null && owner.IsLoaded)
            {
                // Reached only when owner is non-null and IsLoaded is true, so a null, closed or
                // not-yet-loaded window is never made the owner. In those cases the box opens
                // without an owner.
                messageBox.Owner = owner;
            }

            messageBox.ShowDialog();
            return messageBox.DialogResult;
        }

        /// <summary>
        /// Başarı mesajı gösterir.
        /// </summary>
        public static DialogResult ShowSuccess(Window owner, string title, string message)
        {
            // Success icon paired with the Success theme, with a single OK button.
            var messageBox = new CustomMessageBox(
                title,
                message,
                CustomMessageBox.MessageBoxIcon.Success,
                CustomMessageBox.MessageBoxButtons.OK,
                CustomMessageBox.MessageBoxTheme.Success);

            messageBox.Owner = owner;
            messageBox.ShowDialog();
            return messageBox.DialogResult;
        }

        /// <summary>
        /// Onay iletişim kutusu gösterir.
        /// </summary>
        public static DialogResult ShowConfirmation(Window owner, string title, string message)
        {
            // Same icon and theme as ShowQuestion but with a third Cancel button, so callers must
            // handle three possible results instead of two.
            var messageBox = new CustomMessageBox(
                title,
                message,
                CustomMessageBox.MessageBoxIcon.Question,
                CustomMessageBox.MessageBoxButtons.YesNoCancel,
                CustomMessageBox.MessageBoxTheme.Light);

            messageBox.Owner = owner;
            messageBox.ShowDialog();
            return messageBox.DialogResult;
        }

        /// <summary>
        /// Yeniden deneme iletişim kutusu gösterir.
        /// </summary>
        public static DialogResult ShowRetry(Window owner, string title, string message)
        {
            // Three outcomes, Retry, Abort and Ignore, shown with a warning icon on the Danger
            // theme.
            var messageBox = new CustomMessageBox(
                title,
                message,
                CustomMessageBox.MessageBoxIcon.Warning,
                CustomMessageBox.MessageBoxButtons.RetryAbortIgnore,
                CustomMessageBox.MessageBoxTheme.Danger);

            messageBox.Owner = owner;
            messageBox.ShowDialog();
            return messageBox.DialogResult;
        }

        /// <summary>
        /// WhatsApp temalı özel olarak renklendirilmiş bir mesaj kutusu gösterir.
        /// </summary>
        public static DialogResult ShowWhatsApp(Window owner, string title, string message, 
            CustomMessageBox.MessageBoxIcon icon = CustomMessageBox.MessageBoxIcon.Information, 
            CustomMessageBox.MessageBoxButtons buttons = CustomMessageBox.MessageBoxButtons.OK)
        {
            // Only the theme is fixed here. Icon and buttons default to Information and OK, so
            // this theme can be reused with any icon and button set.
            var messageBox = new CustomMessageBox(
                title,
                message,
                icon,
                buttons,
                CustomMessageBox.MessageBoxTheme.WhatsApp);

            messageBox.Owner = owner;
            messageBox.ShowDialog();
            return messageBox.DialogResult;
        }
        
        /// <summary>
        /// Özelleştirilmiş bir mesaj kutusu gösterir. Tüm renkleri özelleştirilebilir.
        /// </summary>
        public static DialogResult ShowCustom(Window owner, string title, string message,
            CustomMessageBox.MessageBoxIcon icon = CustomMessageBox.MessageBoxIcon.Information, 
            CustomMessageBox.MessageBoxButtons buttons = CustomMessageBox.MessageBoxButtons.OK,
            Color accentColor = new Color(),
            Color backgroundColor = new Color(),
            Color textColor = new Color(),
            Color iconColor = new Color())
        {
            // Starts from the Custom theme, then each color the caller supplies overrides the
            // matching brush on the box before it is shown.
            var messageBox = new CustomMessageBox(
                title,
                message,
                icon,
                buttons,
                CustomMessageBox.MessageBoxTheme.Custom);
            
            // Vurgu rengini ayarla (düğme ve vurgu öğeleri)
            if (accentColor != new Color())
            {
                // A default Color is transparent black with all four channels at zero, and it
                // doubles as the "not given" marker. A color equal to it is therefore skipped
                // rather than applied. A single accent feeds three brushes: accent, button and
                // icon background.
                messageBox.AccentColor = new SolidColorBrush(accentColor);
                messageBox.ButtonColor = new SolidColorBrush(accentColor);
                messageBox.IconBackgroundColor = new SolidColorBrush(accentColor);
                
                // Hover rengini ayarla
                Color hoverColor = Color.FromRgb(
                    (byte)(accentColor.R > 30 ? accentColor.R - 30 : 0),
                    (byte)(accentColor.G > 30 ? accentColor.G - 30 : 0),
                    (byte)(accentColor.B > 30 ? accentColor.B - 30 : 0));
                
                // Pressed rengini ayarla
                Color pressedColor = Color.FromRgb(
                    (byte)(accentColor.R > 50 ? accentColor.R - 50 : 0),
                    (byte)(accentColor.G > 50 ? accentColor.G - 50 : 0),
                    (byte)(accentColor.B > 50 ? accentColor.B - 50 : 0));
                
                // Hover and pressed shades darken each RGB channel by 30 and 50, clamped at 0. For
                // example, accent (200, 20, 100) gives hover (170, 0, 70) and pressed (150, 0,
                // 50). Color.FromRgb sets alpha to 255, so both shades are opaque even when the
                // accent is translucent.
                messageBox.ButtonHoverColor = new SolidColorBrush(hoverColor);
                messageBox.ButtonPressedColor = new SolidColorBrush(pressedColor);
            }
            
            // Arka plan rengini ayarla
            if (backgroundColor != new Color())
            {
                // Background, text and icon colors are applied independently of each other and of
                // the accent, so any one of them can be given alone.
                messageBox.BackgroundColor = new SolidColorBrush(backgroundColor);
            }
            
            // Metin rengini ayarla
            if (textColor != new Color())
            {
                messageBox.TextColor = new SolidColorBrush(textColor);
            }
            
            // İkon rengini ayarla
            if (iconColor != new Color())
            {
                messageBox.IconColor = new SolidColorBrush(iconColor);
            }
            
            // All brush changes above must happen before ShowDialog, which blocks until the box
            // has closed.
            messageBox.Owner = owner;
            messageBox.ShowDialog();
            return messageBox.DialogResult;
        }

        /// <summary>
        /// CustomIcon özelliği olan bir mesaj kutusu gösterir.
        /// </summary>
        public static DialogResult ShowWithCustomIcon(Window owner, string title, string message, 
            PackIconMaterialKind iconKind,
            CustomMessageBox.MessageBoxButtons buttons = CustomMessageBox.MessageBoxButtons.OK,
            CustomMessageBox.MessageBoxTheme theme = CustomMessageBox.MessageBoxTheme.Light)
        {
            // The icon is forced to MessageBoxIcon.Custom, and the caller's PackIconMaterialKind
            // is handed to CustomIconKind after construction. The theme argument still decides the
            // colors.
            var messageBox = new CustomMessageBox(
                title,
                message,
                CustomMessageBox.MessageBoxIcon.Custom,
                buttons,
                theme);

            // Set before ShowDialog, so the glyph is already in place when the box first appears.
            messageBox.CustomIconKind = iconKind;
            
            messageBox.Owner = owner;
            messageBox.ShowDialog();
            return messageBox.DialogResult;
        }

        /// <summary>
        /// Seçili Satır, Tüm Satırlar ve İptal seçenekleri olan özel Row Selection dialog gösterir.
        /// </summary>
        public static DialogResult ShowRowSelection(Window owner, string title, string message, 
            // Önce renk parametreleri (mantıklı sıralama)
            Color seciliSatirButtonColor,      // ⭐ Seçili Satır buton rengi (zorunlu)
            Color tumSatirlarButtonColor,      // ⭐ Tüm Satırlar buton rengi (zorunlu)
            Color cancelButtonColor,           // ⭐ İptal buton rengi (zorunlu)
            // Opsiyonel metin parametreleri  
            string seciliSatirText = "Seçili Satır",
            string tumSatirlarText = "Tüm Satırlar",
            string cancelText = "İptal",
            // Opsiyonel kalanlar
            Color? backgroundColor = null,
            Color? textColor = null)
        {
            // Uses the dedicated SelectedRowsAllRowsRowCancel button set with the Custom theme. It
            // then restyles that set's three buttons directly through SelectedRowsButton,
            // AllRowsButton and RowCancelButton instead of through the theme brushes.
            var messageBox = new CustomMessageBox(
                title,
                message,
                CustomMessageBox.MessageBoxIcon.Question,
                CustomMessageBox.MessageBoxButtons.SelectedRowsAllRowsRowCancel,
                CustomMessageBox.MessageBoxTheme.Custom);
                
            // Mesaj metnini kalın yap (diğer butonlar gibi)
            var messageText = messageBox.FindName("MessageText") as System.Windows.Controls.TextBlock;
            // FindName returns null when the box has no element named MessageText. In that case
            // the bold style is skipped and the message keeps its normal weight.
            if (messageText != null)
            {
                messageText.FontWeight = FontWeights.Bold;
            }
                
            // Buton renklerini ayarla
            messageBox.SelectedRowsButton.Background = new SolidColorBrush(seciliSatirButtonColor);
            // Content replaces each button caption with the caller's text. Because the three texts
            // have defaults, only the three button colors are required arguments.
            messageBox.SelectedRowsButton.Content = seciliSatirText;
            
            messageBox.AllRowsButton.Background = new SolidColorBrush(tumSatirlarButtonColor);
            messageBox.AllRowsButton.Content = tumSatirlarText;
            
            messageBox.RowCancelButton.Background = new SolidColorBrush(cancelButtonColor);
            messageBox.RowCancelButton.Content = cancelText;
            
            // Opsiyonel olanlar
            if (backgroundColor.HasValue)
                messageBox.BackgroundColor = new SolidColorBrush(backgroundColor.Value);
                
            // Unlike ShowCustom, the optional colors here are nullable. Null means "not given", so
            // any real color, including transparent black, is applied.
            if (textColor.HasValue)
                messageBox.TextColor = new SolidColorBrush(textColor.Value);
            
            messageBox.Owner = owner;
            messageBox.ShowDialog();
            return messageBox.DialogResult;
        }

        /// <summary>
        /// Belirtilen süre sonra otomatik olarak kapanan mesaj kutusu gösterir.
        /// </summary>
        /// <param name="owner">Sahip pencere</param>
        /// <param name="title">Başlık</param>
        /// <param name="message">Mesaj</param>
        /// <param name="timeout">Kapanma süresi (örn: TimeSpan.FromSeconds(3))</param>
        /// <param name="autoCloseResult">Otomatik kapandığında dönecek sonuç (varsayılan: OK)</param>
        public static DialogResult ShowAutoClose(Window owner, string title, string message, 
            TimeSpan timeout, DialogResult autoCloseResult = DialogResult.OK)
        {
            // Passes a timeout and the result to report on expiry to the constructor, with no
            // theme argument. Owner is set in the object initializer, so it is in place before
            // ShowDialog runs.
            var messageBox = new CustomMessageBox(
                title,
                message,
                CustomMessageBox.MessageBoxIcon.Information,
                CustomMessageBox.MessageBoxButtons.OK,
                timeout,
                autoCloseResult)
            {
                Owner = owner
            };
            
            messageBox.ShowDialog();
            return messageBox.DialogResult;
        }

        /// <summary>
        /// Belirtilen süre sonra otomatik kapanan bilgi mesajı
        /// </summary>
        public static DialogResult ShowInfoAutoClose(Window owner, string title, string message, TimeSpan timeout)
        {
            // Same construction as ShowAutoClose with the Information icon and the reported result
            // fixed to OK. Callers cannot choose another result.
            var messageBox = new CustomMessageBox(
                title,
                message,
                CustomMessageBox.MessageBoxIcon.Information,
                CustomMessageBox.MessageBoxButtons.OK,
                timeout,
                DialogResult.OK)
            {
                Owner = owner
            };
            
            messageBox.ShowDialog();
            return messageBox.DialogResult;
        }

        /// <summary>
        /// Belirtilen süre sonra otomatik kapanan uyarı mesajı
        /// </summary>
        public static DialogResult ShowWarningAutoClose(Window owner, string title, string message, TimeSpan timeout)
        {
            // Only the icon differs from ShowInfoAutoClose. The button set is OK and the reported
            // result is fixed to OK.
            var messageBox = new CustomMessageBox(
                title,
                message,
                CustomMessageBox.MessageBoxIcon.Warning,
                CustomMessageBox.MessageBoxButtons.OK,
                timeout,
                DialogResult.OK)
            {
                Owner = owner
            };
            
            messageBox.ShowDialog();
            return messageBox.DialogResult;
        }

        /// <summary>
        /// Belirtilen süre sonra otomatik kapanan hata mesajı
        /// </summary>
        public static DialogResult ShowErrorAutoClose(Window owner, string title, string message, TimeSpan timeout)
        {
            // Error icon with OK and a fixed OK result. Unlike ShowError, the owner is assigned
            // without a null or IsLoaded check and the box is not forced to screen center.
            var messageBox = new CustomMessageBox(
                title,
                message,
                CustomMessageBox.MessageBoxIcon.Error,
                CustomMessageBox.MessageBoxButtons.OK,
                timeout,
                DialogResult.OK)
            {
                Owner = owner
            };
            
            messageBox.ShowDialog();
            return messageBox.DialogResult;
        }

        /// <summary>
        /// Belirtilen süre sonra otomatik kapanan başarı mesajı
        /// </summary>
        public static DialogResult ShowSuccessAutoClose(Window owner, string title, string message, TimeSpan timeout)
        {
            // Success icon with OK and a fixed OK result, built through the same timeout
            // constructor as the other auto-close methods.
            var messageBox = new CustomMessageBox(
                title,
                message,
                CustomMessageBox.MessageBoxIcon.Success,
                CustomMessageBox.MessageBoxButtons.OK,
                timeout,
                DialogResult.OK)
            {
                Owner = owner
            };
            
            messageBox.ShowDialog();
            return messageBox.DialogResult;
        }

        /// <summary>
        /// Belirtilen süre sonra otomatik kapanan soru (Yes/No)
        /// </summary>
        public static DialogResult ShowQuestionAutoClose(Window owner, string title, string message, TimeSpan timeout, DialogResult autoCloseResult = DialogResult.No)
        {
            // autoCloseResult defaults to No rather than OK. With Yes/No buttons, a question left
            // unanswered until the timeout therefore counts as declined unless the caller passes
            // another value.
            var messageBox = new CustomMessageBox(
                title,
                message,
                CustomMessageBox.MessageBoxIcon.Question,
                CustomMessageBox.MessageBoxButtons.YesNo,
                timeout,
                autoCloseResult)
            {
                Owner = owner
            };
            
            messageBox.ShowDialog();
            return messageBox.DialogResult;
        }

        /// <summary>
        /// Özelleştirilmiş renklerle otomatik kapanan mesaj kutusu
        /// </summary>
        public static DialogResult ShowCustomColorAutoClose(Window owner, string title, string message,
            TimeSpan timeout,
            CustomMessageBox.MessageBoxIcon icon = CustomMessageBox.MessageBoxIcon.Information,
            CustomMessageBox.MessageBoxButtons buttons = CustomMessageBox.MessageBoxButtons.OK,
            Color? accentColor = null,
            Color? backgroundColor = null,
            Color? textColor = null,
            Color? iconColor = null,
            DialogResult autoCloseResult = DialogResult.OK)
        {
            // Combines the timeout constructor with ShowCustom's color handling, but its colors
            // are nullable. Null skips a color, so even transparent black can be applied here.
            var messageBox = new CustomMessageBox(
                title,
                message,
                icon,
                buttons,
                timeout,
                autoCloseResult)
            {
                Owner = owner
            };
            
            // Renkler varsa uygula
            if (accentColor.HasValue)
            {
                messageBox.AccentColor = new SolidColorBrush(accentColor.Value);
                messageBox.ButtonColor = new SolidColorBrush(accentColor.Value);
                messageBox.IconBackgroundColor = new SolidColorBrush(accentColor.Value);
                
                // Hover ve pressed renk hesapla
                Color hoverColor = Color.FromRgb(
                    (byte)(accentColor.Value.R > 30 ? accentColor.Value.R - 30 : 0),
                    (byte)(accentColor.Value.G > 30 ? accentColor.Value.G - 30 : 0),
                    (byte)(accentColor.Value.B > 30 ? accentColor.Value.B - 30 : 0));
                    
                // Uses the same clamped darkening as ShowCustom. For example, accent (40, 60, 255)
                // yields hover (10, 30, 225) and pressed (0, 10, 205). The red channel hits 0 in
                // the pressed shade because 40 is not above 50.
                Color pressedColor = Color.FromRgb(
                    (byte)(accentColor.Value.R > 50 ? accentColor.Value.R - 50 : 0),
                    (byte)(accentColor.Value.G > 50 ? accentColor.Value.G - 50 : 0),
                    (byte)(accentColor.Value.B > 50 ? accentColor.Value.B - 50 : 0));
                
                messageBox.ButtonHoverColor = new SolidColorBrush(hoverColor);
                messageBox.ButtonPressedColor = new SolidColorBrush(pressedColor);
            }
            
            // Background, text and icon colors are applied independently of the accent and of each
            // other.
            if (backgroundColor.HasValue)
                messageBox.BackgroundColor = new SolidColorBrush(backgroundColor.Value);
                
            if (textColor.HasValue)
                messageBox.TextColor = new SolidColorBrush(textColor.Value);
                
            if (iconColor.HasValue)
                messageBox.IconColor = new SolidColorBrush(iconColor.Value);
            
            // Owner was already set in the initializer, and every brush is set before this call,
            // because ShowDialog returns only after the box has closed.
            messageBox.ShowDialog();
            return messageBox.DialogResult;
        }

        /// <summary>
        /// Otomatik kapanan mesaj kutusu gösterir.
        /// </summary>
        /// <param name="owner">Sahip pencere</param>
        /// <param name="title">Başlık</param>
        /// <param name="message">Mesaj</param>
        /// <param name="timeout">Kapanma süresi (örn: TimeSpan.FromSeconds(3))</param>
        /// <param name="icon">Mesaj ikonu</param>
        /// <param name="buttons">Mesaj butonları</param>
        /// <param name="autoCloseResult">Otomatik kapandığında dönecek sonuç (varsayılan: OK)</param>
        public static DialogResult ShowWhatsAppAutoClose(Window owner, string title, string message, 
            TimeSpan timeout,
            CustomMessageBox.MessageBoxIcon icon = CustomMessageBox.MessageBoxIcon.Information, 
            CustomMessageBox.MessageBoxButtons buttons = CustomMessageBox.MessageBoxButtons.OK,
            DialogResult autoCloseResult = DialogResult.OK)
        {
            // Builds the box through the timeout constructor from the caller's icon, buttons,
            // timeout and result, with the owner set in the initializer.
            var messageBox = new CustomMessageBox(
                title,
                message,
                icon,
                buttons,
                timeout,
                autoCloseResult)
            {
                Owner = owner
            };

            // As with every method here, the DialogResult is read only after ShowDialog has
            // returned.
            messageBox.ShowDialog();
            return messageBox.DialogResult;
        }
    }
}
