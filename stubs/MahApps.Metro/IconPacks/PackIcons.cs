// Stand-in for MahApps.Metro.IconPacks (not served here): each icon is a blank placeholder of
// its size that keeps the Kind it is given.
using System;
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.IconPacks
{
    public enum PackIconMaterialKind
    {
        None,
        Alert,
        Check,
        CheckCircle,
        Close,
        CloseCircle,
        HelpCircle,
        HelpCircleOutline,
        Information,
        Translate,
        WindowClose,
        WindowMaximize,
        WindowMinimize,
        WindowRestore
    }

    public enum PackIconBootstrapIconsKind
    {
        None,
        Whatsapp
    }

    public enum PackIconMaterialCommunityKind
    {
        None,
        MessageText
    }

    /// <summary>
    /// Nothing is drawn for any Kind in this stub, unlike MahApps.Metro.IconPacks, where each Kind
    /// draws its vector glyph.
    /// </summary>
    public abstract class PackIconBase<TKind> : Control where TKind : struct, Enum
    {
        public static readonly DependencyProperty KindProperty = DependencyProperty.Register(
            nameof(Kind), typeof(TKind), typeof(PackIconBase<TKind>), new PropertyMetadata(default(TKind)));

        protected PackIconBase()
        {
            Width = 16;
            Height = 16;
            Focusable = false;
        }

        public TKind Kind
        {
            get => (TKind)GetValue(KindProperty);
            set => SetValue(KindProperty, value);
        }
    }

    public class PackIconMaterial : PackIconBase<PackIconMaterialKind>
    {
    }

    public class BootstrapIcons : PackIconBase<PackIconBootstrapIconsKind>
    {
    }

    public class MaterialCommunity : PackIconBase<PackIconMaterialCommunityKind>
    {
    }
}
