/*
 * Modal picker that offers a fixed set of emoji in six categories and returns the clicked one.
 * Each category stores its emoji as one space-separated string. Choosing a category in the combo
 * box clears the button panel and builds one button per emoji. Clicking a button stores its text
 * in SelectedEmoji and sets DialogResult to true, so the caller reads SelectedEmoji after
 * ShowDialog returns true.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls;

namespace WMessage.Views
{
    public partial class EmojiPicker : MetroWindow
    {
        /// <summary>
        /// Stays null if the window closes without a click.
        /// </summary>
        public string SelectedEmoji { get; private set; }

        /// <summary>
        /// Each list must use single spaces between emoji, because splitting is done on one space
        /// character.
        /// </summary>
        private readonly List<EmojiCategory> _categories = new()
        {
            new EmojiCategory("Yüzler", "😀 😃 😄 😁 😅 😂 🤣 😊 😇 🙂 🙃 😉 😌 😍 🥰 😘"),
            new EmojiCategory("El Hareketleri", "👍 👎 👌 ✋ 🤚 🖐 ✌️ 🤞 🤟 🤘 🤙 👈 👉 👆 👇"),
            new EmojiCategory("Kalpler", "❤️ 🧡 💛 💚 💙 💜 🖤 💔 ❣️ 💕 💞 💓 💗 💖 💘"),
            new EmojiCategory("Hayvanlar", "🐶 🐱 🐭 🐹 🐰 🦊 🐻 🐼 🐨 🐯 🦁 🐮 🐷 🐸 🐵"),
            new EmojiCategory("Yiyecekler", "🍎 🍐 🍊 🍋 🍌 🍉 🍇 🍓 🍈 🍒 🍑 🥭 🍍 🥥 🥝"),
            new EmojiCategory("Aktiviteler", "⚽️ 🏀 🏈 ⚾️ 🥎 🎾 🏐 🏉 🎱 🏓 🏸 🏒 🏑 🥍 🏏")
        };

        public EmojiPicker()
        {
            InitializeComponent();
            this.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(240, 240, 240)); // Açık gri arka plan
            cmbCategories.ItemsSource = _categories;
            cmbCategories.SelectedIndex = 0;
            
            // The first category's grid is built here directly, so the window never opens with an
            // empty panel.
            if (_categories.Count > 0)
            {
                UpdateEmojiGrid(_categories[0].Emojis);
            }
        }

        private void EmojiButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                // The button's content is the whole token from the split. Emoji made of several
                // code points, such as those with a variation selector, therefore come back
                // intact.
                SelectedEmoji = button.Content.ToString();
                DialogResult = true;
                Close();
            }
        }

        private void CategoryChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbCategories.SelectedItem is EmojiCategory category)
            {
                UpdateEmojiGrid(category.Emojis);
            }
        }

        /// <summary>
        /// Clears the panel, then adds one 40x40 button per token. For example, "😀 😃" yields two
        /// buttons, while a doubled space would add a blank button.
        /// </summary>
        private void UpdateEmojiGrid(string emojis)
        {
            emojiPanel.Children.Clear();
            foreach (var emoji in emojis.Split(' '))
            {
                var button = new Button
                {
                    Content = emoji,
                    Width = 40,
                    Height = 40,
                    Margin = new Thickness(2),
                    FontSize = 20,
                    Style = (Style)FindResource("MahApps.Styles.Button.Square")
                };
                // Every generated button shares one handler, which reads the emoji back from the
                // sender.
                button.Click += EmojiButton_Click;
                emojiPanel.Children.Add(button);
            }
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left) DragMove();
        }

        private void MinimizeButton_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void MaximizeRestoreButton_Click(object sender, RoutedEventArgs e)
        {
            if (WindowState == WindowState.Maximized)
            {
                WindowState = WindowState.Normal;
                MaximizeIcon.Kind = MahApps.Metro.IconPacks.PackIconMaterialKind.WindowMaximize;
            }
            else
            {
                WindowState = WindowState.Maximized;
                MaximizeIcon.Kind = MahApps.Metro.IconPacks.PackIconMaterialKind.WindowRestore;
            }
        }

        private void AnaEkran_OnClosed(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }

    /// <summary>
    /// Plain holder for one combo-box entry: a category name and its space-separated emoji string.
    /// </summary>
    public class EmojiCategory
    {
        public string Name { get; set; }
        public string Emojis { get; set; }

        public EmojiCategory(string name, string emojis)
        {
            Name = name;
            Emojis = emojis;
        }
    }
}
