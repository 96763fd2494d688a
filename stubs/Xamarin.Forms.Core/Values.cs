// Stand-in for Xamarin.Forms: value types (colours, thickness, layout options, grid lengths) and enums.
using System;
using System.Globalization;

namespace Xamarin.Forms
{
    public struct Color : IEquatable<Color>
    {
        /// <summary>
        /// Channels are stored exactly as given, whereas Xamarin.Forms clamps each to the range 0
        /// to 1 (Default aside); FromRgb(300, 0, 0) here gives R = 300 / 255 ≈ 1.18 instead of 1.
        /// </summary>
        public Color(double r, double g, double b, double a) { R = r; G = g; B = b; A = a; }
        public Color(double r, double g, double b) : this(r, g, b, 1) { }
        public double R { get; }
        public double G { get; }
        public double B { get; }
        public double A { get; }

        public static Color Default => new Color(-1, -1, -1, -1);
        public static Color Transparent => new Color(1, 1, 1, 0);
        public static Color White => new Color(1, 1, 1);
        public static Color Black => new Color(0, 0, 0);
        public static Color Gray => FromRgb(128, 128, 128);
        public static Color LightGray => FromRgb(211, 211, 211);
        public static Color Red => FromRgb(255, 0, 0);

        public static Color FromRgb(int r, int g, int b) => FromRgba(r, g, b, 255);
        public static Color FromRgba(int r, int g, int b, int a) => new Color(r / 255.0, g / 255.0, b / 255.0, a / 255.0);

        public static Color FromHex(string hex)
        {
            hex = (hex ?? "").Trim().TrimStart('#');
            if (hex.Length == 3 || hex.Length == 4) hex = string.Concat(Array.ConvertAll(hex.ToCharArray(), c => new string(c, 2)));
            if (hex.Length != 6 && hex.Length != 8 || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var v)) return Default;
            if (hex.Length == 6) v |= 0xFF000000;
            return FromRgba((int)(v >> 16) & 255, (int)(v >> 8) & 255, (int)v & 255, (int)(v >> 24) & 255);
        }

        public bool Equals(Color other) => R == other.R && G == other.G && B == other.B && A == other.A;
        public override bool Equals(object obj) => obj is Color c && Equals(c);
        public override int GetHashCode() => HashCode.Combine(R, G, B, A);
    }

    public struct Thickness : IEquatable<Thickness>
    {
        public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize) { }
        public Thickness(double horizontalSize, double verticalSize) : this(horizontalSize, verticalSize, horizontalSize, verticalSize) { }
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
        public static implicit operator Thickness(double uniformSize) => new Thickness(uniformSize);
        public bool Equals(Thickness o) => Left == o.Left && Top == o.Top && Right == o.Right && Bottom == o.Bottom;
        public override bool Equals(object obj) => obj is Thickness t && Equals(t);
        public override int GetHashCode() => HashCode.Combine(Left, Top, Right, Bottom);
    }

    public struct CornerRadius : IEquatable<CornerRadius>
    {
        public CornerRadius(double uniformRadius) : this(uniformRadius, uniformRadius, uniformRadius, uniformRadius) { }
        public CornerRadius(double topLeft, double topRight, double bottomLeft, double bottomRight) { TopLeft = topLeft; TopRight = topRight; BottomLeft = bottomLeft; BottomRight = bottomRight; }
        public double TopLeft { get; }
        public double TopRight { get; }
        public double BottomLeft { get; }
        public double BottomRight { get; }
        public static implicit operator CornerRadius(double uniformRadius) => new CornerRadius(uniformRadius);
        public bool Equals(CornerRadius o) => TopLeft == o.TopLeft && TopRight == o.TopRight && BottomLeft == o.BottomLeft && BottomRight == o.BottomRight;
        public override bool Equals(object obj) => obj is CornerRadius c && Equals(c);
        public override int GetHashCode() => HashCode.Combine(TopLeft, TopRight, BottomLeft, BottomRight);
    }

    public enum LayoutAlignment { Start, Center, End, Fill }

    public struct LayoutOptions
    {
        public LayoutOptions(LayoutAlignment alignment, bool expands) { Alignment = alignment; Expands = expands; }
        public LayoutAlignment Alignment { get; set; }
        public bool Expands { get; set; }
        public static readonly LayoutOptions Start = new LayoutOptions(LayoutAlignment.Start, false);
        public static readonly LayoutOptions Center = new LayoutOptions(LayoutAlignment.Center, false);
        public static readonly LayoutOptions End = new LayoutOptions(LayoutAlignment.End, false);
        public static readonly LayoutOptions Fill = new LayoutOptions(LayoutAlignment.Fill, false);
        public static readonly LayoutOptions StartAndExpand = new LayoutOptions(LayoutAlignment.Start, true);
        public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(LayoutAlignment.Center, true);
        public static readonly LayoutOptions EndAndExpand = new LayoutOptions(LayoutAlignment.End, true);
        public static readonly LayoutOptions FillAndExpand = new LayoutOptions(LayoutAlignment.Fill, true);
    }

    public enum GridUnitType { Absolute, Star, Auto }

    public struct GridLength
    {
        public GridLength(double value) : this(value, GridUnitType.Absolute) { }
        /// <summary>
        /// There is no argument check here, unlike Xamarin.Forms, which throws ArgumentException
        /// for a negative or NaN value.
        /// </summary>
        public GridLength(double value, GridUnitType type) { Value = value; GridUnitType = type; }
        public double Value { get; }
        public GridUnitType GridUnitType { get; }
        public static readonly GridLength Auto = new GridLength(1, GridUnitType.Auto);
        public static readonly GridLength Star = new GridLength(1, GridUnitType.Star);

        internal static GridLength Parse(string s)
        {
            s = s.Trim();
            var n = s.TrimEnd('*');
            return s.Equals("auto", StringComparison.OrdinalIgnoreCase) ? Auto
                : new GridLength(n.Length == 0 ? 1 : double.Parse(n, CultureInfo.InvariantCulture), s.EndsWith("*") ? GridUnitType.Star : GridUnitType.Absolute);
        }
    }

    public struct Point
    {
        public Point(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public struct Rectangle
    {
        public Rectangle(double x, double y, double width, double height) { X = x; Y = y; Width = width; Height = height; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    [Flags] public enum FontAttributes { None = 0, Bold = 1 }
    [Flags] public enum TextDecorations { None = 0, Underline = 1 }
    public enum TextAlignment { Start, Center }
    public enum TextTransform { None, Default }
    /// <summary>
    /// WordWrap is 0 here, so default(LineBreakMode) is WordWrap; in Xamarin.Forms NoWrap comes
    /// first and WordWrap is 1.
    /// </summary>
    public enum LineBreakMode { WordWrap, TailTruncation }
    public enum StackOrientation { Vertical, Horizontal }
    public enum ScrollOrientation { Vertical, Horizontal }
    public enum ScrollBarVisibility { Default, Always, Never }
    public enum Aspect { AspectFit, AspectFill, Fill }
    public enum ClearButtonVisibility { Never, WhileEditing }
    public enum AbsoluteLayoutFlags { None = 0, All = 15 }
    public enum ItemsLayoutOrientation { Vertical, Horizontal }
}
