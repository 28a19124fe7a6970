/*
 * Fixed font family and size, 18, exposed as static values for message text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
namespace Utils.Dialogs {
  public static class SystemFonts {
    public static readonly FontFamily MessageFontFamilyKey = new FontFamily("Segoe UI");
    public static readonly double MessageFontSizeKey = 18;
  }
 }
